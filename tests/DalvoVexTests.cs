/*
 * Checks TrialDwarf against the local trial service, which refuses every trial, and checks that
 * Utils protection round-trips only with matching entropy.
 */
using System.Collections.Generic;
using DalvoVex;
using Stubs;
using Xunit;

namespace Tests
{
    public class DalvoVexTests
    {
        [Fact]
        public void TrialRequestsAreRefusedByTheService()
        {
            using (var service = new TrialServiceStandIn(18931))
            {
                Assert.False(TrialDwarf.Register(service.Url, "user@example.com"));
                Assert.False(TrialDwarf.Validate(service.Url, "user@example.com", "CODE-1"));
                // A count of 2 shows that both calls reached the service and were refused there.
                Assert.Equal(2, service.RequestsAnswered);

                Assert.False(TrialDwarf.Register(service.Url, "no-at-sign"));
                Assert.False(TrialDwarf.Register("", "user@example.com"));
                Assert.False(TrialDwarf.Validate(service.Url, "user@example.com", null));
                // The count stays at 2, so a malformed e-mail, an empty URL and a null code are
                // all rejected without sending any request.
                Assert.Equal(2, service.RequestsAnswered);
            }
        }

        [Fact]
        public void ProtectedTextComesBackOnlyWithTheSameEntropy()
        {
            var entropy = new List<byte> { 1, 2, 3 };
            string secret = Utils.Protect("licence secret", entropy);
            Assert.NotEqual("licence secret", secret);
            Assert.Equal("licence secret", Utils.Unprotect(secret, entropy));
            // With the wrong entropy the test expects null rather than an exception.
            Assert.Null(Utils.Unprotect(secret, new List<byte> { 9 }));
        }
    }
}

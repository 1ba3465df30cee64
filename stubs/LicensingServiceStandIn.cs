// Stand-in for the licensing vendors' client libraries and servers (Cryptlex and FlexNet:
// online and offline activation and deactivation, offline response files, named-user sign-in
// and licences, floating-licence checkout, the server-state query), which cannot be had here.
// It is not the vendors' code: every request is refused with its reason, and nothing is granted.
namespace Stubs
{
    public static class LicensingServiceStandIn
    {
        public const string Reason = "the licensing server cannot be reached; this build carries a stand-in that grants no activation, sign-in or licence.";

        /// <summary>
        /// Answers one request to the vendor's service: always a refusal, with its reason.
        /// </summary>
        public static bool Request(string request, out string error)
        {
            error = request + " refused: " + Reason;
            return false;
        }
    }
}

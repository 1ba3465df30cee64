// Stand-in for the vendor's trial service that DalvoVex.TrialDwarf posts to, which cannot be had
// here. A small HTTP server on 127.0.0.1 at the port its caller gives; it answers RequestTrial and
// ValidateTrial as the service refuses them (HTTP 200, success false with an error code and
// message) and grants no trial.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class TrialServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private int requestsAnswered;

        public string Url { get; }

        /// <summary>
        /// Requests answered so far.
        /// </summary>
        public int RequestsAnswered => requestsAnswered;

        public TrialServiceStandIn(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string action = context.Request.Url.AbsolutePath.Trim('/');
                using (var reader = new StreamReader(context.Request.InputStream))
                    reader.ReadToEnd();
                if (action == "RequestTrial" || action == "ValidateTrial")
                {
                    byte[] body = Encoding.UTF8.GetBytes("{\"success\":false,\"errorCode\":\"TRIAL_REFUSED\",\"errorMessage\":\"" + action + " refused: no trial is granted by this stand-in.\"}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                Interlocked.Increment(ref requestsAnswered);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

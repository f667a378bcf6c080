// Stand-in for the school server: an HttpListener on 127.0.0.1 that answers GET children/{card} with
// the pupil of that card from pupils.json (404 for an unknown card), serves the files beside it, and
// answers 401 to a request without the right token.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class SchoolServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;
        private readonly string _token;
        private const string ChildrenPath = "children/";

        public SchoolServer(string folder, int port, string token)
        {
            _folder = folder;
            _token = token;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    Answer(_listener.GetContext());
                }
            }
            catch (HttpListenerException)
            {
                // Closed by Dispose.
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (var response = context.Response)
            {
                if (context.Request.Headers["Authorization"] != "Bearer " + _token)
                {
                    response.StatusCode = 401;
                    return;
                }

                var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
                var file = Path.Combine(_folder, path);
                var body = path.StartsWith(ChildrenPath)
                    ? GetPupil(path.Substring(ChildrenPath.Length))
                    : File.Exists(file) ? File.ReadAllBytes(file) : null;

                if (body == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        private byte[] GetPupil(string cardNumber)
        {
            var pupil = JArray
                .Parse(File.ReadAllText(Path.Combine(_folder, "pupils.json")))
                .FirstOrDefault(p => (string)p["CardNumber"] == cardNumber);

            return pupil == null ? null : Encoding.UTF8.GetBytes(pupil.ToString());
        }

        public void Dispose() => _listener.Close();
    }
}

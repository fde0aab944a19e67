// Stand-in for the game's HTTP servers (status file, online check, manifest/CDN, log and
// statistics), on the loopback addresses that the settings name. The status file is never present
// (a found status file means maintenance to the client); "/" answers 200 for the online check;
// posts (logs, statistics) are taken and acknowledged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace StandInServer
{
    public sealed class HttpFront : IDisposable
    {
        private readonly Cdn _cdn;
        private readonly string _manifestPath;
        private readonly string _cdnPath;
        private readonly HttpListener _listener = new HttpListener();

        public HttpFront(Settings settings, Cdn cdn)
        {
            _cdn = cdn;
            _manifestPath = PathOf(settings.ManifestUrl);
            _cdnPath = PathOf(settings.CdnUrl);
            foreach (var port in settings.HttpAddresses.Where(Log.IsLoopback).Select(uri => uri.Port).Distinct())
                _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public IEnumerable<string> Prefixes => _listener.Prefixes;

        private static string PathOf(string url)
        {
            return !string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath : null;
        }

        public void Start()
        {
            if (_listener.Prefixes.Count == 0)
                return;
            _listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            int status;
            byte[] body;
            var type = "text/plain";
            try
            {
                if (request.HttpMethod == "POST" || request.HttpMethod == "PUT")
                {
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        reader.ReadToEnd();
                    body = Encoding.UTF8.GetBytes("ok");
                    status = 200;
                    Log.Write("http", request.HttpMethod + " " + path + " " + request.ContentLength64 + " bytes");
                }
                else if (path == _manifestPath)
                {
                    body = Encoding.UTF8.GetBytes(_cdn.Manifest());
                    type = "application/json";
                    status = 200;
                }
                else if (_cdnPath != null && path.StartsWith(_cdnPath, StringComparison.Ordinal)
                         && (body = _cdn.Get(path.Substring(_cdnPath.Length))) != null)
                {
                    type = "application/octet-stream";
                    status = 200;
                }
                else if (path == "/")
                {
                    body = Encoding.UTF8.GetBytes("ok");
                    status = 200;
                }
                else
                {
                    body = Encoding.UTF8.GetBytes("not found");
                    status = 404;
                }
            }
            catch (Exception e)
            {
                Log.Write("http", "error on " + path + ": " + e.Message);
                body = Encoding.UTF8.GetBytes(e.Message);
                status = 500;
            }

            if (request.HttpMethod != "POST")
                Log.Write("http", request.HttpMethod + " " + path + " -> " + status);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        public void Dispose()
        {
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}

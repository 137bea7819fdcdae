// Stand-in for the Crestron control processor's CWS web server (Crestron.SimplSharp.WebScripting):
// a real HTTP server (System.Net.HttpListener) at http://127.0.0.1:<CWS_PORT>/cws<path>/, the port
// taken from the environment variable CWS_PORT (8080 when unset).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Crestron.SimplSharp.CrestronIO;

namespace Crestron.SimplSharp.WebScripting
{
    public delegate void HttpCwsRequestEventHandler(object sender, HttpCwsRequestEventArgs args);

    public class HttpCwsRoute
    {
        private readonly string[] segments;

        public HttpCwsRoute(string url)
        {
            segments = url.Trim('/').Split('/');
        }

        public string Name { get; set; }

        /// <summary>Each part must be equal, but a {name} part matches any one segment.</summary>
        internal bool Matches(string[] path)
        {
            if (path.Length != segments.Length) return false;
            for (int i = 0; i < path.Length; i++)
            {
                bool variable = segments[i].StartsWith("{") && segments[i].EndsWith("}");
                if (!variable && segments[i] != path[i]) return false;
            }
            return true;
        }
    }

    public class HttpCwsServer : IDisposable
    {
        private readonly string path;
        private HttpListener listener;

        public HttpCwsServer(string path)
        {
            this.path = "/cws/" + path.Trim('/') + "/";
            Routes = new List<HttpCwsRoute>();
        }

        public List<HttpCwsRoute> Routes { get; private set; }

        public event HttpCwsRequestEventHandler ReceivedRequestEvent;

        public void AddRoute(HttpCwsRoute route)
        {
            Routes.Add(route);
        }

        public bool Register()
        {
            string port = Environment.GetEnvironmentVariable("CWS_PORT");
            if (string.IsNullOrEmpty(port)) port = "8080";

            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}{1}", port, path));
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                ErrorLog.Exception("HttpCwsServer.Register", e);
                return false;
            }

            var accept = new Thread(Accept) { IsBackground = true };
            accept.Start(listener);
            return true;
        }

        private void Accept(object state)
        {
            var current = (HttpListener)state;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext listenerContext)
        {
            var context = new HttpCwsContext(listenerContext);
            try
            {
                string requestPath = listenerContext.Request.Url.AbsolutePath;
                string[] relative = requestPath.Length > path.Length ? requestPath.Substring(path.Length).Split('/') : new string[0];
                var handler = ReceivedRequestEvent;

                if (handler != null && Routes.ToArray().Any(r => r.Matches(relative)))
                    handler(this, new HttpCwsRequestEventArgs(context));
                else
                    listenerContext.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                ErrorLog.Exception("HttpCwsServer.ReceivedRequestEvent", e);
            }
            finally
            {
                context.Response.End();
            }
        }

        public void Unregister()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        public void Dispose()
        {
            Unregister();
        }
    }

    public class HttpCwsRequestEventArgs : EventArgs
    {
        internal HttpCwsRequestEventArgs(HttpCwsContext context)
        {
            Context = context;
        }

        public HttpCwsContext Context { get; private set; }
    }

    public class HttpCwsContext
    {
        internal HttpCwsContext(HttpListenerContext context)
        {
            Request = new HttpCwsRequest(context.Request);
            Response = new HttpCwsResponse(context.Response);
        }

        public HttpCwsRequest Request { get; private set; }

        public HttpCwsResponse Response { get; private set; }
    }

    public class HttpCwsRequest
    {
        internal HttpCwsRequest(HttpListenerRequest request)
        {
            var body = new System.IO.MemoryStream();
            request.InputStream.CopyTo(body);
            body.Position = 0;

            Path = request.Url.AbsolutePath;
            HttpMethod = request.HttpMethod;
            ContentLength = (int)body.Length;
            InputStream = new Stream(body);
        }

        public string Path { get; private set; }

        public string HttpMethod { get; private set; }

        public int ContentLength { get; private set; }

        /// <summary>The whole body, read in before the request is handed on.</summary>
        public Stream InputStream { get; private set; }
    }

    public class HttpCwsResponse
    {
        private readonly HttpListenerResponse response;
        private readonly System.IO.MemoryStream body = new System.IO.MemoryStream();
        private bool ended;

        internal HttpCwsResponse(HttpListenerResponse response)
        {
            this.response = response;
            Headers = new HttpCwsHeaders(response);
        }

        public HttpCwsHeaders Headers { get; private set; }

        public void Write(string text, bool endResponse)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            if (!ended) body.Write(bytes, 0, bytes.Length);
            if (endResponse) End();
        }

        public void Write(Stream stream, bool endResponse)
        {
            if (!ended) stream.Inner.CopyTo(body);
            if (endResponse) End();
        }

        /// <summary>Sends what was written and closes the response; later calls do nothing.</summary>
        internal void End()
        {
            if (ended) return;
            ended = true;
            try
            {
                if (!response.SendChunked) response.ContentLength64 = body.Length;
                response.OutputStream.Write(body.GetBuffer(), 0, (int)body.Length);
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }
    }

    public class HttpCwsHeaders
    {
        private readonly HttpListenerResponse response;

        internal HttpCwsHeaders(HttpListenerResponse response)
        {
            this.response = response;
        }

        public void Set(string name, string value)
        {
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                response.ContentType = value;
            else if (string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                response.SendChunked = string.Equals(value, "chunked", StringComparison.OrdinalIgnoreCase);
            else
                response.Headers.Set(name, value);
        }
    }
}

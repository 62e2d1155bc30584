// Stand-in for the national eHealth servers: one HTTPS listener on loopback that hands each request to the service
// registered under the first matching path. Services read the SOAP body, work on their in-memory store and answer.
// TLS ends in a front that asks for no client certificate (Mono's HttpListener always asks, and a Mono client then
// fails with a certificate that has no private key); the front passes the plain HTTP on to an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace EHealthServer
{
    /// <summary>One request as a service sees it.</summary>
    public class Request
    {
        public string Path;
        public string Query;
        public string Body;
        public HttpListenerRequest Http;

        /// <summary>The first element of the SOAP body, or null when the body is no SOAP envelope.</summary>
        public XElement SoapOperation
        {
            get
            {
                var body = Soap.Body(Body);
                return body?.Elements().FirstOrDefault();
            }
        }

        public XElement SoapHeader => string.IsNullOrEmpty(Body) ? null : XDocument.Parse(Body).Root.Element(Soap.Env + "Header");

        public string QueryValue(string name) => Http.QueryString[name];
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "text/xml; charset=utf-8";
        public byte[] Content;

        public static Response Text(string text, string contentType = "text/xml; charset=utf-8", int status = 200) =>
            new Response { Content = Encoding.UTF8.GetBytes(text), ContentType = contentType, Status = status };
    }

    public static class Soap
    {
        public static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";

        public static XElement Body(string xml)
        {
            if (string.IsNullOrEmpty(xml) || !xml.Contains("Envelope")) return null;
            return XDocument.Parse(xml).Root.Element(Env + "Body");
        }

        public static Response Reply(params object[] bodyContent) =>
            Response.Text(new XDocument(new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Env),
                new XElement(Env + "Body", bodyContent))).ToString(SaveOptions.DisableFormatting));

        public static Response Fault(string code, string text, XElement detail = null) =>
            Response.Text(new XDocument(new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Env),
                new XElement(Env + "Body", new XElement(Env + "Fault",
                    new XElement("faultcode", "soap:" + code), new XElement("faultstring", text),
                    detail == null ? null : new XElement("detail", detail))))).ToString(SaveOptions.DisableFormatting), status: 500);
    }

    public sealed class StandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly TcpListener front;
        private readonly int internalPort;
        private readonly List<KeyValuePair<string, Func<Request, Response>>> routes = new List<KeyValuePair<string, Func<Request, Response>>>();

        public string BaseUrl { get; }

        /// <summary>Folder of the data files (users, drugs, facilities) and stylesheets.</summary>
        public static string DataFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        private StandIn(int port)
        {
            BaseUrl = $"https://localhost:{port}/";
            front = new TcpListener(IPAddress.Loopback, port);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            internalPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        /// <summary>Starts the stand-in with every service it plays.</summary>
        public static StandIn Start(int port)
        {
            var server = new StandIn(port);
            Services.Register(server);
            var certificate = ServerCertificate(port);
            server.listener.Prefixes.Add($"http://localhost:{server.internalPort}/");
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true }.Start();
            server.front.Start();
            new Thread(() => server.FrontLoop(certificate)) { IsBackground = true }.Start();
            return server;
        }

        /// <summary>The localhost certificate with its key that stubs/make-certs.sh leaves for this port, loaded together.</summary>
        public static X509Certificate2 ServerCertificate(int port)
        {
            var pfx = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener", port + ".pfx");
            if (!File.Exists(pfx)) throw new FileNotFoundException($"No server certificate for port {port}: run stubs/make-certs.sh {port}", pfx);
            return new X509Certificate2(File.ReadAllBytes(pfx), "ik");
        }

        private void FrontLoop(X509Certificate2 certificate)
        {
            while (true)
            {
                TcpClient client;
                try { client = front.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        using (client)
                        using (var tls = new SslStream(client.GetStream()))
                        using (var backend = new TcpClient("localhost", internalPort))
                        {
                            try
                            {
                                tls.AuthenticateAsServer(certificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                            }
                            catch (Exception e)
                            {
                                Console.Error.WriteLine("TLS handshake failed: " + e.GetBaseException().Message);
                                return;
                            }
                            var plain = backend.GetStream();
                            System.Threading.Tasks.Task.WaitAny(tls.CopyToAsync(plain), plain.CopyToAsync(tls));
                        }
                    }
                    catch (Exception)
                    {
                        // the client went away
                    }
                });
            }
        }

        public void Route(string pathPrefix, Func<Request, Response> service) =>
            routes.Add(new KeyValuePair<string, Func<Request, Response>>(pathPrefix, service));

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            Response response;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var path = context.Request.Url.AbsolutePath;
                var route = routes.Where(r => path.StartsWith(r.Key, StringComparison.OrdinalIgnoreCase)).OrderByDescending(r => r.Key.Length).FirstOrDefault();
                var request = new Request { Path = path, Query = context.Request.Url.Query, Body = body, Http = context.Request };
                response = route.Value == null ? Response.Text("Not found", "text/plain", 404) : route.Value(request);
            }
            catch (Exception e)
            {
                response = Soap.Fault("Server", e.Message);
            }
            try
            {
                context.Response.StatusCode = response.Status;
                context.Response.ContentType = response.ContentType;
                context.Response.ContentLength64 = response.Content.Length;
                context.Response.OutputStream.Write(response.Content, 0, response.Content.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        public void Dispose()
        {
            front.Stop();
            listener.Close();
        }
    }
}

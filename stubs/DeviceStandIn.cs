// Plain stand-in for the device, the LED display controller at IpAddress, which is not rebuilt:
// an HTTP server on 127.0.0.1 that keeps each PUT or POST body under its path, answers a GET of a
// kept path with that body (any other GET with 404), and records every request it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Stubs
{
    public class DeviceRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string Body { get; set; }
    }

    public class DeviceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> kept = new Dictionary<string, string>();
        private readonly List<DeviceRequest> requests = new List<DeviceRequest>();

        /// <summary>
        /// "127.0.0.1:port", the value a caller puts in EquipmentInfo.IpAddress.
        /// </summary>
        public string Address { get; }

        public DeviceStandIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = probe.LocalEndpoint.ToString();
            probe.Stop();
            listener.Prefixes.Add($"http://{Address}/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public List<DeviceRequest> Requests
        {
            get
            {
                lock (requests)
                {
                    return new List<DeviceRequest>(requests);
                }
            }
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // the listener was closed
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string path = context.Request.Url.AbsolutePath;
            string answer = "";
            lock (requests)
            {
                requests.Add(new DeviceRequest() { Method = context.Request.HttpMethod, Path = path, Body = body });
                if (context.Request.HttpMethod == "GET")
                {
                    if (!kept.TryGetValue(path, out answer))
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                else
                {
                    kept[path] = body;
                }
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

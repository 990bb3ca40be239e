// Stand-in for the larger program's network layer (SI.ControllerNetworkLayer), which is not here:
// real HTTP to http://{ip}{url} with System.Net.Http. Connection failures reach the caller.
using Newtonsoft.Json;
using Nova.SampleFrameWork.Common;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace SI.ControllerNetworkLayer
{
    /// <summary>
    /// Each call sends one blocking request through a single shared HttpClient. A GET answer is
    /// parsed from JSON into T, and an error status gives default(T) rather than an exception.
    /// </summary>
    public class XxControllerCabinetController : AbstractService<XxControllerCabinetController>
    {
        private static readonly HttpClient client = new HttpClient();

        public bool SetControlURL(string ip, string jsonStr, string url)
        {
            // SetControlURL takes no timeout: 100 seconds, as HttpClient waits by default.
            return Send(HttpMethod.Put, ip, url, jsonStr, 100).IsSuccessStatusCode;
        }

        public T RequestGet<T>(string ip, string url, int timeout)
        {
            HttpResponseMessage response = Send(HttpMethod.Get, ip, url, null, timeout);
            if (!response.IsSuccessStatusCode)
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        public bool RequestPost<T>(string ip, string url, string jsonStr, int timeout)
        {
            return Send(HttpMethod.Post, ip, url, jsonStr, timeout).IsSuccessStatusCode;
        }

        private static HttpResponseMessage Send(HttpMethod method, string ip, string url, string jsonStr, int timeout)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, $"http://{ip}{url}");
            if (null != jsonStr)
            {
                request.Content = new StringContent(jsonStr, Encoding.UTF8, "application/json");
            }
            using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
            {
                return client.Send(request, cts.Token);
            }
        }
    }
}

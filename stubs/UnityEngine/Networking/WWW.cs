// Stand-in for Unity's WWW (stubs/: no Unity here): a real HTTP GET. To keep runs deterministic it waits for the
// response (10 s at most) when made, so text and error are complete once the request has been yielded.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = "";
        public string error { get; }
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            try
            {
                using var response = s_Client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }
    }
}

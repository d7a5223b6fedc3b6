// Stand-in for Unity's WWW: a real HTTP request, made when the object is created. The setting
// UNITY_WWW_HOST (default http://127.0.0.1:8090, the speech stand-in's port) replaces the scheme and host
// of every address, so no request leaves this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        public string text = "";
        public string error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            url = (string.IsNullOrEmpty(host) ? "http://127.0.0.1:8090" : host).TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    foreach (var h in headers ?? new Dictionary<string, string>())
                        if (!request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                var response = http.Send(request);
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
    }
}

using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Fennetix.Common.WebApi.Client
{
    /// <summary>
    /// Base of the clients of a web API: one HttpClient on the service address (request paths are
    /// relative to it), bodies and answers in JSON.
    /// </summary>
    public abstract class HttpModelBase
    {
        private readonly string _serviceUri;

        protected HttpModelBase(string serviceUri)
        {
            _serviceUri = serviceUri;
        }

        /// <summary>
        /// Ask for compressed answers (gzip or deflate) and unpack them.
        /// </summary>
        public bool EnableCompression { get; set; }

        /// <summary>
        /// Builds the client the requests go through; derived models add their headers.
        /// </summary>
        public virtual HttpClient CreateAndConfigureHttpClient()
        {
            var handler = new HttpClientHandler();
            if (EnableCompression)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            string baseUri = _serviceUri.EndsWith("/") ? _serviceUri : _serviceUri + "/";
            var client = new HttpClient(handler) { BaseAddress = new Uri(baseUri) };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }

        /// <summary>
        /// The client in use; set to null, the next request builds a new one.
        /// </summary>
        protected HttpClient HC { get; set; }

        public HttpClient GetHttpClient()
        {
            return HC ??= CreateAndConfigureHttpClient();
        }

        /// <summary>
        /// The answer to a GET read as T; HttpResponseMessage gives the answer itself, unchecked.
        /// </summary>
        public async Task<T> GetAsync<T>(string uri)
        {
            var response = await GetHttpClient().GetAsync(uri);
            if (typeof(T) == typeof(HttpResponseMessage))
            {
                return (T)(object)response;
            }
            return await ReadAsync<T>(response);
        }

        public Task<HttpResponseMessage> PostAsync(string uri, object body)
        {
            return GetHttpClient().PostAsync(uri, ToContent(body));
        }

        public async Task<T> PostAsync<T>(string uri, object body)
        {
            return await ReadAsync<T>(await PostAsync(uri, body));
        }

        private static HttpContent ToContent(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            string text = await response.Content.ReadAsStringAsync();
            if (typeof(T) == typeof(string) && !text.TrimStart().StartsWith("\""))
            {
                return (T)(object)text;
            }
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}

/*
 * Sends JSON requests over one process-wide HttpClient to an address read from a function at call
 * time, adding a bearer header whenever Token is set. GetAsync, PostAsync and DeleteAsync all go
 * through SendAsync. SendAsync resets LastError and LastStatusCode, builds the URL and serializes
 * the body, then either parses the reply or records why it failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DynaConnect.Components
{
    /// <summary>
    /// JSON over HTTP to a partner's web API. Every call gives null (or false) instead of throwing
    /// when the partner cannot be reached or answers with an error, and keeps the reason in
    /// LastError, because the ERP treats a null answer as "the partner refused".
    /// </summary>
    internal class JsonClient
    {
        /// <summary>
        /// Shared by every JsonClient. A request that runs past 100 seconds ends in
        /// TaskCanceledException, which SendAsync turns into null.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

        private readonly Func<string> _baseUrl;

        internal JsonClient(Func<string> baseUrl)
        {
            _baseUrl = baseUrl;
        }

        internal string Token { get; set; }

        internal string LastError { get; private set; }

        internal HttpStatusCode? LastStatusCode { get; private set; }

        internal Task<T> GetAsync<T>(string path, IEnumerable<KeyValuePair<string, string>> query = null) where T : class =>
            SendAsync<T>(HttpMethod.Get, path + QueryString(query), null);

        internal Task<T> PostAsync<T>(string path, object body) where T : class =>
            SendAsync<T>(HttpMethod.Post, path, body);

        /// <summary>
        /// Reads the reply as raw text, so any success status counts, even one with an empty body.
        /// A 204 with no content gives an empty string, which is not null, so the result is true.
        /// </summary>
        internal async Task<bool> DeleteAsync(string path) =>
            await SendAsync<string>(HttpMethod.Delete, path, null) != null;

        private async Task<T> SendAsync<T>(HttpMethod method, string path, object body) where T : class
        {
            LastError = null;
            LastStatusCode = null;
            string baseUrl = _baseUrl();
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                LastError = "No address is set for the partner.";
                return null;
            }

            try
            {
                // Trimming both sides joins the parts with exactly one slash, whether or not the
                // base ends in one or the path starts with one.
                using (var request = new HttpRequestMessage(method, baseUrl.TrimEnd('/') + "/" + path.TrimStart('/')))
                {
                    if (!string.IsNullOrEmpty(Token))
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
                    if (body != null)
                        request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

                    using (HttpResponseMessage response = await Http.SendAsync(request).ConfigureAwait(false))
                    {
                        LastStatusCode = response.StatusCode;
                        string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            LastError = $"{(int)response.StatusCode} {response.ReasonPhrase}: {text}";
                            return null;
                        }

                        if (typeof(T) == typeof(string))
                            return (T)(object)text;
                        // An empty success body deserializes to null, so the caller sees null
                        // while LastError stays null.
                        return JsonConvert.DeserializeObject<T>(text);
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is JsonException || ex is UriFormatException)
            {
                LastError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Pairs with an empty key are dropped and null values are sent empty: code=A B plus a
        /// keyless pair gives ?code=A%20B. No usable pairs give an empty string.
        /// </summary>
        private static string QueryString(IEnumerable<KeyValuePair<string, string>> query)
        {
            var pairs = query?.Where(x => !string.IsNullOrEmpty(x.Key)).ToList();
            if (pairs == null || pairs.Count == 0)
                return string.Empty;
            return "?" + string.Join("&", pairs.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value ?? string.Empty)));
        }
    }
}

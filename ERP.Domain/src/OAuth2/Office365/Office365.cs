/*
 * Gets an OAuth2 token by posting client and user credentials as form fields to the identity
 * platform's v2.0 token endpoint for one tenant, and reads the JSON reply into a
 * MicrosoftOAuth2Response. Helper keeps the seven constructor values unchanged, so repeated calls
 * send the same request. Authenticate and AuthenticateAsync build identical requests on a fresh
 * client that is disposed after each call; only blocking versus awaiting differs. Statuses other
 * than 200, 201 or 409 throw an Exception carrying status, body and description, and an accepted
 * status with no readable token also throws. The two DTO classes name their properties exactly as
 * the wire fields.
 */
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace ERP.Domain.OAuth2.Office365 {
    /// <summary>
    /// Helper class to authenticate the user and get the token API
    /// </summary>
    public class Helper : IDisposable {
        readonly string clientId = null;

        readonly string clientSecret = null;

        readonly string tenantId = null;

        readonly string scope = null;

        readonly string grantType = null;
        readonly string username = null;
        readonly string password = null;

        /// <summary>
        /// No argument is checked here, so a wrong or missing value only shows up later as an error
        /// status from the token endpoint.
        /// </summary>
        public Helper(string tenantId, string clientId, string clientSecret, string grantType, string scope, string username, string password) {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.scope = scope;
            this.grantType = grantType;
            this.tenantId = tenantId;
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Authenticate with AzureAD using the credentials given to the constructor
        /// </summary>
        /// <returns>MicrosoftOAuth2Response</returns>
        /// <exception cref="Exception"></exception>
        public MicrosoftOAuth2Response Authenticate() {
            // With an infinite timeout the call waits until the server answers or the connection
            // fails; there is no client-side time limit.
            RestClientOptions options = new RestClientOptions("https://login.microsoftonline.com") {
                Timeout = System.Threading.Timeout.InfiniteTimeSpan
            };

            using (RestClient client = new RestClient(options)) {
                // The tenant id goes straight into the path, so tenant "abc" gives
                // "/abc/oauth2/v2.0/token".
                RestRequest request = new RestRequest("/" + this.tenantId + "/oauth2/v2.0/token", RestSharp.Method.Post);
                // Forces a multipart/form-data body for the plain string parameters below.
                request.AlwaysMultipartFormData = true;
                // The third argument asks RestSharp to encode each value.
                request.AddParameter("client_id", this.clientId, true);
                request.AddParameter("client_secret", this.clientSecret, true);
                request.AddParameter("scope", this.scope, true);
                request.AddParameter("grant_type", this.grantType, true);
                request.AddParameter("username", this.username, true);
                request.AddParameter("password", this.password, true);
                // RestSharp does not throw on HTTP error statuses by default, so success is judged
                // from StatusCode and Data below.
                RestResponse<MicrosoftOAuth2Response> response = client.Execute<MicrosoftOAuth2Response>(request);
                // 200, 201 and 409 all pass this check; a 400 reply, for example, throws
                // "BadRequest - " followed by the response body and the status description.
                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.Conflict) {
                    throw new Exception(string.Format("{0} - {1} {2}", response.StatusCode, response.Content, response.StatusDescription));
                } else if (response.Data == null) {
                    // Reached when an accepted status came back but the body did not bind to a
                    // token, for example a 409 carrying an error body; the message is then only
                    // the status name, such as "Conflict".
                    throw new Exception(string.Format("{0}", response.StatusCode));
                }

                return response.Data;
            }
        }

        /// <summary>
        /// Asynchronously Authenticate with AzureAD Async
        /// </summary>
        /// <returns>MicrosoftOAuth2Response</returns>
        /// <exception cref="Exception"></exception>
        public async Task<MicrosoftOAuth2Response> AuthenticateAsync() {
            RestClientOptions options = new RestClientOptions("https://login.microsoftonline.com") {
                Timeout = System.Threading.Timeout.InfiniteTimeSpan
            };

            using (RestClient client = new RestClient(options)) {
                RestRequest request = new RestRequest("/" + this.tenantId + "/oauth2/v2.0/token", RestSharp.Method.Post);
                request.AlwaysMultipartFormData = true;
                request.AddParameter("client_id", this.clientId, true);
                request.AddParameter("client_secret", this.clientSecret, true);
                request.AddParameter("scope", this.scope, true);
                request.AddParameter("grant_type", this.grantType, true);
                request.AddParameter("username", this.username, true);
                request.AddParameter("password", this.password, true);
                // Same request and checks as Authenticate; awaiting resumes on the captured
                // context, so the status checks run back on the caller's thread.
                RestResponse<MicrosoftOAuth2Response> response = await client.ExecuteAsync<MicrosoftOAuth2Response>(request);
                if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.Conflict) {
                    throw new Exception(string.Format("{0} - {1} {2}", response.StatusCode, response.Content, response.StatusDescription));
                } else if (response.Data == null) {
                    throw new Exception(string.Format("{0}", response.StatusCode));
                }

                return response.Data;
            }
        }

        public void Dispose() {
        }
    }

    /// <summary>
    /// Mirrors the six form fields that Authenticate adds by hand.
    /// </summary>
    public class MicrosoftOAuth2Body {
        public string client_id {
            get;
            set;
        }
        public string client_secret {
            get;
            set;
        }
        public string scope {
            get;
            set;
        }
        public string grant_type {
            get;
            set;
        }
        public string username {
            get;
            set;
        }
        public string password {
            get;
            set;
        }
    }

    /// <summary>
    /// Bound from the token JSON by property name; keys missing from the reply leave null or 0, and
    /// expires_in is a lifetime in seconds.
    /// </summary>
    public class MicrosoftOAuth2Response {
        public string token_type {
            get;
            set;
        }
        public string scope {
            get;
            set;
        }
        public int expires_in {
            get;
            set;
        }
        public int ext_expires_in {
            get;
            set;
        }
        public string access_token {
            get;
            set;
        }
    }
}

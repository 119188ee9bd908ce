/*
 * Sends JSON requests to the API through one HttpClient and keeps authentication in step with
 * AccountStore. The public ExecuteAsync overloads choose POST, GET or PUT and all call the private
 * ExecuteAsync, which sets the Bearer header, sends, and asks HandleHttpResponseMessage what to do
 * next. On a retryable 401 the token is renewed and the request is sent once more. A final failure
 * throws SimpleHttpResponseException, and a 401 there logs the user out.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Vellevex.ERP.Model.Constants;
using Vellevex.ERP.Model.Service;

namespace Vellevex.ERP.UI.Shared
{
    public class ApiHttpClient
    {
        readonly System.Net.Http.HttpClient client;
        private readonly AccountStore accountStore;

        public ApiHttpClient(System.Net.Http.HttpClient httpClient, AccountStore accountStore)
        {
            client = httpClient;
            this.accountStore = accountStore;
        }

        /// <summary>
        /// The body, when given, is serialized to JSON as UTF-8, and each cookie pair becomes its
        /// own Cookie header, such as "refreshToken=abc".
        /// </summary>
        private static System.Net.Http.HttpRequestMessage GetHttpRequestMessage<TRequest>(
            System.Net.Http.HttpMethod method,
            string uri,
            TRequest req = null,
            IList<Tuple<string, string>> cookies = null) where TRequest : class
        {
            var httpRequestMessage = new System.Net.Http.HttpRequestMessage(method, uri);

            if (req != null)
            {
                httpRequestMessage.Content = new System.Net.Http.StringContent(
                    JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json");
            }

            if (cookies != null && cookies.Count > 0)
            {
                foreach (var cookie in cookies)
                {
                    httpRequestMessage.Headers.Add("Cookie", $"{cookie.Item1}={cookie.Item2}");
                }
            }

            return httpRequestMessage;
        }

        /// <summary>
        /// Any 2xx continues, and a 401 with canRetry renews the tokens before asking for a retry.
        /// Everything else means throw, including a null response and a 401 without canRetry.
        /// </summary>
        private async Task<HttpResponseContinuation> HandleHttpResponseMessage(System.Net.Http.HttpResponseMessage responseMessage, bool canRetry)
        {
            if (responseMessage == null)
                return HttpResponseContinuation.ThrowException;

            if (responseMessage.IsSuccessStatusCode)
            {
                return HttpResponseContinuation.Continue;
            }
            else if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                if (canRetry)
                {
                    await RenewTokenAsync();
                    return HttpResponseContinuation.Retry;
                }
            }
            return HttpResponseContinuation.ThrowException;
        }

        public async Task<TResponse> ExecuteAsync<TRequest, TResponse>(
            string uri,
            TRequest req = null,
            IList<Tuple<string, string>> cookies = null,
            bool canRetry = true) where TRequest : class where TResponse : class
        {
            return await ExecuteAsync<TRequest, TResponse>(
                System.Net.Http.HttpMethod.Post, uri, req, cookies, canRetry);
        }

        public async Task<TResponse> ExecuteAsync<TResponse>(
            string uri,
            IList<Tuple<string, string>> cookies = null,
            bool canRetry = true) where TResponse : class
        {
            return await ExecuteAsync<object, TResponse>(System.Net.Http.HttpMethod.Get, uri, null, cookies, canRetry);
        }

        public async Task ExecuteAsync<TRequest>(
            string uri,
            TRequest req,
            IList<Tuple<string, string>> cookies = null,
            bool canRetry = true) where TRequest : class
        {
            await ExecuteAsync<TRequest, object>(
                System.Net.Http.HttpMethod.Put, uri, req, cookies, canRetry);
        }

        /// <summary>
        /// The retry passes canRetry false, so a request is repeated at most once and a second 401
        /// ends in an exception rather than a loop.
        /// </summary>
        private async Task<TResponse> ExecuteAsync<TRequest, TResponse>(
            System.Net.Http.HttpMethod method,
            string uri,
            TRequest req = null,
            IList<Tuple<string, string>> cookies = null,
            bool canRetry = true) where TRequest : class where TResponse : class
        {
            // This runs on every attempt, so a retry after renewal sends the new token.
            SetAuthorizationHeader();

            var httpRequestMessage = GetHttpRequestMessage(method, uri, req, cookies);

            try
            {
                var responseMessage = await client.SendAsync(httpRequestMessage);

                switch (await HandleHttpResponseMessage(responseMessage, canRetry))
                {
                    case HttpResponseContinuation.Continue:
                        break;
                    case HttpResponseContinuation.Retry:
                        return await ExecuteAsync<TRequest, TResponse>(method, uri, req, cookies, false);
                    case HttpResponseContinuation.ThrowException:
                        var content = await responseMessage.Content.ReadAsStringAsync();
                        responseMessage.Content?.Dispose();
                        // The body text becomes the exception message, so server error details
                        // reach the caller.
                        throw new SimpleHttpResponseException(responseMessage.StatusCode, content);
                }

                // When TResponse is exactly the runtime type of the response message, the raw
                // message is returned instead of its body parsed as JSON.
                if (typeof(TResponse) == responseMessage.GetType())
                {
                    return responseMessage as TResponse;
                }

                return JsonConvert.DeserializeObject<TResponse>(await responseMessage.Content.ReadAsStringAsync());
            }
            catch (SimpleHttpResponseException ex)
            {
                // A 401 that survives the retry ends the session, so the store is cleared before
                // rethrowing. Failures thrown by RenewTokenAsync during a retry also pass through
                // here.
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    accountStore.Logout();
                }
                throw;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// canRetry is false because a 401 here means a bad login, not an expired token. The store
        /// is filled only when the reply is valid.
        /// </summary>
        public async Task AuthenticateAsync(AuthenticateRequest req)
        {
            var rsp = await ExecuteAsync<AuthenticateRequest, AuthenticateResponse>(
                Routes.GetFullRoute("security", "authenticate"), req, canRetry: false);
            if (rsp != null && rsp.IsValid)
            {
                accountStore.Login(rsp.AuthenticatedUser, rsp.Token, rsp.RefreshToken);
            }
        }

        /// <summary>
        /// The stored refresh token goes as a cookie in a GET with no retry, so renewal can't
        /// recurse. An invalid reply leaves both tokens unchanged, so the retried request carries
        /// the old token.
        /// </summary>
        public async Task RenewTokenAsync()
        {
            var rsp = await ExecuteAsync<AuthenticateResponse>(
                Routes.GetFullRoute("security", "refresh-token"),
                new List<Tuple<string, string>>
                {
                    new("refreshToken", accountStore.RefreshToken)
                }, canRetry: false);

            if (rsp != null && rsp.IsValid)
            {
                accountStore.TokenRenewed(rsp.Token, rsp.RefreshToken);
            }
        }

        /// <summary>
        /// Any failure of the PUT is ignored, and the logout in finally runs either way. The result
        /// reports whether the store is now signed out.
        /// </summary>
        public async Task<bool> RevokeTokenAsync()
        {
            try
            {
                await ExecuteAsync<RevokeTokenRequest>(
                    Routes.GetFullRoute("security", "revoke-token"),
                    new RevokeTokenRequest() { Token = accountStore.RefreshToken });
            }
            catch { }
            finally
            {
                accountStore.Logout();
            }

            return !accountStore.IsAuthenticated;
        }

        /// <summary>
        /// DefaultRequestHeaders is shared by every request on this HttpClient. The header is
        /// replaced only when the token changed, and it is removed when nobody is signed in.
        /// </summary>
        private void SetAuthorizationHeader()
        {
            if (accountStore.IsAuthenticated)
            {
                if (this.client.DefaultRequestHeaders.Authorization == null ||
                    this.client.DefaultRequestHeaders.Authorization.Parameter != accountStore.Token)
                {
                    this.client.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Bearer", accountStore.Token);
                }
            }
            else
            {
                this.client.DefaultRequestHeaders.Authorization = null;
            }
        }

        private enum HttpResponseContinuation
        {
            Continue = 0,
            Retry = 1,
            ThrowException = 2
        }
    }
}

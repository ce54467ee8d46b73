/*
 * Exchanges an authorization code and its PKCE code verifier for an access token at a fixed token
 * endpoint. The token is kept in a static field that the log service reads for its bearer header.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace ObvoRio.App
{
    public class TokenService
    {
        private const string TokenEndpoint = "https://auth.obvorio.com/connect/token";
        private const string ClientId = "desktop_client";
        private const string RedirectUri = "http://localhost:47815/";
        /// <summary>
        /// Shared across the process. It stays empty until an exchange succeeds, and the log
        /// service sends no Authorization header while it is empty.
        /// </summary>
        public static string token = "";
        public async Task<string> GetAccessTokenAsync(string authorizationCode, string codeVerifier)
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, TokenEndpoint);
                var requestBody = new Dictionary<string, string>
                {
                    { "grant_type", "authorization_code" },
                    { "code", authorizationCode },
                    { "redirect_uri", RedirectUri },
                    { "client_id", ClientId },
                    { "code_verifier", codeVerifier }
                };

                request.Content = new FormUrlEncodedContent(requestBody);

                var response = await client.SendAsync(request);
                var responseContent = await response.Content.ReadAsStringAsync();
                // Values come back as JsonElement objects, and ToString on a string element yields
                // its text. A response without access_token, such as an error body, throws
                // KeyNotFoundException and leaves the previous token in place.
                var responseJson = JsonSerializer.Deserialize<Dictionary<string, object>>(responseContent);

                token = responseJson["access_token"].ToString();
                return token;
            }
        }
    }
}

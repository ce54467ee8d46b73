/*
 * Starts an OAuth authorization code sign-in with PKCE, and a logout, by opening the system
 * browser. StartAuthorization makes a new random verifier and keeps it in codeVerifier. It derives
 * the S256 challenge from that verifier, opens the authorize URL with a loopback redirect, and
 * returns that URL. Under PKCE the same verifier must go with the returned code when the code is
 * redeemed, so codeVerifier has to last until then; each new call replaces it. StartLogout opens
 * the logout endpoint with a post-logout redirect on the same loopback port.
 */
using System;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Windows.Forms;
namespace ObvoRio.App
{
    public class AuthService
    {
        private const string AuthorizationEndpoint = "https://auth.obvorio.com/connect/authorize";
        private const string ClientId = "desktop_client"; // IdentityServer config
        internal const string RedirectUri = "http://localhost:47815/"; // Burada loopback
        private const string ResponseType = "code";
        private const string Scope = "openid profile email";

        public string codeVerifier = "";
        public string StartAuthorization()
        {
            string state = Guid.NewGuid().ToString("N"); // Basit bir state
            codeVerifier = GenerateCodeVerifier();
            string codeChallenge = CreateCodeChallenge(codeVerifier);
            string authorizationRequest = $"{AuthorizationEndpoint}?" +
                $"response_type={ResponseType}&client_id={ClientId}&redirect_uri={Uri.EscapeDataString(RedirectUri)}&scope={Uri.EscapeDataString(Scope)}&state={state}&prompt=login" +
                $"&code_challenge={codeChallenge}&code_challenge_method=S256";

            // UseShellExecute lets the shell hand the URL to the default browser instead of
            // treating it as a program to run.
            Process.Start(new ProcessStartInfo
            {
                FileName = authorizationRequest,
                UseShellExecute = true
            });

            return authorizationRequest;
        }

        static string GenerateCodeVerifier()
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                // 64 random bytes encode to 88 Base64 characters ending in "=="; removing the
                // padding leaves 86, inside the 43 to 128 characters PKCE allows.
                var bytes = new byte[64];
                rng.GetBytes(bytes);
                return Base64UrlEncodeNoPadding(bytes);
            }
        }

        static string CreateCodeChallenge(string codeVerifier)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                // ASCII is enough because the verifier contains only base64url characters.
                var challengeBytes = System.Text.Encoding.ASCII.GetBytes(codeVerifier);
                var hash = sha256.ComputeHash(challengeBytes);
                return Base64UrlEncodeNoPadding(hash);
            }
        }

        static string Base64UrlEncodeNoPadding(byte[] buffer)
        {
            var base64 = Convert.ToBase64String(buffer);
            return base64.Replace("+", "-")
                         .Replace("/", "_")
                         .Replace("=", "");
        }

        public void StartLogout()
        {
            string redirectUri = "http://localhost:47815/logout-callback";
            string logoutRequest = "https://auth.obvorio.com/connect/logout?post_logout_redirect_uri=" + redirectUri;

            Process.Start(new ProcessStartInfo
            {
                FileName = logoutRequest,
                UseShellExecute = true
            });

        }


        public static bool CheckAuthorization(Form frm)
        {
            return true;
        }
    }
}

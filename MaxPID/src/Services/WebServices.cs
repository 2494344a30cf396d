/*
 * Calls two account endpoints at Constants.BaseUrl: a password-grant token request and a
 * forgot-password request. Each call builds its own HttpClient with a 20-second timeout. Any
 * exception, including a timeout or a JSON parse failure, becomes a null result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using MaxPID.Helpers;
using Newtonsoft.Json;

namespace MaxPID.Services
{
    public class ForgotPasswordResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class AccessTokenResponse
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
    }

    public class WebServices
    {

        /// <summary>
        /// Returns the raw JSON body only when it holds an access_token, otherwise null; the HTTP
        /// status is not checked, so the body alone decides.
        /// </summary>
        public static async Task<string> GetToken(string email, string password)
        {
            var pairs = new List<KeyValuePair<string, string>>
            {
                    new KeyValuePair<string, string> ( "grant_type", "password" ),
                    new KeyValuePair<string, string> ( "username", email ),
                    new KeyValuePair<string, string> ( "password", password )
            };

            try{
            using (var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(20) })
            {
                client.BaseAddress = new Uri(Constants.BaseUrl);
                var response = await client.PostAsync("/Token", new FormUrlEncodedContent(pairs));
                var content = await response.Content.ReadAsStringAsync();

                // An empty body deserializes to null, so reading access_token throws and the catch
                // returns null.
                var tokenResponse = JsonConvert.DeserializeObject<AccessTokenResponse>(content);

                if (tokenResponse.access_token == null)
                    content = null;
            
                return content;
            }
            }catch (Exception) { return null; }
        }

        public static async Task<ForgotPasswordResponse> ForgotPassword ( string email )
        {
            // ResetUrl is built by appending /reset-password to BaseUrl.
            var requestModel = new 
            {
                Email = email,
                ResetUrl = Constants.BaseUrl + "/reset-password"
            };

            var jsonModel = JsonConvert.SerializeObject(requestModel);

            try{
            using (var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(20) })
            {
                    client.BaseAddress = new Uri(Constants.BaseUrl);

                    // Serializing this anonymous object always yields a non-empty string, so a
                    // JSON body is always sent.
                    var content = string.IsNullOrEmpty(jsonModel) ? null : new StringContent(jsonModel, Encoding.UTF8, "application/json");

                    var response = await client.PostAsync("api/Account/ForgotPassword", content);

                    var responseContent = await response.Content.ReadAsStringAsync();

                    // The reply is parsed whatever its status; fields absent from it keep their
                    // defaults, so Success stays false.
                    return JsonConvert.DeserializeObject<ForgotPasswordResponse>(responseContent);

            }
            }catch ( Exception ) { return null; }
        }
    }
}

/*
 * Tests WebServices against a local endpoint: GetToken returns the token body as JSON for a
 * correct password and null for a wrong one. ForgotPassword reports Success only for a known
 * email, and both return null when Constants.BaseUrl names a port with nothing listening.
 */
using System.Threading.Tasks;
using MaxPID.Helpers;
using MaxPID.Services;
using Newtonsoft.Json;
using Xunit;

namespace MaxPID.Tests
{
    public class WebServicesTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test.
        /// </summary>
        public WebServicesTests() => Api.Use();

        [Fact]
        public async Task GetToken_GivesTheTokenBodyForARightPasswordAndNullForAWrongOne()
        {
            var token = JsonConvert.DeserializeObject<AccessTokenResponse>(await WebServices.GetToken("user@example.com", "secret1"));
            Assert.False(string.IsNullOrEmpty(token.access_token));
            Assert.True(token.expires_in > 0);
            Assert.Null(await WebServices.GetToken("user@example.com", "wrong"));
        }

        [Fact]
        public async Task ForgotPassword_SucceedsForAKnownEmailOnly()
        {
            Assert.True((await WebServices.ForgotPassword("user@example.com")).Success);
            Assert.False((await WebServices.ForgotPassword("nobody@example.com")).Success);
        }

        [Fact]
        public async Task BothGiveNullWhenNothingListens()
        {
            // Builds a URL on a free port, so each request finds no listener.
            Constants.BaseUrl = "http://127.0.0.1:" + Api.FreePort();
            Assert.Null(await WebServices.GetToken("user@example.com", "secret1"));
            Assert.Null(await WebServices.ForgotPassword("user@example.com"));
        }
    }
}

/*
 * Asks the API how many uses the license has left and keeps the answer in a static field that
 * other code reads. The constructor reads ApiConfig:BaseUrl from appsettings.json in the current
 * working directory, so that file must be present whenever an instance is made. CounterAsync posts
 * {"Count": n} to Licenses/Counter with the mbsn header, and with the bearer token when one is
 * set.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace ObvoRio.App.Helpers
{
    public class LicenseHttpService : ILicenseHttpService
    {
        private readonly HttpClient _httpClient = new HttpClient();
        private IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        public static int RemainingCount = 0;

        public LicenseHttpService()
        {
            IConfiguration configuration = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json")
                .Build();
            _httpClient.BaseAddress = new Uri(configuration["ApiConfig:BaseUrl"]);
        }

        /// <summary>
        /// Counts the given number of uses (0 only asks) and keeps the remaining count that the
        /// API answers. A refusal or a failure leaves no remaining count.
        /// </summary>
        public async Task CounterAsync(int count)
        {
            try
            {
                if (!string.IsNullOrEmpty(TokenService.token))
                {
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenService.token);
                }
                // Add appends rather than replaces, so the old value is removed first; otherwise a
                // second call on this instance would send two mbsn values.
                _httpClient.DefaultRequestHeaders.Remove("mbsn");
                _httpClient.DefaultRequestHeaders.Add("mbsn", StaticValues.MotherboardSerialNumber);
                var content = new StringContent(JsonConvert.SerializeObject(new { Count = count }), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("Licenses/Counter", content);
                response.EnsureSuccessStatusCode();
                var result = JsonConvert.DeserializeObject<CounterResultModel>(await response.Content.ReadAsStringAsync());
                // A reply of {"RemainingCount":4} leaves 4; a body that deserializes to null
                // throws here and ends in the catch.
                RemainingCount = result.RemainingCount;
            }
            catch (Exception ex)
            {
                // The exception is logged as event 20 and not rethrown, so callers learn of the
                // failure only through the count.
                RemainingCount = 0;
                await _eventLogHttpService.SendLogAsync("CounterAsync Hata", ErrorType.API, AppName.Desktop, 20, 1, null, ex);
            }
        }
    }
    public class CounterResultModel
    {
        public int RemainingCount { get; set; }
    }
}

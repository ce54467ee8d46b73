/*
 * Sends error reports as JSON to a logging endpoint whose base URL comes from appsettings.json in
 * the current working directory. Each report combines the caller's fields with the app version, an
 * optional serialized object and, when a browser driver exists, the full source of the current
 * page. The request carries the stored bearer token if there is one, plus the motherboard serial
 * number header. SendLogAsync swallows every failure, including a non-success status, so it never
 * throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using Microsoft.Extensions.Configuration;
using System.IO;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace ObvoRio.App.Helpers
{
    public class EventLogHttpService : IEventLogHttpService
    {
        private readonly HttpClient _httpClient;
        private IConfiguration _configuration;
        public EventLogHttpService()
        {
            _httpClient = new HttpClient();

            // The path is resolved against the working directory, while Program uses the
            // application base directory. A missing file or missing BaseUrl key makes construction
            // throw.
            _configuration = new ConfigurationBuilder()
                            .SetBasePath(Directory.GetCurrentDirectory())
                            .AddJsonFile("appsettings.json")
                            .Build();

            _httpClient.BaseAddress = new Uri(_configuration["ApiConfig:BaseUrl"]);
        }

        public async Task SendLogAsync(string description,
            ErrorType errorType, AppName appName,
            byte? errorCode, byte? priority,
            string? detail, object? entity)
        {
            try
            {
                JsonSerializerSettings serializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new DefaultContractResolver(),
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                };

                var entryModel = new CreateLogModel
                {
                    Description = description,
                    ErrorType = errorType,
                    AppName = appName,
                    ErrorCode = errorCode,
                    Priority = priority,
                    Detail = detail,
                    Version = StaticValues.version.ToString()
                };

                // Detail is built up as "detail Data:json HTML:source" in that order, and each
                // part is appended only when present.
                if (entity != null)
                {
                    if (entryModel.Detail != null)
                    {
                        entryModel.Detail += " Data:" + JsonConvert.SerializeObject(entity);
                    }
                    else
                    {
                        entryModel.Detail = JsonConvert.SerializeObject(entity);
                    }
                }

                if (BrowserHelper.driver != null)
                {
                    // Reading PageSource goes through the live driver. If the browser is gone it
                    // throws, and the catch below drops the report.
                    string html = BrowserHelper.driver.PageSource;
                    if (entryModel.Detail != null)
                    {
                        entryModel.Detail += " HTML:" + html;
                    }
                    else
                    {
                        entryModel.Detail = "HTML:" + html;
                    }
                }

                var content = new StringContent(JsonConvert.SerializeObject(entryModel), Encoding.UTF8, "application/json");

                // The HttpClient belongs to the instance, so headers set here persist for later
                // calls on it. The serial header is removed first because Add would otherwise
                // append a second value.
                if (!string.IsNullOrEmpty(TokenService.token))
                {
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenService.token);
                }
                _httpClient.DefaultRequestHeaders.Remove("mbsn");
                _httpClient.DefaultRequestHeaders.Add("mbsn", StaticValues.MotherboardSerialNumber);
                var response = await _httpClient.PostAsync("EventLogs/CreateLog", content);
                response.EnsureSuccessStatusCode();
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// Payload posted as JSON; property names serialize exactly as written.
    /// </summary>
    public class CreateLogModel
    {
        public string Description { get; set; }
        public ErrorType ErrorType { get; set; }
        public AppName AppName { get; set; }
        public string Version { get; set; }
        public byte? ErrorCode { get; set; }
        public byte? Priority { get; set; }
        public string Detail { get; set; }
    }
}

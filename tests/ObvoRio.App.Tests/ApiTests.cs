/*
 * Checks both HTTP services against a local HttpListener at the API base address. The tests run
 * one at a time because they share a port and static fields. The first test checks the log's path,
 * its mbsn header and its JSON fields. The second checks that a 403 reply from Licenses/Counter
 * resets RemainingCount to 0.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ObvoRio.App.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObvoRio.App.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// Listens at appsettings.json's BaseUrl, answers every request with the given status and
        /// keeps the path, the mbsn header and the body of each.
        /// </summary>
        static List<(string Path, string Mbsn, string Body)> Listen(HttpStatusCode status, out HttpListener listener)
        {
            var requests = new List<(string, string, string)>();
            listener = new HttpListener();
            // Must match BaseUrl in the test's appsettings.json, because the services build their
            // address from it.
            listener.Prefixes.Add("http://localhost:5080/");
            listener.Start();
            // C# lambdas cannot capture an out parameter, so a local copy is captured instead.
            var running = listener;
            Task.Run(async () =>
            {
                // Closing the listener ends the loop; the pending GetContextAsync then faults the
                // background task, which no test awaits.
                while (running.IsListening)
                {
                    var context = await running.GetContextAsync();
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        // The background loop adds entries while the test thread later reads them.
                        lock (requests)
                        {
                            requests.Add((context.Request.Url.AbsolutePath, context.Request.Headers["mbsn"], reader.ReadToEnd()));
                        }
                    }
                    context.Response.StatusCode = (int)status;
                    context.Response.Close();
                }
            });
            return requests;
        }

        [Fact]
        public async Task SendLogAsync_PostsTheLogWithTheMbsnHeader()
        {
            StaticValues.MotherboardSerialNumber = "MB-123";
            var requests = Listen(HttpStatusCode.OK, out var listener);
            try
            {
                await new EventLogHttpService().SendLogAsync("Deneme", ErrorType.API, AppName.Desktop, 3, 1, null, new { Student = "Ali" });
            }
            finally
            {
                listener.Close();
            }

            var request = Assert.Single(requests);
            Assert.Equal("/EventLogs/CreateLog", request.Path);
            Assert.Equal("MB-123", request.Mbsn);
            var log = JObject.Parse(request.Body);
            Assert.Equal("Deneme", (string)log["Description"]);
            Assert.Equal((int)ErrorType.API, (int)log["ErrorType"]);
            Assert.Equal((int)AppName.Desktop, (int)log["AppName"]);
            Assert.Equal(StaticValues.version.ToString(), (string)log["Version"]);
            Assert.Contains("\"Student\":\"Ali\"", (string)log["Detail"]);
        }

        [Fact]
        public async Task CounterAsync_RefusedLeavesNoRemainingCount()
        {
            // The field is preset to 5 so the test shows that the refusal resets the value rather
            // than leaving the earlier one.
            LicenseHttpService.RemainingCount = 5;
            var requests = Listen(HttpStatusCode.Forbidden, out var listener);
            try
            {
                await new LicenseHttpService().CounterAsync(0);
            }
            finally
            {
                listener.Close();
            }

            Assert.Equal(0, LicenseHttpService.RemainingCount);
            // Contains is used rather than Single because CounterAsync's catch also sends its
            // error log, which arrives as a second request.
            Assert.Contains(requests, r => r.Path == "/Licenses/Counter");
        }
    }
}

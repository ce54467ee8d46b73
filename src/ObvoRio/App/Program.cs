/*
 * Starts the desktop app as a single instance: a named mutex makes a second launch exit at once.
 * Before showing the start form it builds a small service container, sets Turkish culture on the
 * main thread, records the motherboard serial number and checks a remote version file. When a
 * newer version is found, it downloads and extracts the update package, starts its setup quietly
 * and exits without opening the form. Otherwise, or when the check fails, the form runs as usual.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ObvoRio.App.Helpers;
using Application = System.Windows.Forms.Application;

namespace ObvoRio.App
{
    internal static class Program
    {
        /// <summary>
        /// Created with initial ownership requested, so the first process owns it from type
        /// initialization. WaitOne in Main then succeeds re-entrantly for that owner, while a
        /// second process gets false immediately.
        /// </summary>
        static Mutex mutex = new System.Threading.Mutex(true, "{ObvoRio.App}");
        private static IServiceProvider _serviceProvider;
        [STAThread]
        static void Main()
        {
            if (!mutex.WaitOne(TimeSpan.Zero, true))
            {
                return;
            }
            try
            {
                var configuration = new ConfigurationBuilder()
                       .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                       .AddJsonFile("appsettings.json")
                       .Build();

                var services = new ServiceCollection();
                ConfigureServices(services, configuration);
                _serviceProvider = services.BuildServiceProvider();

                // tr-TR affects number and date formatting and culture-aware string handling on
                // this thread. For example, numbers use a comma as the decimal separator.
                var culture = new System.Globalization.CultureInfo("tr-TR");
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;


                // Set before the update check so that any log sent from it carries the serial
                // header.
                StaticValues.MotherboardSerialNumber = new StaticValues().GetMotherboardSerialNumber();

                // A true result means an installer was launched and Application.Exit was called,
                // so the form is not started.
                if (!CheckForUpdates())
                {
                    ApplicationConfiguration.Initialize();
                    Application.Run(new FrmStart());
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        private static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton(configuration);
            // Transient, so each resolution creates a new service that reads appsettings.json
            // again.
            services.AddTransient<IEventLogHttpService, EventLogHttpService>();
        }

        public static bool CheckForUpdates()
        {
            var _eventLogHttpService = _serviceProvider.GetService<IEventLogHttpService>();
            try
            {
                string homePage = "https://obvorio.com/";
                string versionInfoUrl = homePage + "stable_app/last_version.json";
                using (WebClient client = new WebClient())
                {
                    // The remote file must contain only a version string. System.Version compares
                    // part by part, so 1.4.10 counts as newer than 1.4.9. An unparsable string or
                    // a network failure goes to the catch.
                    Version latestVersion = new Version(client.DownloadString(versionInfoUrl).Trim());
                    if (latestVersion > StaticValues.version)
                    {
                        MessageBox.Show($"Güncel versiyon bulundu.\nSahip olduğunuz versiyon:{StaticValues.version.ToString()}\nYeni versiyon:{latestVersion.ToString()}\nBu uyarıyı kapattığınızda güncelleme kurulumu otomatik olarak çalıştırılacaktır.");
                        string fileName = "ObvoRio.App.zip";
                        string updateUrl = homePage + "stable_app/" + fileName;
                        DownloadAndUpdate(updateUrl, fileName);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Not awaited: the message box appears while the log is still being sent, and the
                // method returns false so the app still starts.
                _eventLogHttpService.SendLogAsync("Güncelleme Hatası", ErrorType.Updating, AppName.Desktop, 1, 1, null, ex);
                MessageBox.Show("Güncelleme sırasında hata oluştu: " + ex.Message);
            }
            return false;
        }

        static void DownloadAndUpdate(string updateUrl, string fileName)
        {
            string destinationDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "app_files", "update");
            string destinationFilePath = Path.Combine(destinationDir, fileName);
            // The update folder is cleared first so extraction does not collide with files left
            // from an earlier update.
            if (Directory.Exists(destinationDir))
            {
                Directory.Delete(destinationDir, true);
            }
            Directory.CreateDirectory(destinationDir);

            using (WebClient client = new WebClient())
            {
                client.DownloadFile(updateUrl, destinationFilePath);
            }
            ZipFile.ExtractToDirectory(destinationFilePath, destinationDir);

            // The zip must contain a top-level folder holding setup.exe at exactly this relative
            // path.
            string installerPath = destinationDir + "\\ObvoRio.App\\setup.exe";

            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = installerPath,  
                Arguments = "/quiet",  
                UseShellExecute = false,  
                CreateNoWindow = true    
            };

            // The installer runs as a separate process and the app exits right after, without
            // waiting for it.
            Process.Start(psi);  
            Application.Exit();
        }
    }

}

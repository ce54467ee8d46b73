/*
 * Drives a Chrome session through Selenium for the e-okul grade lists, keeping one shared driver
 * in a static property that other code, such as the log service, reads. StartEOkul drops a dead
 * driver, ends running Chrome processes and launches a new driver on the user's default Chrome
 * profile. It then opens the start page unless the list page is already open. CheckAndCloseTabs
 * closes tabs that are not on the target host and focuses the one that is. The script executor is
 * the same driver object cast to the scripting interface.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace ObvoRio.App.Helpers
{
    public static class BrowserHelper
    {
        private static IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        public static IWebDriver driver { get; set; }
        static IJavaScriptExecutor _js=null;
        public static IJavaScriptExecutor js
        {
            get
            {
                // The driver is cast again whenever the cached executor is not the current driver
                // object, so replacing driver refreshes it on the next read.
                if (_js != driver)
                {
                    _js = (IJavaScriptExecutor)driver;
                }
                return _js;
            }
        }

        /// <summary>
        /// A driver counts as alive if reading its URL does not throw a WebDriverException. driver
        /// itself must not be null here.
        /// </summary>
        public static bool IsDriverRunning()
        {
            try
            {
                var url = driver.Url; 
                return true; 
            }
            catch (WebDriverException)
            {
                return false; 
            }
        }

        public static void ShowAlert(string text)
        {
            // Double quotes are stripped from the text before it is passed to the script as an
            // argument.
            js.ExecuteScript("alert(arguments[0]);", text.Replace("\"", ""));
        }

        /// <summary>
        /// Despite the parameter name, the value is used as a CSS selector, so an id needs a
        /// leading '#'.
        /// </summary>
        public static bool IsElementPresent(string elementId)
        {
            try
            {
                driver.FindElement(By.CssSelector(elementId));
                return true;
            }
            catch (NoSuchElementException)
            {
                return false;
            }
        }

        public static async Task StartEOkul(Form frm,string startUrl)
        {
            try
            {
                string hrefToSearch = "app_files/data/liste.html";

                if (driver != null && !IsDriverRunning())
                {
                    try
                    {
                        driver.Quit();
                    }
                    catch { }
                    driver = null;
                }

                if (driver == null)
                {
                    // All processes named chrome are ended first so that no running Chrome holds
                    // the default profile directory that the new driver opens.
                    KillChromeProcesses();
                    ChromeDriverService service = ChromeDriverService.CreateDefaultService();
                    service.HideCommandPromptWindow = true;

                    ChromeOptions options = new ChromeOptions();
                    options.AddArgument("user-data-dir=" + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data"));
                    options.AddArgument("profile-directory=Default");
                    driver = new ChromeDriver(service, options);
                }
                // If the current URL already contains the list path, navigation is skipped so the
                // page the user prepared stays open.
                if (!driver.Url.Contains(hrefToSearch))
                {
                    driver.Navigate().GoToUrl(startUrl);
                }

                MessageBox.Show(frm, "Öncelikle e-okul'a giriş yapın ve doldurmak istediğiniz not listesini açıp, not girişine hazır duruma getiriniz.", "Bilgilendirme!");
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the failure.
                await _eventLogHttpService.SendLogAsync("StartEOkul Hata", ErrorType.Browser, AppName.Desktop, 5, 1, null, ex);
                throw;
            }
        }

        public static bool CheckAndCloseTabs()
        {
            var targetUrlPart = "e-okul.meb.gov.tr";
            string targetTab = "";
            // Each handle is visited in turn. Non-matching tabs are closed while more than one
            // window remains. If several tabs match, the last one seen is kept.
            foreach (var handle in driver.WindowHandles)
            {
                driver.SwitchTo().Window(handle);
                if (driver.Url.Contains(targetUrlPart))
                {
                    targetTab = handle;
                }
                else
                {
                    if (driver.WindowHandles.Count > 1)
                    {
                        driver.Close();
                    }
                }
            }

            if (!string.IsNullOrEmpty(targetTab))
            {
                driver.SwitchTo().Window(targetTab);
            }
            else
            {
                // When no tab matches, the window that is left navigates to the site and the
                // method returns false.
                driver.Navigate().GoToUrl("https://" + targetUrlPart);
            }
            return !string.IsNullOrEmpty(targetTab);
        }

        private static void KillChromeProcesses()
        {
            // Ends every process named chrome, not only ones started here. A failure on any single
            // process is ignored.
            foreach (var process in System.Diagnostics.Process.GetProcessesByName("chrome"))
            {
                try
                {
                    process.Kill();
                }
                catch
                {
                    // no-op
                }
            }
        }
    }
}

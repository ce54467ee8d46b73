using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObvoRio.App.Helpers;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;

namespace ObvoRio.App.Tests
{
    public class CopyTests
    {
        /// <summary>
        /// Types a comment with characters that ClearText drops into the first textarea of the
        /// portal page, clicks the button's handler on FrmKarneGorusu and reads the four textareas.
        /// Each call starts its own browser, as StartEOkul does when the one before has died.
        /// </summary>
        static string[] CopyWith(string clickHandler)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var options = new ChromeOptions();
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking");
            using (var driver = new ChromeDriver(options))
            using (var form = new FrmKarneGorusu())
            {
                BrowserHelper.driver = driver;
                driver.Navigate().GoToUrl(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eokul.html")).AbsoluteUri);
                ((IJavaScriptExecutor)driver).ExecuteScript("var g = document.getElementById('g1'); g.value = 'Çok iyi;\\n  çalışkan#'; g.focus();");

                typeof(FrmKarneGorusu).GetMethod(clickHandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });

                var values = new[] { "g1", "g2", "g3", "g4" }.Select(id => driver.FindElement(By.Id(id)).GetAttribute("value")).ToArray();
                BrowserHelper.driver = null;
                return values;
            }
        }

        [Fact]
        public void BtnCopyAll_FillsEveryEnabledTextarea()
        {
            Assert.Equal(new[] { "Çok iyi çalışkan", "Çok iyi çalışkan", "", "Çok iyi çalışkan" }, CopyWith("BtnCopyAll_Click"));
        }

        [Fact]
        public void BtnCopy_FillsOnlyTheEmptyOnes()
        {
            Assert.Equal(new[] { "Çok iyi;\n  çalışkan#", "Derslerine özen gösteriyor.", "", "Çok iyi çalışkan" }, CopyWith("BtnCopy_Click"));
        }
    }
}

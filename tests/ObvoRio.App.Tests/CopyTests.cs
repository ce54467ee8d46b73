using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObvoRio.App.Helpers;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;

namespace ObvoRio.App.Tests
{
    public class CopyTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Opens the portal page in its own browser, as StartEOkul does when the one before has
        /// died, and hands it with a FrmKarneGorusu to the given use.
        /// </summary>
        static T OnPortal<T>(Func<ChromeDriver, FrmKarneGorusu, T> use)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var options = new ChromeOptions();
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking");
            using (var driver = new ChromeDriver(options))
            using (var form = new FrmKarneGorusu())
            {
                BrowserHelper.driver = driver;
                driver.Navigate().GoToUrl(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eokul.html")).AbsoluteUri);
                try
                {
                    return use(driver, form);
                }
                finally
                {
                    BrowserHelper.driver = null;
                }
            }
        }

        /// <summary>
        /// Puts a comment with characters that ClearText drops into the first textarea of the
        /// portal page, focused unless told otherwise, clicks the button's handler on
        /// FrmKarneGorusu and reads the four textareas. A message box is closed as soon as it opens.
        /// </summary>
        static string[] CopyWith(string clickHandler, bool focusComment = true)
        {
            return OnPortal((driver, form) =>
            {
                ((IJavaScriptExecutor)driver).ExecuteScript("var g = document.getElementById('g1'); g.value = 'Çok iyi;\\n  çalışkan#';" + (focusComment ? " g.focus();" : ""));

                using (var closer = new Timer { Interval = 200 })
                {
                    closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                    closer.Start();
                    typeof(FrmKarneGorusu).GetMethod(clickHandler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
                }

                return new[] { "g1", "g2", "g3", "g4" }.Select(id => driver.FindElement(By.Id(id)).GetAttribute("value")).ToArray();
            });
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

        [Fact]
        public void BtnCopyAll_WithNoCommentFocusedChangesNothing()
        {
            Assert.Equal(new[] { "Çok iyi;\n  çalışkan#", "Derslerine özen gösteriyor.", "", "" }, CopyWith("BtnCopyAll_Click", false));
        }

        [Fact]
        public void StartStopBot_StopThatThrowsLeavesTheButtonReadyToStartAgain()
        {
            OnPortal((driver, form) =>
            {
                driver.Navigate().GoToUrl(driver.Url + "#e-okul.meb.gov.tr");
                typeof(FrmKarneGorusu).GetField("processStarted", Private).SetValue(form, true);

                // No recorder was started, so stopping it throws.
                var stop = (Task)typeof(FrmKarneGorusu).GetMethod("StartStopBot", Private).Invoke(form, null);

                Assert.ThrowsAny<Exception>(() => stop.GetAwaiter().GetResult());
                Assert.False((bool)typeof(FrmKarneGorusu).GetField("processStarted", Private).GetValue(form));
                Assert.True(((Button)typeof(FrmKarneGorusu).GetField("BtnStartStopScore", Private).GetValue(form)).Enabled);
                return true;
            });
        }
    }
}

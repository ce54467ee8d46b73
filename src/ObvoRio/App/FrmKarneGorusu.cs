/*
 * Voice-to-text entry of report-card opinions into a browser page, plus bulk copying of one
 * opinion to many students. The main button toggles on the shared processStarted flag: the first
 * click checks the license count and that a browser element has focus, then starts microphone
 * recording; the next click stops recording, transcribes the file through PythonHelper, cleans the
 * text with ClearText and types it into whichever element has focus at that moment. The two copy
 * buttons read the focused text box, clean its value and run a script that fills textareas in two
 * grids. The browser is opened on the login page once the form is shown.
 */
using ObvoRio.App.Helpers;
using ObvoRio.App.Properties;
using NAudio.Wave;
using OpenQA.Selenium;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Keys = OpenQA.Selenium.Keys;

namespace ObvoRio.App
{
    public partial class FrmKarneGorusu : Form
    {
        FillScoreHelper fillScoreHelper = new FillScoreHelper();
        IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        LicenseHttpService _licenseHttpService = new LicenseHttpService();
        string scoreCheckElementCssSelector = "#dgListem > tbody";
        List<PersonEokul> EOkulStudentList = new List<PersonEokul>();
        /// <summary>
        /// Built from the startup folder in the constructor; every recording is written to this
        /// same file.
        /// </summary>
        string soundRecordingPath { get; set; }
        /// <summary>
        /// False means the next main-button click starts a recording. Only the setButtons methods
        /// change it.
        /// </summary>
        bool processStarted = false;
        /// <summary>
        /// Kept across clicks so the stop branch can stop the recorder that the start branch
        /// created; it is replaced on each start.
        /// </summary>
        AudioRecordHelper audioRecorder;
        WaveOutEvent outputSpeakerDevice = null;
        AudioFileReader audioFile = null;
        public FrmKarneGorusu()
        {
            soundRecordingPath = Path.Combine(Application.StartupPath, @"app_files\temp\recorded.wav");
            InitializeComponent();
        }

        private async void BtnStartStopScore_Click(object sender, EventArgs e)
        {
            await StartStopBot();
        }

        private async Task StartStopBot()
        {
            // Runs before both the start and the stop branch.
            BrowserHelper.CheckAndCloseTabs();

            IWebElement active_element = null;
            if (!processStarted)
            {
                MessageBox.Show(this, "E-okul not giriş ekranını açıp Görüş Girişine uygun hale getirmelisiniz. Görüş ekranına gidin, öğrencileri listleyin ve giriş yapmak istediğiniz öğrenciye tıklayın.", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Awaited with 0 before RemainingCount is read here; the stop branch awaits it
                // with 1 only after text has been typed.
                await _licenseHttpService.CounterAsync(0);
                if (LicenseHttpService.RemainingCount <= 0)
                {
                    MessageBox.Show(this, "Lisans süreniz doldu veya bakiyeniz yetersiz. Lütfen lisansınızı yenileyin.", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                // Used here only to check that something has focus. It is a local, so it is not
                // carried over to the stop click.
                active_element = BrowserHelper.driver.SwitchTo().ActiveElement();
                if (active_element == null)
                {
                    MessageBox.Show(this, "E-okul not giriş ekranını açıp Görüş Girişine uygun hale getirmelisiniz. Görüş ekranına gidin, öğrencileri listleyin ve giriş yapmak istediğiniz öğrenciye tıklayın.", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                BtnStartStopScore.Enabled = false;
                try
                {
                    // The recorder reports a float value through this callback; this form ignores
                    // it.
                    var onAudioRecordEvent = new Action<float>(maxRecorded =>
                    {
                        // nothing
                    });
                    // A recorder left from an earlier run is stopped and its file deleted, with
                    // any errors swallowed, so the new recording starts on a fresh file.
                    if (audioRecorder != null) // temizle
                    {
                        try
                        {
                            audioRecorder.Stop(soundRecordingPath);
                        }
                        catch { }
                        try
                        {
                            File.Delete(soundRecordingPath);
                        }
                        catch { }
                    }
                    // Uses the microphone index chosen in FrmConfig.
                    audioRecorder = new AudioRecordHelper(FrmConfig.ActiveMicIndex, onAudioRecordEvent);
                    audioRecorder.Start();

                    // Reached only if Start did not throw, so a failed start leaves processStarted
                    // false and the next click tries to start again.
                    await setButtonsForFinishProcess();
                    BtnStartStopScore.Enabled = true;
                }
                catch (Exception ex)
                {
                    BtnStartStopScore.Enabled = true;
                    _eventLogHttpService.SendLogAsync("Ses kaydetme hatası", ErrorType.Recording, AppName.Desktop, 5, 2, null, ex);
                    throw;
                }
            }
            else
            {
                BtnStartStopScore.Enabled = false;
                // Whatever throws below, the button goes back to start mode, so the next click
                // starts a new recording.
                try
                {
                    // Always true on this path, because active_element is a fresh local on every
                    // call; the text therefore goes to the element focused when recording stops.
                    if (active_element == null)
                    {
                        active_element = BrowserHelper.driver.SwitchTo().ActiveElement();
                    }

                    try
                    {
                        // Stopping writes the recording to soundRecordingPath, which the
                        // transcription step then reads.
                        audioRecorder.Stop(soundRecordingPath);
                    }
                    catch (Exception ex)
                    {
                        _eventLogHttpService.SendLogAsync("Ses durdurma hatası", ErrorType.Recording, AppName.Desktop, 6, 2, null, ex);
                        throw;
                    }

                    var pythonHelper = new PythonHelper();
                    string textToWrite = await pythonHelper.TranscribeSoundWithPython(this, soundRecordingPath, true);

                    textToWrite = ClearText(textToWrite);

                    // An empty transcription types nothing and does not call CounterAsync(1).
                    if (!string.IsNullOrEmpty(textToWrite))
                    {
                        active_element.SendKeys(textToWrite);
                        await _licenseHttpService.CounterAsync(1);
                    }
                }
                finally
                {
                    await setButtonsForStartProcess();
                    BtnStartStopScore.Enabled = true;
                }
            }
        }


        private async void FrmKarneGorusu_Load(object sender, EventArgs e)
        {
            Rectangle resolution = Screen.PrimaryScreen.Bounds;
            // Puts the form at the top right of the primary screen: with a 1920-pixel-wide screen
            // and a 325-pixel-wide form, x is 1595 and y is 10.
            Location = new Point(resolution.Width - this.Size.Width, 10);

            this.Text = this.Text + " " + StaticValues.version.ToString();
        }

        private async Task setButtonsForFinishProcess()
        {
            BtnStartStopScore.Image = Resources.green_mic;
            BtnStartStopScore.Text = "Görüş Girişi Durdur";
            processStarted = true;
        }
        private async Task setButtonsForStartProcess()
        {
            BtnStartStopScore.Image = Resources.red_mic;
            BtnStartStopScore.Text = "Görüş Girişi Başlat";
            processStarted = false;
        }

        private void FrmKarneGorusu_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private async void FrmKarneGorusu_Shown(object sender, EventArgs e)
        {
            // Started from Shown, so the form is already visible while the browser starts.
            await BrowserHelper.StartEOkul(this, "https://e-okul.meb.gov.tr/giris.aspx");
        }

        private void FrmKarneGorusu_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops at most one thing: playback if it is playing, otherwise the recorder if one
            // exists.
            if (outputSpeakerDevice != null && outputSpeakerDevice.PlaybackState == PlaybackState.Playing)
            {
                outputSpeakerDevice.Stop();
            }
            else if (audioRecorder != null)
            {
                audioRecorder.Stop(soundRecordingPath);
            }
        }

        private void BtnCopyAll_Click(object sender, EventArgs e)
        {
            CopyTextToAllStudents(false);
        }

        /// <summary>
        /// onlyEmptyStudent true fills only textareas that have no value; false overwrites every
        /// enabled textarea in both grids.
        /// </summary>
        void CopyTextToAllStudents(bool onlyEmptyStudent)
        {

            IWebElement active_element = BrowserHelper.driver.SwitchTo().ActiveElement();
            // With no text box focused the active element is the page body, which has no value.
            string copiedText = active_element?.GetAttribute("value");
            if (copiedText == null)
            {
                MessageBox.Show(this, "Öğrenci görüşü algılanamadı. Öncelkle öğrencilere yazmak istediğiniz görüş metnini bulunduğu metin kutusunu tıklayın. Sonra tamam'a tıklayın.", "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Cleaned before escaping, so the 500-character cap applies to the unescaped text.
            copiedText = ClearText(copiedText);

            // Any Windows line break becomes a backslash followed by n, which the script's
            // single-quoted string reads as a newline.
            copiedText = copiedText.Replace(Environment.NewLine, "\\n").Trim();

            // The flag is negated and lowercased into a JavaScript literal: for onlyEmptyStudent
            // true the condition reads "!e.value || false", so only empty boxes are set. Single
            // quotes in the text get a backslash so they do not end the string early.
            var jsCode = $@"
            document.querySelectorAll('#dgNotListesi textarea:enabled, #dgOgrListesi textarea:enabled')
                .forEach(e => {{ 
                                if(!e.value || {(!onlyEmptyStudent).ToString().ToLower()}) {{
                                    e.value = '{copiedText.Replace("'", "\\'")}'; 
                                }}
                             }});
            ";
            BrowserHelper.js.ExecuteScript(jsCode);
        }

        /// <summary>
        /// Shared by transcribed text and copied text, so both obey the same character set and
        /// length limit.
        /// </summary>
        private string ClearText(string copiedText)
        {
            char[] allowedChars = new char[] { '!', '?', '.', ',', '-', '+', '/', '(', ')', '^', '"', '\'' };
            // Keeps letters, digits, whitespace and the listed punctuation; for example "Çok iyi;
            // #başarılı!" becomes "Çok iyi başarılı!".
            copiedText = new string(copiedText.Where(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || allowedChars.Contains(c)).ToArray());
            // Every run of whitespace, line breaks included, becomes a single space.
            copiedText = Regex.Replace(copiedText, @"\s+", " "); // tüm fazla boşlukları sil
            copiedText = Regex.Replace(copiedText, @"(\r\n){2,}", "\r\n"); // birden fazla ardışık yeni satır
            // Caps the result at 500 characters, which can cut a word in half.
            if (copiedText.Length > 500)
            {
                copiedText = copiedText.Substring(0, 500);
            }

            return copiedText;
        }

        private void BtnCopy_Click(object sender, EventArgs e)
        {
            CopyTextToAllStudents(true);
        }
    }
}

/*
 * Sets up and runs a local Python with Whisper for speech-to-text. The check methods report only
 * whether a Python run exits with code 0. The install steps download Python and install it quietly
 * into app_files/python, pip-install openai-whisper and load the model once, each adding a
 * numbered step to the given TextBox. Every run goes through RunPythonAsync with the static
 * pythonCommand, so after DownloadAndInstallPythonAsync succeeds, every instance uses the
 * installed python.exe. Install and transcription failures are logged with their own event numbers
 * and rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ObvoRio.App.Helpers
{
    public class PythonHelper
    {
        private IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        // Python installed by DownloadAndInstallPythonAsync is not on this process's PATH yet, so
        // every later step runs it by its full path.
        private static string pythonCommand = "python";
        /// <summary>
        /// The same model name is given to the script for both preloading and transcription, so the
        /// model readied at setup is the one used later.
        /// </summary>
        private const string whisperModelName = "small";
        /// <summary>
        /// The path is resolved against the application base directory, not the working directory.
        /// </summary>
        private string pythonScriptPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app_files", "whisper_stt.py");

        public Task<bool> CheckPythonCommandAsync()
        {
            // A python that cannot be started makes Process.Start throw; that counts as false,
            // just like a non-zero exit.
            return CanRunPythonAsync("--version");
        }

        public async Task DownloadAndInstallPythonAsync(ProgressBar progressBar, TextBox TxtDescription)
        {
            try
            {
                string url = "https://www.python.org/ftp/python/3.11.9/python-3.11.9-amd64.exe";
                string installerPath = Path.Combine(Application.StartupPath, "app_files", "python-installer.exe");
                string pythonFolder = Path.Combine(Application.StartupPath, "app_files", "python");
                progressBar.Value = 0;
                TxtDescription.Text += Environment.NewLine + "1. Python indiriliyor";
                using (var client = new WebClient())
                {
                    // The download percentage goes straight onto the bar; for example, 40 percent
                    // of the installer sets the value to 40.
                    client.DownloadProgressChanged += (sender, e) => progressBar.Value = e.ProgressPercentage;
                    await client.DownloadFileTaskAsync(url, installerPath);
                }
                TxtDescription.Text += Environment.NewLine + "1. Python kurulum yapılıyor.";
                // Lets the form repaint the new step text before the long install wait.
                Application.DoEvents();
                // /quiet shows no installer window, InstallAllUsers=0 installs for the current
                // user only, and TargetDir places python.exe under the folder that pythonCommand
                // is set to below.
                var psi = new ProcessStartInfo(installerPath, $"/quiet InstallAllUsers=0 PrependPath=1 Include_test=0 TargetDir=\"{pythonFolder}\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(psi))
                {
                    // The wait runs on a pool thread so the UI thread keeps responding during the
                    // install.
                    await Task.Run(() => process.WaitForExit());
                    if (process.ExitCode != 0)
                    {
                        throw new Exception("Python kurulumu tamamlanamadı. Çıkış kodu: " + process.ExitCode);
                    }
                }
                File.Delete(installerPath);
                // The command is switched only after a zero exit code; because the field is
                // static, every PythonHelper uses the new path from then on.
                pythonCommand = Path.Combine(pythonFolder, "python.exe");
            }
            catch (Exception ex)
            {
                _eventLogHttpService.SendLogAsync("DownloadAndInstallPythonAsync Hata", ErrorType.Installition, AppName.Desktop, 17, 1, null, ex);
                throw;
            }
        }

        public Task<bool> CheckPythonPackagesAsync()
        {
            // The import exits with 0 only when Python can load the whisper package.
            return CanRunPythonAsync("-c \"import whisper\"");
        }

        public async Task InstallPythonPackagesAsync(ProgressBar progressBar, TextBox TxtDescription)
        {
            try
            {
                progressBar.Value = 0;
                TxtDescription.Text += Environment.NewLine + "3. Python paketleri kuruluyor.";
                // pip reports no progress here, so the bar goes from 0 straight to 100 once the
                // install ends.
                await RunPythonAsync("-m pip install openai-whisper");
                progressBar.Value = 100;
            }
            catch (Exception ex)
            {
                _eventLogHttpService.SendLogAsync("InstallPythonPackagesAsync Hata", ErrorType.Installition, AppName.Desktop, 18, 1, null, ex);
                throw;
            }
        }

        /// <summary>
        /// Whisper downloads its model the first time the model is loaded, so loading it once
        /// here keeps the first transcription from waiting for the download.
        /// </summary>
        public async Task DownloadWhisperModelAsync(Form frm, ProgressBar progressBar, TextBox TxtDescription)
        {
            frm.UseWaitCursor = true;
            try
            {
                progressBar.Value = 0;
                TxtDescription.Text += Environment.NewLine + "4. Ses tanıma modeli hazırlanıyor.";
                // Giving only the model name, with no audio file, makes the script load the model
                // without transcribing anything.
                await RunPythonAsync($"\"{pythonScriptPath}\" {whisperModelName}");
                progressBar.Value = 100;
            }
            catch (Exception ex)
            {
                _eventLogHttpService.SendLogAsync("DownloadWhisperModelAsync Hata", ErrorType.Installition, AppName.Desktop, 19, 1, null, ex);
                throw;
            }
            finally
            {
                frm.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Returns the Turkish text of the recording, or "" when nothing was heard. With
        /// deleteSoundFile the recording is deleted once its text is read.
        /// </summary>
        public async Task<string> TranscribeSoundWithPython(Form frm, string soundPath, bool deleteSoundFile)
        {
            frm.UseWaitCursor = true;
            try
            {
                string text = await RunPythonAsync($"\"{pythonScriptPath}\" {whisperModelName} \"{soundPath}\"");
                if (deleteSoundFile)
                {
                    // The file is deleted only after a successful run, because an exception skips
                    // this step.
                    File.Delete(soundPath);
                }
                // Trim removes the line break at the end of the script's printed output.
                return text.Trim();
            }
            catch (Exception ex)
            {
                _eventLogHttpService.SendLogAsync("TranscribeSoundWithPython Hata", ErrorType.STT, AppName.Desktop, 21, 1, null, ex);
                throw;
            }
            finally
            {
                frm.UseWaitCursor = false;
            }
        }

        private static async Task<bool> CanRunPythonAsync(string arguments)
        {
            try
            {
                await RunPythonAsync(arguments);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs Python with ffmpeg on its PATH (Whisper reads audio through ffmpeg) and returns its
        /// UTF-8 output. A non-zero exit throws with what Python wrote to its error stream.
        /// </summary>
        private static Task<string> RunPythonAsync(string arguments)
        {
            return Task.Run(() =>
            {
                var psi = new ProcessStartInfo(pythonCommand, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    CreateNoWindow = true
                };
                string ffmpegBin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app_files", "ffmpeg", "bin");
                // The bundled ffmpeg folder goes first, so it is found before any other ffmpeg;
                // only the child process's environment is changed.
                psi.EnvironmentVariables["PATH"] = ffmpegBin + Path.PathSeparator + psi.EnvironmentVariables["PATH"];
                using (var process = Process.Start(psi))
                {
                    // Standard error is drained asynchronously while standard output is read, so a
                    // child process that fills the error pipe cannot block both sides.
                    var error = process.StandardError.ReadToEndAsync();
                    // Standard output is decoded as UTF-8 so the Turkish letters in the text
                    // arrive intact.
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        throw new Exception(error.Result);
                    }
                    return output;
                }
            });
        }
    }
}

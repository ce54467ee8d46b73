/*
 * Downloads the latest Windows FFmpeg build as a zip into app_files, extracts it to a temporary
 * folder, and moves its top-level folder to app_files/ffmpeg. It then deletes the zip and the
 * temporary folder. Progress is shown on a WinForms progress bar and status lines are appended to
 * a text box, so the method works with UI controls directly. CheckFfmpegExistAsync looks for
 * ffmpeg.exe under that folder's bin directory, which matches the layout the install step
 * produces.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ObvoRio.App.Helpers
{
    public class FfmpegHelper
    {
        private IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        private string pythonScriptPath { get; set; }
        public async Task DownloadAndInstallFfmpegAsync(System.Windows.Forms.ProgressBar progressBar, System.Windows.Forms.TextBox TxtDescription)
        {
            try
            {
                string url = "https://github.com/BtbN/FFmpeg-Builds/releases/download/latest/ffmpeg-master-latest-win64-gpl.zip";
                string tempFile = Path.Combine(System.Windows.Forms.Application.StartupPath, "app_files", "ffmpeg.zip");
                using (var client = new HttpClient())
                {
                    // ResponseHeadersRead returns as soon as the headers arrive, so the body can
                    // be streamed and counted in 8192-byte reads instead of being buffered whole.
                    using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();
                        // Without a Content-Length header, totalBytes is -1 and the bar stays at
                        // zero throughout.
                        var totalBytes = response.Content.Headers.ContentLength ?? -1L;
                        var canReportProgress = totalBytes != -1;
                        progressBar.Value = 0;
                        TxtDescription.Text += Environment.NewLine + "2. Ek bileşen indiriliyor";
                        using (var contentStream = await response.Content.ReadAsStreamAsync())
                        using (var fileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                        {
                            long totalRead = 0L;
                            byte[] buffer = new byte[8192];
                            var isMoreToRead = true;

                            do
                            {
                                var read = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                                // A zero-byte read marks the end of the stream. The final report
                                // call returns at once because done is true, and continue jumps to
                                // the loop test, which now fails.
                                if (read == 0)
                                {
                                    isMoreToRead = false;
                                    ReportProgress(progressBar, TxtDescription, totalBytes, totalRead, true);
                                    continue;
                                }

                                await fileStream.WriteAsync(buffer, 0, read);

                                totalRead += read;


                                if (canReportProgress)
                                {
                                    ReportProgress(progressBar, TxtDescription, totalBytes, totalRead);
                                }
                            } while (isMoreToRead);
                        }
                    }
                }
                TxtDescription.Text += Environment.NewLine + "2. Ek bileşen kurulum yapılıyor.";
                System.Windows.Forms.Application.DoEvents();
                string outputFolder = Path.Combine(System.Windows.Forms.Application.StartupPath, "app_files", "ffmpeg");
                string tempPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "app_files", "ffmpegTemp");
                // The old install and any leftover temp folder are removed because
                // ExtractToDirectory and Directory.Move fail when their targets already exist.
                if (Directory.Exists(outputFolder))
                {
                    Directory.Delete(outputFolder, true);
                }
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
                ZipFile.ExtractToDirectory(tempFile, tempPath);
                // The archive must hold a folder with this exact name. If the name differs, the
                // move throws and the error is logged and rethrown.
                Directory.Move(Path.Combine(tempPath, "ffmpeg-master-latest-win64-gpl"), outputFolder);
                Directory.Delete(tempPath, true);
                File.Delete(tempFile);
            }
            catch (Exception ex)
            {
                // The log call is not awaited, so the rethrow happens without waiting for the
                // report to be sent.
                _eventLogHttpService.SendLogAsync("DownloadAndInstallFfmpegAsync Hata", ErrorType.Installition, AppName.Desktop, 16, 1, null, ex);
                throw;
            }
        }
        private async void ReportProgress(System.Windows.Forms.ProgressBar progressBar, System.Windows.Forms.TextBox TxtDescription, long totalBytes, long bytesRead, bool done = false)
        {
            if (done)
            {
                return;
            }
            // Percentage of bytes received. For example, 4096 of 8192 bytes gives 50.0, which is
            // set as 50 on the bar.
            double progressPercent = ((double)bytesRead / totalBytes) * 100;
            progressBar.Value = Convert.ToInt32(progressPercent);
        }
        public async Task<bool> CheckFfmpegExistAsync()
        {
            try
            {
                // Only checks that the executable file exists; nothing in this method is awaited.
                return File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, "app_files", "ffmpeg", "bin", "ffmpeg.exe"));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Runs the Whisper path end to end. espeak-ng speaks a sentence into a temporary WAV, which is
 * then transcribed; the text must be non-empty and the file deleted. The package check must
 * succeed with the current PYTHONPATH and fail without it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObvoRio.App.Helpers;
using Xunit;

namespace ObvoRio.App.Tests
{
    public class SpeechTests
    {
        [Fact]
        public async Task TranscribeSoundWithPython_GivesTheTextOfTheRecording()
        {
            string wav = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            Process.Start("espeak-ng", $"-w \"{wav}\" \"hello world this is a test\"").WaitForExit();

            // Keeps new Form() from installing a WindowsFormsSynchronizationContext, so the awaits
            // continue without a message loop.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            string text = await new PythonHelper().TranscribeSoundWithPython(new Form(), wav, true);

            Assert.False(string.IsNullOrWhiteSpace(text));
            Assert.False(File.Exists(wav));
        }

        [Fact]
        public async Task CheckPythonPackagesAsync_TellsWhetherWhisperCanBeImported()
        {
            string pythonPath = Environment.GetEnvironmentVariable("PYTHONPATH");
            Assert.True(await new PythonHelper().CheckPythonPackagesAsync());
            // The Python child inherits this environment, so clearing PYTHONPATH hides whisper
            // from it.
            Environment.SetEnvironmentVariable("PYTHONPATH", null);
            try
            {
                Assert.False(await new PythonHelper().CheckPythonPackagesAsync());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PYTHONPATH", pythonPath);
            }
        }
    }
}

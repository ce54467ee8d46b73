using ObvoRio.App.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ObvoRio.App
{
    public partial class FrmProgress : Form
    {
        public FrmProgress()
        {
            InitializeComponent();
        }

        private void FrmProgress_Load(object sender, EventArgs e)
        {
            this.Text = this.Text + " " + StaticValues.version.ToString();
        }

        /// <summary>
        /// The steps run in order: Python, ffmpeg, Python packages, then the model. Packages need
        /// Python in place first. If any step throws, the steps after it are skipped.
        /// </summary>
        public async Task StartInstallition()
        {
            var pythonHelper = new PythonHelper();
            var ffmpegHelper = new FfmpegHelper();

            bool isPythonPathExist = await pythonHelper.CheckPythonCommandAsync();
            if (!isPythonPathExist)
            {
                await pythonHelper.DownloadAndInstallPythonAsync(progressBar1, TxtDescription);
            }

            bool isFfmpegExist = await ffmpegHelper.CheckFfmpegExistAsync();
            if (!isFfmpegExist)
            {
                await ffmpegHelper.DownloadAndInstallFfmpegAsync(progressBar1, TxtDescription);
            }

            bool isPythonPackagesExist = await pythonHelper.CheckPythonPackagesAsync();
            if (!isPythonPackagesExist)
            {
                await pythonHelper.InstallPythonPackagesAsync(progressBar1, TxtDescription);
            }

            // This step is called on every run, unlike the three checked steps above.
            await pythonHelper.DownloadWhisperModelAsync(this, progressBar1, TxtDescription);
            

            this.Close();
        }



        /// <summary>
        /// Installation starts only once the form is shown, so the progress controls are visible
        /// while it runs. A failed step has been logged by its helper; it is shown and the form,
        /// which has no close box, is closed.
        /// </summary>
        private async void FrmProgress_Shown(object sender, EventArgs e)
        {
            try
            {
                await StartInstallition();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Kurulum sırasında hata oluştu: " + ex.Message, "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }
    }
}

/*
 * Runs the start window. Loading adds the version to the title, and showing the window opens
 * FrmProgress owned by this form. The report-card button opens FrmKarneGorusu only when
 * AuthService.CheckAuthorization passes. Sign-in listens on the loopback redirect address, starts
 * authorization, takes the code from the first request that arrives and exchanges it for a token.
 * Sign-out clears the static token and then calls StartLogout. Errors in sign-in or sign-out are
 * logged with their own event number and shown in a message box.
 */
using ObvoRio.App.Helpers;
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace ObvoRio.App
{
    public partial class FrmStart : Form
    {
        IEventLogHttpService _eventLogHttpService = new EventLogHttpService();
        /// <summary>
        /// The login click calls StartAuthorization on this instance and later reads codeVerifier
        /// from the same instance, so both steps must share one object.
        /// </summary>
        AuthService authService = new AuthService();
        TokenService tokenService = new TokenService();
        public FrmStart()
        {
            InitializeComponent();
        }

        private void FrmStart_Load(object sender, EventArgs e)
        {
            this.Text = this.Text + " " + StaticValues.version.ToString();
        }

        /// <summary>
        /// The component setup runs over the main window at every start; it closes itself when done.
        /// </summary>
        private void FrmStart_Shown(object sender, EventArgs e)
        {
            new FrmProgress().Show(this);
        }

        private void BtnKarneGorusu_Click(object sender, EventArgs e)
        {
            if (AuthService.CheckAuthorization(this))
            {
                new FrmKarneGorusu().Show();
            }
        }

        /// <summary>
        /// The sign-in page redirects the browser back to the loopback address with the code,
        /// which is then exchanged for the access token.
        /// </summary>
        private async void BtnLogin_Click(object sender, EventArgs e)
        {
            var listener = new HttpListener();
            try
            {
                // The prefix is registered and the listener started before StartAuthorization, so
                // the browser's redirect has somewhere to land.
                listener.Prefixes.Add(AuthService.RedirectUri);
                listener.Start();
                authService.StartAuthorization();

                // Only the first request is handled; a request with no code query value leaves
                // code null.
                var context = await listener.GetContextAsync();
                string code = context.Request.QueryString["code"];
                byte[] page = Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\"></head><body>Giriş tamamlandı. Bu pencereyi kapatıp ObvoRio'ya dönebilirsiniz.</body></html>");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(page, 0, page.Length);
                // Closing the response sends the page to the browser before the token exchange
                // begins.
                context.Response.Close();

                await tokenService.GetAccessTokenAsync(code, authService.codeVerifier);
            }
            catch (Exception ex)
            {
                await _eventLogHttpService.SendLogAsync("Giriş Hatası", ErrorType.API, AppName.Desktop, 22, 1, null, ex);
                MessageBox.Show(this, "Giriş sırasında hata oluştu: " + ex.Message, "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                listener.Close();
            }
        }

        private async void BtnLogout_Click(object sender, EventArgs e)
        {
            // The token is cleared before StartLogout, so it is gone locally even when that call
            // throws.
            TokenService.token = "";
            try
            {
                authService.StartLogout();
            }
            catch (Exception ex)
            {
                await _eventLogHttpService.SendLogAsync("Çıkış Hatası", ErrorType.API, AppName.Desktop, 23, 1, null, ex);
                MessageBox.Show(this, "Çıkış sırasında hata oluştu: " + ex.Message, "Hata!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

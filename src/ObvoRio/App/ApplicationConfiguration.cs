using System.Windows.Forms;

namespace ObvoRio.App
{
    /// <summary>
    /// net48 has no generated ApplicationConfiguration, so the same start-up settings are set here.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}

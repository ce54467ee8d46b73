using System.Windows.Forms;

namespace ObvoRio.App
{
    public class FrmConfig : Form
    {
        /// <summary>
        /// The microphone that recording uses; 0 is the default device.
        /// </summary>
        public static int ActiveMicIndex = 0;
    }
}

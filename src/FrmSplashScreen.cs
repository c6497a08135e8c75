using System.Drawing;
using System.Windows.Forms;

namespace Calranex.Unity.Connection.MessageShuttle
{
    /// <summary>
    /// A plain "please wait" window shown while a long step runs; its callers close it.
    /// </summary>
    public class FrmSplashScreen : Form
    {
        public FrmSplashScreen()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 60);
            Text = "Unity Connection Message Shuttle";
            Controls.Add(new Label { Text = "Working, please wait...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

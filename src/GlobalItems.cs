using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Calranex.UnityConnection.OdbcSdk;
using Calranex.Utility;

namespace Calranex.Unity.Connection.MessageShuttle
{
    /// <summary>
    /// State shared by the forms and the copy: the two servers (filled by the login dialog through
    /// ref, null until then) and the flags the background tasks read.
    /// </summary>
    internal static class GlobalItems
    {
        public static UnityConnectionServerOdbcSdk SourceConnectionServer;
        public static UnityConnectionServerOdbcSdk TargetConnectionServer;

        public static volatile bool UserCancelationRequested;
        public static volatile bool RemoteDropFolderFull;

        /// <summary>
        /// Placed before the database login's password to sign in to a mailstore over IMAP as the
        /// administrator.
        /// </summary>
        public const string AesAdministratorPasswordPrefix = "AES:";

        public static string HelpFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "ConnectionMessageShuttle.txt"); }
        }

        public static void LaunchAboutBox()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var product = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            MessageBox.Show(product + Environment.NewLine +
                            "Version " + assembly.GetName().Version + Environment.NewLine +
                            assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright,
                            "About " + product);
        }

        /// <summary>Shows the help file in a window of its own.</summary>
        public static void OpenHelpFile()
        {
            if (!File.Exists(HelpFilePath))
            {
                Logger.Log("(error) help file not found: " + HelpFilePath, true, true);
                MessageBox.Show("The help file could not be found: " + HelpFilePath);
                return;
            }
            var help = new Form { Text = "Unity Connection Message Shuttle - Help", ClientSize = new Size(640, 480), ShowIcon = false };
            help.Controls.Add(new TextBox
            {
                Name = "textHelp", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9), Text = File.ReadAllText(HelpFilePath)
            });
            help.Show();
        }

        /// <summary>Ends the program, after asking first when prompt is set.</summary>
        public static void FinalExit(bool prompt)
        {
            if (prompt && MessageBox.Show("Exit the program?", "Exit", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            Application.Exit();
        }
    }
}

/*
 * Starts the program by turning on visual styles and setting the text-rendering default before any
 * window exists, then runs the message loop on the shared main form until it closes; the test
 * assembly may use internal members.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("ConnectionMessageShuttle.Tests")]

namespace Calranex.Unity.Connection.MessageShuttle
{
    internal static class Program
    {
        /// <summary>
        /// Shows FormMain.Default, the instance ConnectionMessageFunctions reports progress to.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(FormMain.Default);
        }
    }
}

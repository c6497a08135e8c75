/*
 * Checks the program's start, menus and exit without logging in, so no test here resets the server
 * data. Each test opens a fresh program, acts through a button or menu item, and then reads the
 * window, message box or log file that results.
 */
using System.IO;
using System.Windows.Forms;
using Calranex.Unity.Connection.MessageShuttle;
using Calranex.Utility;
using Xunit;

namespace ConnectionMessageShuttle.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheMainWindowWithItsImagesAndIcon()
        {
            using (var program = new ProgramUnderTest(false))
            {
                Assert.Equal("Unity Connection Message Shuttle", program.OnUi(() => program.Main.Text));
                Assert.NotNull(program.OnUi(() => program.Main.Icon));
                Assert.NotNull(program.OnUi(() => program.Field<Button>(program.Main, "buttonLoginToSource").Image));
                Assert.False(program.Enabled("buttonLoginToTarget"));
            }
        }

        [Fact]
        public void AboutShowsNameVersionAndCopyright()
        {
            using (var program = new ProgramUnderTest(false))
            {
                program.Click(program.Main, "aboutToolStripMenuItem");
                // The About text is read from the message box's private field before the box is
                // answered and closed.
                var text = program.AnswerMessageBox();
                Assert.Contains("ConnectionMessageShuttle", text);
                Assert.Contains("1.0.18.0", text);
                Assert.Contains("Copyright ©  2022", text);
            }
        }

        [Fact]
        public void HelpContentsShowsTheHelpFileThatShipsWithTheProgram()
        {
            using (var program = new ProgramUnderTest(false))
            {
                program.Click(program.Main, "contentsToolStripMenuItem");
                // The help window is found as the visible form holding a textHelp control. Its
                // text must equal the whole text of the help file.
                var help = program.WaitForForm<Form>(f => f.Controls.ContainsKey("textHelp"));
                var text = program.OnUi(() => help.Controls["textHelp"].Text);
                Assert.Equal(File.ReadAllText(GlobalItems.HelpFilePath), text);
                Assert.Contains("ALIAS", text);
            }
        }

        [Fact]
        public void ExitStopsTheLogAndEndsTheProgram()
        {
            using (var program = new ProgramUnderTest(false))
            {
                Logger.Log("before exit");
                var logFile = Logger.CurrentLogFileName;
                // The line is logged and the file name kept before Exit. The file is read only
                // after Exited has waited up to ten seconds for the UI thread to end.
                program.Click(program.Main, "ButtonExit");
                Assert.True(program.Exited);
                Assert.Contains("before exit", File.ReadAllText(logFile));
            }
        }
    }
}

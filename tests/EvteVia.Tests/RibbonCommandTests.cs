/*
 * Shows the ViewerFrame's application menu, reached through the private applicationMenu field,
 * clicks the button whose CommandName is Exit, and checks that the frame no longer has a viewer.
 * FindButton walks the control tree depth first and returns the first match, or null when there is
 * none.
 */
using System.Drawing;
using System.Reflection;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    // Waits for ViewerFrame: built only with -p:AllFiles=true until ViewerFrame compiles.
    public class RibbonCommandTests
    {
        [Fact]
        public void ExitInTheApplicationMenuRunsTheFramesExitCommand()
        {
            using (var frame = new ViewerFrame(true))
            using (var menu = (Elegant.Ui.ApplicationMenu)typeof(ViewerFrame)
                .GetField("applicationMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame))
            {
                menu.Show(frame, Point.Empty);

                // If no Exit button exists, FindButton returns null and PerformClick throws
                // NullReferenceException.
                FindButton(menu.Child, "Exit").PerformClick();

                // Exit_Executed (hooked on ApplicationCommands.Exit) disposes and drops the viewer.
                Assert.Null(frame.Viewer);
            }
        }

        private static Elegant.Ui.Button FindButton(System.Windows.Forms.Control parent, string commandName)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                var b = c as Elegant.Ui.Button;
                if (b != null && b.CommandName == commandName)
                    return b;
                var inner = FindButton(c, commandName);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}

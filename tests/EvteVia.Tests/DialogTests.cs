/*
 * Drives the viewer's modal dialogs from code. A test arms a Windows Forms timer and then calls
 * ShowDialog, and the timer finds the shown form, fills its controls and clicks OK or Cancel,
 * which ends the modal loop so the asserts can read the results. Tests that show dialogs run their
 * whole body on a dedicated STA thread through OnOwnThread, and Find looks controls up by their
 * designer names. The document-properties test runs no modal loop, so it stays on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;
using Xunit;

namespace EvteVia.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Runs a test's modal loops on a new thread. Mono posts the quit message of Application.Exit
        /// (a viewer frame closed by another test, on any thread) to the thread that first used
        /// Windows Forms, where it would end the next modal loop; a new thread's queue holds none.
        /// </summary>
        private static void OnOwnThread(System.Action body)
        {
            Exception error = null;
            // Exceptions, including failed asserts, are caught and stored on the worker thread,
            // because an exception escaping a thread would not fail the test.
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            // Windows Forms dialogs and their message loops need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Capture(...).Throw rethrows the stored exception on the test thread and keeps its
            // original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Acts on the first open T once the modal loop of the caller shows it.
        /// </summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks only while a message loop runs on this thread, so it
            // first fires inside the ShowDialog that the caller starts next.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Visible is checked because a form can already sit in OpenForms before it is
                    // shown.
                    if (f is T && f.Visible)
                    {
                        // The timer stops before act runs, so the action is applied once even if
                        // later ticks would still find the form.
                        timer.Stop();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static TC Find<TC>(Control parent, string name) where TC : Control
        {
            // Searches all descendants by name, and a missing name throws IndexOutOfRangeException
            // because element 0 of an empty array is read.
            return (TC)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void GoToPageOffersOnlyExistingPagesAndReturnsTheChosenOne() => OnOwnThread(() =>
        {
            using (var dialog = new SelectPageForm(5))
            {
                var number = Find<NumericUpDown>(dialog, "numericPage");
                Assert.Equal(1, number.Minimum);
                Assert.Equal(5, number.Maximum);
                // The control captured before showing belongs to the same dialog instance that f
                // refers to, so setting it and clicking OK on f act on one form.
                WhenShown<SelectPageForm>(f => { number.Value = 4; Find<Button>(f, "btnOK").PerformClick(); });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(4, dialog.PageNr);
            }
        });

        [Fact]
        public void PasswordDialogReturnsTheTypedPasswordOnlyOnOk() => OnOwnThread(() =>
        {
            using (var dialog = new DocumentPasswordForm())
            {
                WhenShown<DocumentPasswordForm>(f => { Find<TextBox>(f, "textPassword").Text = "s3cret"; Find<Button>(f, "btnOK").PerformClick(); });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("s3cret", dialog.Password);
            }
            using (var dialog = new DocumentPasswordForm())
            {
                // Cancel must give DialogResult.Cancel, and Password is not read afterwards.
                WhenShown<DocumentPasswordForm>(f => Find<Button>(f, "btnCancel").PerformClick());
                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
            }
        });

        [Fact]
        public void DocumentPropertiesShowHiddenPagesAsRangesAndReadBackOnlyExistingPages()
        {
            using (var dialog = new PdfDocumentProperties(false))
            {
                // The hidden pages are passed unsorted as 7, 2, 3, 4 and shown sorted, with
                // consecutive numbers merged into ranges: 2, 3, 4 become "2-4" and 7 stays alone.
                dialog.SetData(new DocumentPropertiesData(), null, "", "", 2, new List<int> { 7, 2, 3, 4 }, 8);
                var hidden = Find<TextBox>(dialog, "textHiddenPages");
                Assert.Equal("2-4, 7", hidden.Text);
                Assert.Equal(2, dialog.OpenPage);

                // Read back, "1, 6-9; x, 6" gives 1, 6, 7, 8. The range stops at 8, the last
                // SetData argument, "x" is skipped, the second 6 is dropped, and both ',' and ';'
                // separate entries.
                hidden.Text = "1, 6-9; x, 6";
                Assert.Equal(new List<int> { 1, 6, 7, 8 }, dialog.HiddenPages);
            }
        }

        [Fact]
        public void PdfSecuritySettingsReachTheViewerOnOkOnly() => OnOwnThread(() =>
        {
            using (var viewer = new Viewer())
            {
                viewer.PdfConvertOwnerPasswordActive = false;
                viewer.PdfConvertOwnerPassword = "";
                viewer.PdfConvertAllowPrinting = true;

                // The first round ends with Cancel, and the asserts that follow show the viewer
                // kept its settings, so the dialog writes back only on OK.
                WhenShown<PdfConvertSecurity>(f =>
                {
                    Find<CheckBox>(f, "checkOwnerPassword").Checked = true;
                    Find<TextBox>(f, "textOwnerPassword").Text = "owner";
                    Find<CheckBox>(f, "checkPrinting").Checked = false;
                    Find<Button>(f, "btnCancel").PerformClick();
                });
                viewer.ShowPdfConvertSecurityDialog();
                Assert.False(viewer.PdfConvertOwnerPasswordActive);
                Assert.True(viewer.PdfConvertAllowPrinting);

                WhenShown<PdfConvertSecurity>(f =>
                {
                    Find<CheckBox>(f, "checkOwnerPassword").Checked = true;
                    Find<TextBox>(f, "textOwnerPassword").Text = "owner";
                    Find<CheckBox>(f, "checkPrinting").Checked = false;
                    Find<Button>(f, "btnOK").PerformClick();
                });
                // Same edits as before, but confirmed with OK, so all three values must now reach
                // the viewer.
                viewer.ShowPdfConvertSecurityDialog();
                Assert.True(viewer.PdfConvertOwnerPasswordActive);
                Assert.Equal("owner", viewer.PdfConvertOwnerPassword);
                Assert.False(viewer.PdfConvertAllowPrinting);
            }
        });
    }
}

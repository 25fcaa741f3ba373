/*
 * Clicks Pause and Stop while either status form is copying 200 generated messages to MSG. Both
 * theories run once for frm_backupstatus and once for frm_backup_csv_status. To do that,
 * generated_run_settings signs in and fills both selected_folders and user_ids before the form is
 * created. The number of written files serves as the measure of progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>
    /// Pause and Stop of both status forms, on an MSG backup of a generated 200-message Inbox
    /// (admin's own mailbox, listed for the CSV form too), clicked while the copy runs.
    /// </summary>
    public class pause_stop_tests
    {
        static string msg_output()
        {
            return Path.Combine(setup.out_dir, "backup", "MSG");
        }

        static void generated_run_settings()
        {
            setup.single("admin@contoso.test", "Admin#2026");
            // 200 messages make the copy long enough to click during it.
            setup.generated_mailbox(200, 16);
            setup.sign_in();
            // The CSV form backs up each listed id, so the same mailbox is listed to give both
            // forms the same work.
            global_var.user_ids = new List<string> { "admin@contoso.test" };
            global_var.selected_folders = new List<string> { "Inbox" };
            global_var.msg_chk = true;
        }

        [Theory]
        [InlineData(typeof(frm_backupstatus))]
        [InlineData(typeof(frm_backup_csv_status))]
        public void pause_holds_the_copy_until_start(Type form_type)
        {
            generated_run_settings();
            int paused = 0, held = 0;

            ui.run(() => (Form)Activator.CreateInstance(form_type), status =>
            {
                // Waits for the first written file so the click lands while the copy is running.
                setup.wait_for(() => read.files(msg_output()).Count > 0);
                ui.click(status, "btn_pause");
                // The short wait lets a file already in progress finish before counting; the
                // longer wait then shows whether the count still grows.
                Thread.Sleep(200);
                paused = read.files(msg_output()).Count;
                Thread.Sleep(1000);
                held = read.files(msg_output()).Count;
                // A second click on the same button starts the copy again.
                ui.click(status, "btn_pause");
            });

            Assert.Equal(paused, held);
            Assert.True(held < 200);
            // Resumed, the run must still write every one of the 200 messages.
            Assert.Equal(200, read.files(msg_output()).Count);
        }

        [Theory]
        [InlineData(typeof(frm_backupstatus))]
        [InlineData(typeof(frm_backup_csv_status))]
        public void stop_answered_ok_ends_the_run_early(Type form_type)
        {
            generated_run_settings();

            ui.run(() => (Form)Activator.CreateInstance(form_type), status =>
            {
                setup.wait_for(() => read.files(msg_output()).Count > 0);
                // Pausing first keeps the run going while the Stop confirmation is open and
                // answered.
                ui.click(status, "btn_pause");
                ui.click(status, "btn_stop", true);
                ui.answer(ui.box("Do you want to stop?"), DialogResult.OK);
                // Releases the pause so the stop can take effect; the count must then fall between
                // 1 and 199.
                ui.click(status, "btn_pause");
            });

            Assert.InRange(read.files(msg_output()).Count, 1, 199);
        }
    }
}

/*
 * Works the options window as a user would, through ui helpers that act on the UI thread.
 * signed_in fills user, password, output folder and backup name, then clicks sign-in. backup
 * returns a step that clicks Backup and hands back the status form that opened, which ui.run
 * drives to its end. The tests then check the tree, global_var and the written files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>The options window as a user works it: sign in, pick, Backup.</summary>
    public class frm_option_tests
    {
        const string user = "admin@contoso.test";

        static frm_option signed_in(string password)
        {
            frm_option options = null;
            ui.invoke(() =>
            {
                options = new frm_option();
                options.Show();
                options.Controls.Find("txt_user", true)[0].Text = user;
                options.Controls.Find("txt_pass", true)[0].Text = password;
                // The output folder and the backup name "backup" place results under
                // setup.out_dir/backup, which the assertions read.
                options.Controls.Find("txt_output", true)[0].Text = setup.out_dir;
                options.Controls.Find("txt_backup_name", true)[0].Text = "backup";
            });
            ui.click(options, "btn_signin", true);
            return options;
        }

        static Func<Form> backup(frm_option options)
        {
            return () =>
            {
                ui.click(options, "btn_backup");
                // The last open status form of either kind is returned, since a CSV of users opens
                // frm_backup_csv_status instead of frm_backupstatus.
                return Application.OpenForms.Cast<Form>().Last(f => f is frm_backupstatus || f is frm_backup_csv_status);
            };
        }

        [Fact]
        public void sign_in_refused_on_a_wrong_password_shows_the_servers_message()
        {
            setup.single(user, "Admin#2026");
            frm_option options = signed_in("wrong");

            // The refusal box must carry the server's 401 text and is dismissed with OK.
            ui.answer(ui.box("The request failed with HTTP status 401: Unauthorized."), DialogResult.OK);

            int nodes = -1;
            ui.invoke(() =>
            {
                nodes = ((TreeView)options.Controls.Find("tree_folders", true)[0]).Nodes.Count;
                options.Dispose();
            });
            // After a refused sign-in the folder tree stays empty and no client is kept in
            // global_var.
            Assert.Equal(0, nodes);
            Assert.Null(global_var.client);
        }

        [Fact]
        public void backup_of_ticked_folders_runs_the_status_form_and_returns_to_the_options_window()
        {
            setup.single(user, "Admin#2026");
            frm_option options = signed_in("Admin#2026");
            ui.invoke(() =>
            {
                TreeNode root = ((TreeView)options.Controls.Find("tree_folders", true)[0]).Nodes[0];
                // Nodes are found by key; Projects is ticked as a child of Inbox.
                root.Nodes["Inbox"].Checked = true;
                root.Nodes["Inbox"].Nodes["Projects"].Checked = true;
                root.Nodes["Sent Items"].Checked = true;
                ((CheckBox)options.Controls.Find("chk_eml", true)[0]).Checked = true;
            });

            ui.run(options, backup(options));

            // Backup records bare folder names in selected_folders but user-rooted,
            // backslash-separated paths in pst_path.
            Assert.Equal(new[] { "Inbox", "Projects", "Sent Items" }, global_var.selected_folders);
            Assert.Equal(new[] { user + "\\Inbox", user + "\\Inbox\\Projects", user + "\\Sent Items" }, global_var.pst_path);
            // progress_pst is the number of ticked folders, here 3.
            Assert.Equal(3, global_var.progress_pst);
            // Trace: Inbox 3 + Projects 1 + Sent Items 1 = 5 EML files.
            Assert.Equal(5, read.files(Path.Combine(setup.out_dir, "backup", "EML", user)).Count);
        }

        [Fact]
        public void backup_with_a_users_csv_runs_the_csv_form_for_each_id()
        {
            setup.single(user, "Admin#2026");
            frm_option options = signed_in("Admin#2026");
            ui.click(options, "btn_csv", true);
            ui.open_file(Path.Combine(setup.mailboxes(), "users.csv"));
            // Open closes the dialog before btn_csv's handler reads the file: wait for its list.
            setup.wait_for(() => global_var.user_ids.Count > 0);
            ui.invoke(() => ((CheckBox)options.Controls.Find("chk_eml", true)[0]).Checked = true);

            ui.run(options, backup(options));

            // The ids come from users.csv in order; each gets its own folder under EML, 3 files
            // for alice and 4 for bob.
            Assert.Equal(new[] { "alice@contoso.test", "bob@contoso.test" }, global_var.user_ids);
            Assert.Equal(3, read.files(Path.Combine(setup.out_dir, "backup", "EML", "alice@contoso.test")).Count);
            Assert.Equal(4, read.files(Path.Combine(setup.out_dir, "backup", "EML", "bob@contoso.test")).Count);
        }
    }
}

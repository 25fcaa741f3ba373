/*
 * Gives each test a known starting state. single resets every global_var setting it touches, makes
 * a fresh temporary output folder and makes it current, and sets EWS_STANDIN_DIR to the sample
 * mailboxes. generated_mailbox and mailboxes_with build mailbox folders under out_dir and point
 * the variable there, so single (or csv, which calls it) must run first. sign_in builds
 * global_var.client from the credentials single stored, and wait_for polls a condition every 10
 * ms.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>Points the stand-in server at the sample mailboxes and resets global_var.</summary>
    static class setup
    {
        /// <summary>
        /// Set only by single; stays null until then, so generated_mailbox and mailboxes_with need
        /// single called first.
        /// </summary>
        public static string out_dir;

        public static string mailboxes()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one parent per pass from the base directory until an ancestor holds
            // stubs/mailboxes.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "mailboxes")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return Path.Combine(dir, "stubs", "mailboxes");
        }

        /// <summary>
        /// Points the stand-in server at a mailbox folder of its own: admin@contoso.test, and user
        /// with count Inbox messages, each with an attachment of attachment_bytes random bytes.
        /// Both sign in with Admin#2026.
        /// </summary>
        public static void generated_mailbox(int count, int attachment_bytes, string user = "admin@contoso.test")
        {
            string dir = Path.Combine(out_dir, "mailboxes");
            string inbox = Path.Combine(dir, user, "Inbox");
            Directory.CreateDirectory(inbox);
            Directory.CreateDirectory(Path.Combine(dir, "admin@contoso.test"));
            File.WriteAllText(Path.Combine(dir, "admin@contoso.test", "password"), "Admin#2026");
            File.WriteAllText(Path.Combine(dir, user, "password"), "Admin#2026");
            // Seeding with count makes the same count yield the same attachment bytes on every
            // run.
            Random random = new Random(count);
            for (int i = 1; i <= count; i++)
            {
                byte[] content = new byte[attachment_bytes];
                random.NextBytes(content);
                MimeKit.BodyBuilder body = new MimeKit.BodyBuilder { TextBody = "Scan " + i };
                body.Attachments.Add("scan" + i + ".bin", content);
                MimeKit.MailboxAddress owner = new MimeKit.MailboxAddress("", user);
                MimeKit.MimeMessage message = new MimeKit.MimeMessage(new[] { owner }, new[] { owner }, "Scan " + i, body.ToMessageBody());
                // Message i is dated i minutes after noon on 1 March 2024, so message 1 is at
                // 12:01 and the dates rise with the file order.
                message.Date = new DateTimeOffset(2024, 3, 1, 12, 0, 0, TimeSpan.Zero).AddMinutes(i);
                // D4 pads to four digits, so 7 becomes 0007.eml and file names sort in message
                // order up to 9999.
                message.WriteTo(Path.Combine(inbox, i.ToString("D4") + ".eml"));
            }
            Environment.SetEnvironmentVariable("EWS_STANDIN_DIR", dir);
        }

        /// <summary>
        /// Points the stand-in server at a copy of the sample mailboxes with one more folder for
        /// each path given, such as "alice@contoso.test/Inbox/Archive", holding admin's Welcome
        /// message (1 June 2023).
        /// </summary>
        public static void mailboxes_with(params string[] folders)
        {
            string dir = Path.Combine(out_dir, "mailboxes");
            foreach (string file in Directory.GetFiles(mailboxes(), "*", SearchOption.AllDirectories))
            {
                string copy = dir + file.Substring(mailboxes().Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                // File.Copy throws if the target exists, so this runs only once for each out_dir.
                File.Copy(file, copy);
            }
            foreach (string folder in folders)
            {
                Directory.CreateDirectory(Path.Combine(dir, folder));
                // Reads from the copy just made, not from the samples, so each new folder gets
                // that one message as 01.eml.
                File.Copy(Path.Combine(dir, "admin@contoso.test", "Inbox", "03.eml"), Path.Combine(dir, folder, "01.eml"));
            }
            Environment.SetEnvironmentVariable("EWS_STANDIN_DIR", dir);
        }

        /// <summary>Waits until done holds, for a minute at most.</summary>
        public static void wait_for(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddMinutes(1);
            while (!done())
            {
                // Checked only after done() returns false, so a condition already true returns at
                // once, even past the deadline.
                if (DateTime.Now > deadline)
                    throw new TimeoutException();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Signed in as admin, with alice and bob listed as the users CSV lists them.</summary>
        public static void csv()
        {
            single("admin@contoso.test", "Admin#2026");
            sign_in();
            // Must come after single, which empties user_ids.
            global_var.user_ids = new List<string> { "alice@contoso.test", "bob@contoso.test" };
        }

        /// <summary>Signs global_var.client in as the options window does.</summary>
        public static void sign_in()
        {
            // Uses the user name and password single stored, so single must run before this.
            global_var.client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, "");
        }

        public static void single(string user, string password)
        {
            Environment.SetEnvironmentVariable("EWS_STANDIN_DIR", mailboxes());
            // Named from a new Guid, so each call gets a separate, empty folder.
            out_dir = Path.Combine(Path.GetTempPath(), "o365_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(out_dir);
            // Changed so that relative paths written by the code under test land in out_dir.
            Environment.CurrentDirectory = out_dir;
            global_var.user_name = user;
            global_var.user_pass = password;
            global_var.output = out_dir + "/";
            global_var.output_name = "backup";
            global_var.pst_chk = global_var.msg_chk = global_var.eml_chk = global_var.emlx_chk = global_var.mbox_chk = global_var.pdf_chk = global_var.chk_ml = false;
            global_var.chkdate = global_var.split = global_var.email_att_embed = global_var.email_optn_all = false;
            global_var.cmb_chk = "Subject";
            global_var.split_size = "1 GB";
            global_var.email_att = "SAVE_ATT_FOLDER";
            global_var.email_optn = "NO_OPTION";
            global_var.frmdt = new DateTime(2000, 1, 1);
            global_var.todt = new DateTime(2100, 1, 1);
            global_var.selected_folders = new List<string>();
            global_var.pst_path = new List<string>();
            global_var.user_ids = new List<string>();
            global_var.progress_pst = 0;
            // Cleared so that a test only has a client after calling sign_in.
            global_var.client = null;
        }
    }
}

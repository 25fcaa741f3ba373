/*
 * Runs frm_backupstatus from start to finish against one prepared mailbox and checks what each
 * output format leaves on disk. Each test first seeds the mailbox through setup. It then sets the
 * global_var switches for format, folders, date range, naming pattern or split, and only after
 * that lets ui.run create the form. ui.run waits for the run and returns the texts of the message
 * boxes it showed. The assertions read the written files back through read, and output maps a
 * format name to its folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>One mailbox (admin@contoso.test) backed up through the real frm_backupstatus.</summary>
    public class frm_backupstatus_tests
    {
        /// <summary>
        /// The mailbox every test backs up; output paths and storage file names are built from it.
        /// </summary>
        const string user = "admin@contoso.test";

        /// <summary>
        /// Maps a format name such as "PST" to setup.out_dir/backup/&lt;format&gt;, where the run
        /// writes that format.
        /// </summary>
        static string output(string format)
        {
            return Path.Combine(setup.out_dir, "backup", format);
        }

        [Fact]
        public void pst_keeps_selected_folders_nested_folder_and_date_range()
        {
            setup.single(user, "Admin#2026");
            global_var.pst_chk = true;
            // PST selection is given as user-rooted, backslash-separated paths; the mailbox root
            // itself is listed along with its folders.
            global_var.pst_path = new List<string> { user, user + "\\Inbox", user + "\\Inbox\\Projects", user + "\\Sent Items" };
            // With chkdate set, only messages dated from frmdt to todt are kept; the expected list
            // holds no Welcome, whose MSG name elsewhere carries 01-06-2023, so 2023 falls
            // outside.
            global_var.chkdate = true;
            global_var.frmdt = new DateTime(2024, 1, 1);
            global_var.todt = new DateTime(2024, 12, 31);

            ui.run(() => new frm_backupstatus());

            // read.storage yields one (folder path, Subject) pair per stored message, in file
            // order, so duplicates and order both count.
            List<Tuple<string, string>> messages = read.storage(Path.Combine(output("PST"), user + ".pst"));
            Assert.Equal(new[]
            {
                Tuple.Create("Inbox", "Quarterly report"),
                Tuple.Create("Inbox", "Quarterly report"),
                Tuple.Create("Inbox\\Projects", "Project plan")
            }, messages);
        }

        [Fact]
        public void pst_copies_a_ticked_subfolder_without_the_top_level_folder_of_its_name()
        {
            setup.single(user, "Admin#2026");
            // Adds an Archive folder at the top level and another inside Inbox, so two folders
            // share the name Archive.
            setup.mailboxes_with(user + "/Archive", user + "/Inbox/Archive");
            global_var.pst_chk = true;
            // Only Inbox and its own Archive are ticked; the expected folders are three Inbox
            // messages plus one from Inbox\Archive, and nothing from the top-level Archive.
            global_var.pst_path = new List<string> { user + "\\Inbox", user + "\\Inbox\\Archive" };

            List<string> boxes = ui.run(() => new frm_backupstatus());

            Assert.Equal(new[] { "Backup process is compeleted" }, boxes);
            Assert.Equal(new[] { "Inbox", "Inbox", "Inbox", "Inbox\\Archive" },
                read.storage(Path.Combine(output("PST"), user + ".pst")).Select(m => m.Item1));
        }

        [Fact]
        public void a_run_that_fails_says_why()
        {
            // A wrong password makes the server refuse the run; the only box shown must carry its
            // 401 text.
            setup.single(user, "wrong");
            global_var.pst_chk = true;

            List<string> boxes = ui.run(() => new frm_backupstatus());

            Assert.Equal(new[] { "The request failed with HTTP status 401: Unauthorized." }, boxes);
        }

        [Fact]
        public void pst_split_leaves_parts_no_larger_than_the_size()
        {
            setup.single(user, "Admin#2026");
            // Three generated messages, the second argument being 512 * 1024 = 524288.
            setup.generated_mailbox(3, 512 * 1024);
            global_var.pst_chk = true;
            global_var.pst_path = new List<string> { user, user + "\\Inbox" };
            global_var.split = true;
            // "1 MB" is checked below as 1048576 bytes per part.
            global_var.split_size = "1 MB";

            ui.run(() => new frm_backupstatus());

            List<string> parts = read.files(output("PST"));
            // Once split, the unsplit single file must not be left behind.
            Assert.DoesNotContain(user + ".pst", parts);
            Assert.True(parts.Count >= 2, string.Join(", ", parts));
            Assert.All(parts, p => Assert.True(new FileInfo(Path.Combine(output("PST"), p)).Length <= 1048576));
            // With at least two parts, each at most 1048576 bytes, the three messages must add up
            // to exactly 3 across parts: none dropped, none repeated.
            Assert.Equal(3, parts.Sum(p => read.storage(Path.Combine(output("PST"), p)).Count));
        }

        [Fact]
        public void msg_names_by_subject_and_date_and_numbers_a_second_alike_message()
        {
            setup.single(user, "Admin#2026");
            global_var.msg_chk = true;
            // Pattern trace: Welcome dated 1 June 2023 becomes Welcome-01-06-2023.msg; the two
            // Quarterly reports share subject and date, so the second gets "(1)" before the
            // extension.
            global_var.cmb_chk = "Subject +Date(DD-MM-YYYY)";
            // Folders are named bare here; Projects still lands below Inbox, its parent in the
            // mailbox.
            global_var.selected_folders = new List<string> { "Inbox", "Projects" };

            ui.run(() => new frm_backupstatus());

            Assert.Equal(new[]
            {
                "admin@contoso.test/Inbox/Projects/Project plan-10-02-2024.msg",
                "admin@contoso.test/Inbox/Quarterly report-15-01-2024(1).msg",
                "admin@contoso.test/Inbox/Quarterly report-15-01-2024.msg",
                "admin@contoso.test/Inbox/Welcome-01-06-2023.msg"
            }, read.files(output("MSG")));
            // The written file's first eight bytes must equal this fixed header.
            byte[] compound_file = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            Assert.Equal(compound_file, File.ReadAllBytes(Path.Combine(output("MSG"), user, "Inbox", "Welcome-01-06-2023.msg")).Take(8));
        }

        [Fact]
        public void emlx_writes_apple_mail_files_when_chk_ml_is_set()
        {
            setup.single(user, "Admin#2026");
            global_var.emlx_chk = true;
            // chk_ml switches on the EMLX writer alongside emlx_chk.
            global_var.chk_ml = true;
            global_var.selected_folders = new List<string> { "Sent Items" };

            ui.run(() => new frm_backupstatus());

            Assert.Equal(new[] { "admin@contoso.test/Sent Items/Re Welcome.emlx" }, read.files(output("EMLX")));
            byte[] emlx = File.ReadAllBytes(Path.Combine(output("EMLX"), user, "Sent Items", "Re Welcome.emlx"));
            // EMLX layout read back: a first line with a decimal byte count, then that many MIME
            // bytes, then a trailer. For example, a first line "1234" means the message is the
            // 1234 bytes after the newline.
            int line = Array.IndexOf(emlx, (byte)'\n');
            int count = int.Parse(Encoding.ASCII.GetString(emlx, 0, line));
            MimeKit.MimeMessage message = MimeKit.MimeMessage.Load(new MemoryStream(emlx, line + 1, count));
            Assert.Equal("Re: Welcome", message.Subject);
            // The bytes after the counted message must begin with an XML declaration.
            Assert.StartsWith("<?xml", Encoding.UTF8.GetString(emlx, line + 1 + count, emlx.Length - line - 1 - count));
        }

        [Fact]
        public void eml_writes_each_selected_folder_and_skips_calendar()
        {
            setup.single(user, "Admin#2026");
            global_var.eml_chk = true;
            // Calendar is selected but yields no files; only the three Inbox messages are written.
            global_var.selected_folders = new List<string> { "Inbox", "Calendar" };

            ui.run(() => new frm_backupstatus());

            Assert.Equal(new[]
            {
                "admin@contoso.test/Inbox/Quarterly report(1).eml",
                "admin@contoso.test/Inbox/Quarterly report.eml",
                "admin@contoso.test/Inbox/Welcome.eml"
            }, read.files(output("EML")));
            Assert.Equal("Welcome", MimeKit.MimeMessage.Load(Path.Combine(output("EML"), user, "Inbox", "Welcome.eml")).Subject);
        }

        [Fact]
        public void mbox_holds_the_folder_and_its_selected_subfolder_in_mboxrd()
        {
            setup.single(user, "Admin#2026");
            global_var.mbox_chk = true;
            global_var.selected_folders = new List<string> { "Inbox", "Projects" };
            // frm_option sets progress_pst to the number of ticked folders (3 for three in
            // frm_option_tests); here it is set by hand to match the two selected.
            global_var.progress_pst = 2;

            ui.run(() => new frm_backupstatus());

            Assert.Equal(new[] { "admin@contoso.test/Inbox.mbox" }, read.files(output("MBOX")));
            string[] lines = File.ReadAllLines(Path.Combine(output("MBOX"), user, "Inbox.mbox"));
            // One file holds both folders: 3 Inbox messages plus 1 from Projects gives 4
            // separators and 4 subjects.
            Assert.Equal(4, lines.Count(l => l.StartsWith("From ")));
            Assert.Equal(4, lines.Count(l => l.StartsWith("Subject: ")));
            // mboxrd quoting: a body line that begins with "From " is written with a leading ">"
            // so it cannot be read as a message separator.
            Assert.Contains(">From now on we meet on Mondays.", lines);
        }

        [Fact]
        public void mbox_keeps_only_messages_in_the_date_range()
        {
            setup.single(user, "Admin#2026");
            global_var.mbox_chk = true;
            global_var.selected_folders = new List<string> { "Inbox", "Projects" };
            global_var.progress_pst = 2;
            global_var.chkdate = true;
            global_var.frmdt = new DateTime(2024, 1, 1);
            global_var.todt = new DateTime(2024, 12, 31);

            ui.run(() => new frm_backupstatus());

            // The date range drops Welcome (2023) and keeps the two January 2024 reports and the
            // February 2024 plan, in that order.
            Assert.Equal(new[] { "Subject: Quarterly report", "Subject: Quarterly report", "Subject: Project plan" },
                File.ReadAllLines(Path.Combine(output("MBOX"), user, "Inbox.mbox")).Where(l => l.StartsWith("Subject: ")));
        }

        [Fact]
        public void mbox_shows_a_folder_it_cannot_write_and_goes_on_with_the_next()
        {
            setup.single(user, "Admin#2026");
            // A directory already sitting at Inbox.pst under the user's MBOX folder keeps the
            // Inbox folder from being written.
            Directory.CreateDirectory(Path.Combine(output("MBOX"), user, "Inbox.pst"));
            global_var.mbox_chk = true;
            global_var.selected_folders = new List<string> { "Inbox", "Sent Items" };
            global_var.progress_pst = 2;

            List<string> boxes = ui.run(() => new frm_backupstatus());

            // One box for the folder that failed, then the completion box; the run goes on to Sent
            // Items and writes it.
            Assert.Equal(2, boxes.Count);
            Assert.Equal("Backup process is compeleted", boxes[1]);
            Assert.Equal(new[] { "admin@contoso.test/Sent Items.mbox" }, read.files(output("MBOX")));
        }

        [Fact]
        public void pdf_merge_that_fails_keeps_the_message_pdfs_and_says_so()
        {
            setup.single(user, "Admin#2026");
            string inbox = Path.Combine(output("PDF"), user, "Inbox");
            Directory.CreateDirectory(inbox);
            // A truncated PDF placed in the Inbox output folder makes merging that folder fail.
            File.WriteAllText(Path.Combine(inbox, "Draft.pdf"), "%PDF-1.4\n1 0 obj\n<<");
            global_var.pdf_chk = true;
            global_var.selected_folders = new List<string> { "Inbox" };

            List<string> boxes = ui.run(() => new frm_backupstatus());

            // Two boxes are expected, and afterwards the per-message PDFs stay beside the broken
            // file instead of being replaced by a merged one.
            Assert.Equal(2, boxes.Count);
            Assert.Equal(new[] { "Draft.pdf", "Quarterly report(1).pdf", "Quarterly report.pdf", "Welcome.pdf" },
                Directory.GetFiles(inbox).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void pdf_merges_each_folder_and_saves_attachments_in_their_folder()
        {
            setup.single(user, "Admin#2026");
            global_var.pdf_chk = true;
            global_var.selected_folders = new List<string> { "Inbox", "Projects" };

            ui.run(() => new frm_backupstatus());

            // By default each folder is merged into one PDF, with Projects.pdf under Inbox, and
            // every attachment goes to a single Attachments folder under the user.
            Assert.Equal(new[]
            {
                "admin@contoso.test/Attachments/notes.txt",
                "admin@contoso.test/Attachments/plan.txt",
                "admin@contoso.test/Attachments/report.txt",
                "admin@contoso.test/Inbox.pdf",
                "admin@contoso.test/Inbox/Projects.pdf"
            }, read.files(output("PDF")));
            // The merged Inbox file must have 3 pages, against three Inbox messages.
            Assert.Equal(3, read.pages(Path.Combine(output("PDF"), user, "Inbox.pdf")));
            Assert.Equal("Q4 figures\n", File.ReadAllText(Path.Combine(output("PDF"), user, "Attachments", "report.txt")));
        }

        [Fact]
        public void pdf_per_message_embeds_its_attachments()
        {
            setup.single(user, "Admin#2026");
            global_var.pdf_chk = true;
            // EMBED_ATT with ALL_OPTION keeps one PDF per message and embeds attachments in it, so
            // no Attachments folder is made.
            global_var.email_att = "EMBED_ATT";
            global_var.email_optn = "ALL_OPTION";
            global_var.selected_folders = new List<string> { "Inbox", "Projects" };

            ui.run(() => new frm_backupstatus());

            string inbox = Path.Combine(output("PDF"), user, "Inbox");
            Assert.Equal(new[] { "plan.txt" }, read.embedded(Path.Combine(inbox, "Projects", "Project plan.pdf")));
            // Welcome has no attachment, so its PDF embeds nothing.
            Assert.Empty(read.embedded(Path.Combine(inbox, "Welcome.pdf")));
            Assert.False(Directory.Exists(Path.Combine(output("PDF"), user, "Attachments")));
        }

        [Fact]
        public void every_chosen_format_runs_to_its_end_in_one_run()
        {
            setup.single(user, "Admin#2026");
            global_var.msg_chk = true;
            global_var.eml_chk = true;
            global_var.selected_folders = new List<string> { "Inbox", "Sent Items" };

            ui.run(() => new frm_backupstatus());

            // MSG and EML are both chosen; EML still writes 4 files (3 Inbox + 1 Sent Items),
            // showing the second format runs after the first.
            Assert.Equal(4, read.files(output("EML")).Count);
        }

        [Theory]
        [InlineData("Subject", "Quarterly report")]
        [InlineData("Date(YYYY - MM - DD) + From + Subject", "2024-01-15-admin@contoso.test-Quarterly report")]
        public void pdf_per_message_embeds_each_messages_attachments_when_names_collide(string pattern, string name)
        {
            setup.single(user, "Admin#2026");
            global_var.pdf_chk = true;
            global_var.email_att = "EMBED_ATT";
            global_var.email_optn = "ALL_OPTION";
            global_var.cmb_chk = pattern;
            global_var.selected_folders = new List<string> { "Inbox" };

            ui.run(() => new frm_backupstatus());

            string inbox = Path.Combine(output("PDF"), user, "Inbox");
            Assert.Equal(new[] { "report.txt" }, read.embedded(Path.Combine(inbox, name + ".pdf")));
            // The two colliding names must each embed their own message's attachment, report.txt
            // for the first and notes.txt for the "(1)" copy, not share one.
            Assert.Equal(new[] { "notes.txt" }, read.embedded(Path.Combine(inbox, name + "(1).pdf")));
        }
    }
}

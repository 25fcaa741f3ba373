using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>alice and bob backed up through the real frm_backup_csv_status with admin's client.</summary>
    public class frm_backup_csv_status_tests
    {
        /// <summary>
        /// Each format writes under setup.out_dir/backup/&lt;format&gt;, e.g. backup/PST for .pst
        /// storages.
        /// </summary>
        static string output(string format)
        {
            return Path.Combine(setup.out_dir, "backup", format);
        }

        /// <summary>Every message of both mailboxes but Calendar, Contacts and Files, named by subject.</summary>
        static List<string> mail_files(string extension)
        {
            // Sorted ordinally because Assert.Equal compares item by item against read.files.
            // Bob's second "Budget" becomes "Budget(1)". The colon of "Re: …" does not appear in
            // these file names.
            return new[]
            {
                "alice@contoso.test/Inbox/Archive/Old note", "alice@contoso.test/Inbox/Hello Alice", "alice@contoso.test/Sent Items/Re Hello Alice",
                "bob@contoso.test/Inbox/Budget", "bob@contoso.test/Inbox/Budget(1)", "bob@contoso.test/Inbox/Receipts/Receipt", "bob@contoso.test/Sent Items/Re Budget"
            }.Select(f => f + extension).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void pst_writes_a_storage_per_mailbox_with_its_subfolders()
        {
            setup.csv();
            global_var.pst_chk = true;

            // ui.run returns the texts of the message boxes the form showed. Some tests count or
            // compare them.
            ui.run(() => new frm_backup_csv_status());

            // Inside a storage, a nested folder shows as "Inbox\\Archive" and a subject keeps its
            // colon, unlike the file names the other formats use.
            Assert.Equal(new[]
            {
                Tuple.Create("Inbox", "Hello Alice"),
                Tuple.Create("Inbox\\Archive", "Old note"),
                Tuple.Create("Sent Items", "Re: Hello Alice")
            }, read.storage(Path.Combine(output("PST"), "alice@contoso.test.pst")));
            // Bob's four messages are Budget, its namesake, Receipt and Re Budget.
            Assert.Equal(4, read.storage(Path.Combine(output("PST"), "bob@contoso.test.pst")).Count);
        }

        [Fact]
        public void msg_writes_both_mailboxes()
        {
            setup.csv();
            global_var.msg_chk = true;

            ui.run(() => new frm_backup_csv_status());

            Assert.Equal(mail_files(".msg"), read.files(output("MSG")));
        }

        [Fact]
        public void eml_writes_both_mailboxes()
        {
            setup.csv();
            global_var.eml_chk = true;

            ui.run(() => new frm_backup_csv_status());

            Assert.Equal(mail_files(".eml"), read.files(output("EML")));
        }

        [Fact]
        public void emlx_writes_both_mailboxes()
        {
            setup.csv();
            global_var.emlx_chk = true;

            ui.run(() => new frm_backup_csv_status());

            Assert.Equal(mail_files(".emlx"), read.files(output("EMLX")));
        }

        [Fact]
        public void mbox_writes_a_file_per_top_level_folder()
        {
            setup.csv();
            global_var.mbox_chk = true;

            ui.run(() => new frm_backup_csv_status());

            // Inbox/Archive and Inbox/Receipts get no file of their own because they go into their
            // top-level folder's mbox.
            Assert.Equal(new[]
            {
                "alice@contoso.test/Inbox.mbox", "alice@contoso.test/Sent Items.mbox",
                "bob@contoso.test/Inbox.mbox", "bob@contoso.test/Sent Items.mbox"
            }, read.files(output("MBOX")));
            Assert.Contains("Subject: Hello Alice", File.ReadAllLines(Path.Combine(output("MBOX"), "alice@contoso.test", "Inbox.mbox")));
        }

        [Fact]
        public void eml_and_mbox_keep_only_messages_in_the_date_range()
        {
            setup.csv();
            // Only alice, so bob's mailbox plays no part in this run.
            global_var.user_ids = new List<string> { "alice@contoso.test" };
            global_var.eml_chk = true;
            global_var.mbox_chk = true;
            global_var.chkdate = true;
            global_var.frmdt = new DateTime(2024, 1, 1);
            global_var.todt = new DateTime(2024, 12, 31);

            ui.run(() => new frm_backup_csv_status());

            // "Old note" is outside the range and has to drop from the EML output.
            Assert.Equal(new[] { "alice@contoso.test/Inbox/Hello Alice.eml", "alice@contoso.test/Sent Items/Re Hello Alice.eml" }, read.files(output("EML")));
            // The same message must also drop from the mbox, not only from the per-message
            // formats.
            Assert.Equal(new[] { "Subject: Hello Alice" },
                File.ReadAllLines(Path.Combine(output("MBOX"), "alice@contoso.test", "Inbox.mbox")).Where(l => l.StartsWith("Subject: ")));
        }

        [Fact]
        public void mbox_shows_a_folder_it_cannot_write_and_goes_on_with_the_next()
        {
            setup.csv();
            // A directory at alice's Inbox.pst path makes her Inbox fail to write. The other three
            // folders must still be written.
            Directory.CreateDirectory(Path.Combine(output("MBOX"), "alice@contoso.test", "Inbox.pst"));
            global_var.mbox_chk = true;

            List<string> boxes = ui.run(() => new frm_backup_csv_status());

            Assert.Equal(3, boxes.Count);
            Assert.Equal(new[] { "alice@contoso.test/Sent Items.mbox", "bob@contoso.test/Inbox.mbox", "bob@contoso.test/Sent Items.mbox" }, read.files(output("MBOX")));
            Assert.Equal(new[] { "Subject: Re: Hello Alice" },
                File.ReadAllLines(Path.Combine(output("MBOX"), "alice@contoso.test", "Sent Items.mbox")).Where(l => l.StartsWith("Subject: ")));
        }

        [Fact]
        public void pdf_merge_that_fails_keeps_the_message_pdfs_and_says_so()
        {
            setup.csv();
            global_var.user_ids = new List<string> { "alice@contoso.test" };
            string inbox = Path.Combine(output("PDF"), "alice@contoso.test", "Inbox");
            Directory.CreateDirectory(inbox);
            // A truncated PDF in alice's Inbox folder makes the merge of that folder fail.
            File.WriteAllText(Path.Combine(inbox, "Draft.pdf"), "%PDF-1.4\n1 0 obj\n<<");
            global_var.pdf_chk = true;

            List<string> boxes = ui.run(() => new frm_backup_csv_status());

            Assert.Equal(2, boxes.Count);
            // Because the merge failed, the per-message "Hello Alice.pdf" stays beside the broken
            // Draft. Archive.pdf is the merged subfolder.
            Assert.Equal(new[] { "Archive.pdf", "Draft.pdf", "Hello Alice.pdf" }, Directory.GetFiles(inbox, "*.pdf").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void a_mailbox_id_with_no_mailbox_is_shown_after_the_ones_before_it()
        {
            setup.csv();
            // The second id has no mailbox. The run must still back up alice first.
            global_var.user_ids = new List<string> { "alice@contoso.test", "nobody@contoso.test" };
            global_var.eml_chk = true;

            List<string> boxes = ui.run(() => new frm_backup_csv_status());

            // The completion box comes first and the no-mailbox box after it. Both texts must
            // match the form's exactly.
            Assert.Equal(new[] { "Backup process is compeleted", "The SMTP address has no mailbox associated with it: nobody@contoso.test" }, boxes);
            // Alice's three messages are written even though the next id fails.
            Assert.Equal(3, read.files(output("EML")).Count);
        }

        [Fact]
        public void pdf_merges_each_folder_and_saves_attachments()
        {
            setup.csv();
            global_var.pdf_chk = true;

            ui.run(() => new frm_backup_csv_status());

            // Attachments go into one Attachments folder per mailbox. Each folder is merged into
            // "<folder>.pdf" beside its own directory.
            Assert.Equal(new[]
            {
                "alice@contoso.test/Attachments/agenda.txt", "alice@contoso.test/Inbox.pdf", "alice@contoso.test/Inbox/Archive.pdf", "alice@contoso.test/Sent Items.pdf",
                "bob@contoso.test/Attachments/budget.txt", "bob@contoso.test/Inbox.pdf", "bob@contoso.test/Inbox/Receipts.pdf", "bob@contoso.test/Sent Items.pdf"
            }, read.files(output("PDF")));
            // Two pages for the two Budget messages. Receipt is merged into Inbox/Receipts.pdf
            // instead.
            Assert.Equal(2, read.pages(Path.Combine(output("PDF"), "bob@contoso.test", "Inbox.pdf")));
        }

        [Fact]
        public void pdf_per_message_embeds_its_attachments()
        {
            setup.csv();
            global_var.pdf_chk = true;
            // Together these two flags switch to one PDF per message with its attachments
            // embedded.
            global_var.email_att_embed = true;
            global_var.email_optn_all = true;

            ui.run(() => new frm_backup_csv_status());

            string bob = Path.Combine(output("PDF"), "bob@contoso.test");
            Assert.Equal(new[] { "budget.txt" }, read.embedded(Path.Combine(bob, "Inbox", "Budget.pdf")));
            // Only the first Budget message carries budget.txt. Its namesake must not pick it up.
            Assert.Empty(read.embedded(Path.Combine(bob, "Inbox", "Budget(1).pdf")));
            Assert.Equal(new[] { "agenda.txt" }, read.embedded(Path.Combine(output("PDF"), "alice@contoso.test", "Inbox", "Hello Alice.pdf")));
            // When attachments are embedded, no separate Attachments folder is written.
            Assert.False(Directory.Exists(Path.Combine(bob, "Attachments")));
        }

        [Fact]
        public void pst_split_splits_each_mailboxs_own_storage()
        {
            setup.csv();
            setup.generated_mailbox(3, 512 * 1024, "carol@contoso.test");
            setup.sign_in();
            global_var.user_ids = new List<string> { "carol@contoso.test" };
            global_var.pst_chk = true;
            global_var.split = true;
            // "1 MB" is 1048576 bytes, the bound every part is checked against.
            global_var.split_size = "1 MB";

            ui.run(() => new frm_backup_csv_status());

            List<string> parts = read.files(output("PST"));
            // After splitting, only the parts remain and the whole storage is gone.
            Assert.DoesNotContain("carol@contoso.test.pst", parts);
            Assert.All(parts, p => Assert.StartsWith("carol@contoso.test_", p));
            Assert.All(parts, p => Assert.True(new FileInfo(Path.Combine(output("PST"), p)).Length <= 1048576));
            // Across all parts each of carol's three messages is counted exactly once.
            Assert.Equal(3, parts.Sum(p => read.storage(Path.Combine(output("PST"), p)).Count));
        }

        [Fact]
        public void mbox_holds_each_folder_with_its_subfolders_only()
        {
            setup.csv();
            global_var.user_ids = new List<string> { "alice@contoso.test" };
            global_var.mbox_chk = true;

            ui.run(() => new frm_backup_csv_status());

            string[] lines = File.ReadAllLines(Path.Combine(output("MBOX"), "alice@contoso.test", "Inbox.mbox"));
            // Sent Items is a separate top-level folder, so Inbox.mbox holds only Inbox and
            // Inbox/Archive.
            Assert.Equal(new[] { "Subject: Hello Alice", "Subject: Old note" }, lines.Where(l => l.StartsWith("Subject: ")));
        }

        /// <summary>
        /// The spaces inside a pattern never reach the name: "Date(YYYY - MM - DD)" on 10 April
        /// 2024 gives "2024-04-10". Parts are joined with "-", and a name already taken gets "(1)".
        /// </summary>
        [Theory]
        [InlineData("Subject +Date(DD-MM-YYYY)", "Budget-10-04-2024", "Budget-10-04-2024(1)")]
        [InlineData("From + Subject + Date(YYYY - MM - DD)", "bob@contoso.test-Budget-2024-04-10", "bob@contoso.test-Budget-2024-04-10(1)")]
        [InlineData("Date(MM - DD - YYYY) + From + Subject", "04-10-2024-bob@contoso.test-Budget", "04-10-2024-bob@contoso.test-Budget(1)")]
        [InlineData("Date(YYYY - MM - DD) + Subject", "2024-04-10-Budget", "2024-04-10-Budget(1)")]
        public void eml_names_follow_the_pattern_as_msg_and_emlx_do(string pattern, string first, string second)
        {
            setup.csv();
            global_var.user_ids = new List<string> { "bob@contoso.test" };
            global_var.eml_chk = true;
            global_var.cmb_chk = pattern;

            ui.run(() => new frm_backup_csv_status());

            Assert.Equal(new[] { first + ".eml", second + ".eml" }.OrderBy(f => f, StringComparer.Ordinal),
                Directory.GetFiles(Path.Combine(output("EML"), "bob@contoso.test", "Inbox")).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        /// <summary>
        /// Admin's two "Quarterly report" messages end up with the same name. Each PDF must embed
        /// its own message's attachment, not the other's.
        /// </summary>
        [Theory]
        [InlineData("Subject", "Quarterly report")]
        [InlineData("Date(YYYY - MM - DD) + From + Subject", "2024-01-15-admin@contoso.test-Quarterly report")]
        public void pdf_per_message_embeds_each_messages_attachments_when_names_collide(string pattern, string name)
        {
            setup.csv();
            global_var.user_ids = new List<string> { "admin@contoso.test" };
            global_var.pdf_chk = true;
            global_var.email_att_embed = true;
            global_var.email_optn_all = true;
            global_var.cmb_chk = pattern;

            ui.run(() => new frm_backup_csv_status());

            string inbox = Path.Combine(output("PDF"), "admin@contoso.test", "Inbox");
            Assert.Equal(new[] { "report.txt" }, read.embedded(Path.Combine(inbox, name + ".pdf")));
            Assert.Equal(new[] { "notes.txt" }, read.embedded(Path.Combine(inbox, name + "(1).pdf")));
        }
    }
}

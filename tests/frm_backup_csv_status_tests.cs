using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>alice and bob backed up through the real frm_backup_csv_status with admin's client.</summary>
    public class frm_backup_csv_status_tests
    {
        static string output(string format)
        {
            return Path.Combine(setup.out_dir, "backup", format);
        }

        /// <summary>Every message of both mailboxes but Calendar, Contacts and Files, named by subject.</summary>
        static List<string> mail_files(string extension)
        {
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

            List<string> boxes = ui.run(() => new frm_backup_csv_status());

            Assert.Equal(2, boxes.Count);
            Assert.Equal(new[]
            {
                Tuple.Create("Inbox", "Hello Alice"),
                Tuple.Create("Inbox\\Archive", "Old note"),
                Tuple.Create("Sent Items", "Re: Hello Alice")
            }, read.storage(Path.Combine(output("PST"), "alice@contoso.test.pst")));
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

            Assert.Equal(new[]
            {
                "alice@contoso.test/Inbox.mbox", "alice@contoso.test/Sent Items.mbox",
                "bob@contoso.test/Inbox.mbox", "bob@contoso.test/Sent Items.mbox"
            }, read.files(output("MBOX")));
            Assert.Contains("Subject: Hello Alice", File.ReadAllLines(Path.Combine(output("MBOX"), "alice@contoso.test", "Inbox.mbox")));
        }

        [Fact]
        public void pdf_merges_each_folder_and_saves_attachments()
        {
            setup.csv();
            global_var.pdf_chk = true;

            ui.run(() => new frm_backup_csv_status());

            Assert.Equal(new[]
            {
                "alice@contoso.test/Attachments/agenda.txt", "alice@contoso.test/Inbox.pdf", "alice@contoso.test/Inbox/Archive.pdf", "alice@contoso.test/Sent Items.pdf",
                "bob@contoso.test/Attachments/budget.txt", "bob@contoso.test/Inbox.pdf", "bob@contoso.test/Inbox/Receipts.pdf", "bob@contoso.test/Sent Items.pdf"
            }, read.files(output("PDF")));
            Assert.Equal(2, read.pages(Path.Combine(output("PDF"), "bob@contoso.test", "Inbox.pdf")));
        }

        [Fact]
        public void pdf_per_message_embeds_its_attachments()
        {
            setup.csv();
            global_var.pdf_chk = true;
            global_var.email_att1 = true;
            global_var.email_optn1 = true;

            ui.run(() => new frm_backup_csv_status());

            string bob = Path.Combine(output("PDF"), "bob@contoso.test");
            Assert.Equal(new[] { "budget.txt" }, read.embedded(Path.Combine(bob, "Inbox", "Budget.pdf")));
            Assert.Empty(read.embedded(Path.Combine(bob, "Inbox", "Budget(1).pdf")));
            Assert.Equal(new[] { "agenda.txt" }, read.embedded(Path.Combine(output("PDF"), "alice@contoso.test", "Inbox", "Hello Alice.pdf")));
            Assert.False(Directory.Exists(Path.Combine(bob, "Attachments")));
        }

        [Fact]
        public void pause_holds_the_copy_until_start()
        {
            setup.csv();
            setup.generated_mailbox(200, 16);
            global_var.client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, "");
            global_var.lstbx1 = new List<string> { "admin@contoso.test" };
            global_var.msg_chk = true;
            int paused = 0, held = 0;

            ui.run(() => new frm_backup_csv_status(), status =>
            {
                setup.wait_for(() => read.files(output("MSG")).Count > 0);
                ui.click(status, "btn_pause");
                Thread.Sleep(200);
                paused = read.files(output("MSG")).Count;
                Thread.Sleep(1000);
                held = read.files(output("MSG")).Count;
                ui.click(status, "btn_pause");
            });

            Assert.Equal(paused, held);
            Assert.True(held < 200);
            Assert.Equal(200, read.files(output("MSG")).Count);
        }

        [Fact]
        public void stop_answered_ok_ends_the_run_early()
        {
            setup.csv();
            setup.generated_mailbox(200, 16);
            global_var.client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, "");
            global_var.lstbx1 = new List<string> { "admin@contoso.test" };
            global_var.msg_chk = true;

            List<string> boxes = ui.run(() => new frm_backup_csv_status(), status =>
            {
                setup.wait_for(() => read.files(output("MSG")).Count > 0);
                ui.click(status, "btn_pause");
                ui.click(status, "btn_stop", true);
                ui.answer(ui.box("Do you want to stop?"), System.Windows.Forms.DialogResult.OK);
                ui.click(status, "btn_pause");
            });

            Assert.Equal(new[] { "Backup process is compeleted" }, boxes);
            Assert.InRange(read.files(output("MSG")).Count, 1, 199);
        }
    }
}

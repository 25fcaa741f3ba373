/*
 * Collects every backup setting and hands it to a status form through the shared static settings
 * in global_var. Signing in builds an Exchange Web Services client for Office 365 and fills the
 * tree with the mailbox's folder hierarchy; the backup click later walks that tree to find the
 * ticked folders. Loading a CSV fills the list of mailbox ids, and a non-empty list sends the run
 * to the CSV status form instead of the single mailbox one. Sign-in has to come first, since the
 * folder walk reads the stored client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;

namespace Office365_Backup_and_Restore
{
    /// <summary>
    /// The options window: sign in, pick folders, formats and options, and start a backup in one
    /// of the status forms, which bring this window back when the run ends.
    /// </summary>
    public partial class frm_option : Form
    {
        public frm_option()
        {
            InitializeComponent();
            // Preselecting the first items makes the naming pattern start as "Subject" and the
            // split size as "500 MB", so backup copies those texts unless they are changed.
            cmb_chk.SelectedIndex = 0;
            cmb_split_size.SelectedIndex = 0;
            txt_output.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        private void btn_signin_Click(object sender, EventArgs e)
        {
            IEWSClient client;
            try
            {
                // If this call fails, the message is shown and the stored user, password and
                // client stay as they were, because nothing shared is written before it succeeds.
                client = EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", txt_user.Text, txt_pass.Text, "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            global_var.user_name = txt_user.Text;
            global_var.user_pass = txt_pass.Text;
            // The client must be stored before add_folders runs, because the folder walk reads it
            // from global_var.
            global_var.client = client;
            tree_folders.Nodes.Clear();
            // The root node carries the user name, so every tree path later copied to pst_path
            // starts with it.
            TreeNode root = tree_folders.Nodes.Add(global_var.user_name);
            add_folders(root, client.GetMailboxInfo().RootUri);
            root.Expand();
        }

        void add_folders(TreeNode parent, string uri)
        {
            foreach (ExchangeFolderInfo folderInfo in global_var.client.ListSubFolders(uri))
            {
                TreeNode node = parent.Nodes.Add(folderInfo.DisplayName, folderInfo.DisplayName);
                // Recursing only into folders that report children skips a ListSubFolders call for
                // each leaf folder.
                if (folderInfo.ChildFolderCount > 0)
                    add_folders(node, folderInfo.Uri);
            }
        }

        /// <summary>
        /// Yields nodes depth first, each parent before its children, so the selected lists keep
        /// tree order.
        /// </summary>
        static IEnumerable<TreeNode> all_nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in all_nodes(node.Nodes))
                    yield return child;
            }
        }

        private void btn_csv_Click(object sender, EventArgs e)
        {
            if (ofd_csv.ShowDialog(this) != DialogResult.OK)
                return;
            global_var.user_ids = File.ReadAllLines(ofd_csv.FileName).Where(line => line.Trim() != "").Select(line => line.Split(',')[0].Trim()).ToList();
            lst_users.Items.Clear();
            lst_users.Items.AddRange(global_var.user_ids.ToArray());
        }

        private void btn_browse_Click(object sender, EventArgs e)
        {
            fbd_output.SelectedPath = txt_output.Text;
            if (fbd_output.ShowDialog(this) == DialogResult.OK)
                txt_output.Text = fbd_output.SelectedPath;
        }

        private void btn_backup_Click(object sender, EventArgs e)
        {
            // Only nodes whose own box is ticked are collected. Names and full paths both come
            // from this one list, so the two lists line up index by index.
            List<TreeNode> checked_nodes = all_nodes(tree_folders.Nodes).Where(node => node.Checked).ToList();
            global_var.selected_folders = checked_nodes.Select(node => node.Text).ToList();
            global_var.pst_path = checked_nodes.Select(node => node.FullPath).ToList();
            global_var.progress_pst = checked_nodes.Count;
            global_var.pst_chk = chk_pst.Checked;
            global_var.msg_chk = chk_msg.Checked;
            global_var.eml_chk = chk_eml.Checked;
            global_var.emlx_chk = chk_emlx.Checked;
            global_var.chk_ml = chk_emlx.Checked;
            global_var.mbox_chk = chk_mbox.Checked;
            global_var.pdf_chk = chk_pdf.Checked;
            global_var.cmb_chk = cmb_chk.Text;
            global_var.chkdate = chk_date.Checked;
            // .Date drops the time of day, keeping only the calendar day of each picker.
            global_var.frmdt = dtp_from.Value.Date;
            global_var.todt = dtp_to.Value.Date;
            global_var.split = chk_split.Checked;
            global_var.split_size = cmb_split_size.Text;
            global_var.email_att_embed = rdo_att_embed.Checked;
            global_var.email_att = rdo_att_embed.Checked ? "EMBED_ATT" : "SAVE_ATT_FOLDER";
            global_var.email_optn_all = rdo_pdf_each.Checked;
            global_var.email_optn = rdo_pdf_each.Checked ? "ALL_OPTION" : "NO_OPTION";
            // Appends a separator only when one is missing: "C:\Backups" becomes "C:\Backups\",
            // while "C:\Backups\" is kept as it is.
            global_var.output = txt_output.Text.EndsWith("\\") || txt_output.Text.EndsWith("/") ? txt_output.Text : txt_output.Text + Path.DirectorySeparatorChar;
            global_var.output_name = txt_backup_name.Text;
            global_var.frm_option = this;
            // The window is hidden rather than closed because it is the form passed to
            // Application.Run, and closing it would end the program.
            this.Hide();
            // A loaded CSV list picks the CSV status form; an empty list backs up the signed-in
            // mailbox.
            if (global_var.user_ids.Count > 0)
                new frm_backup_csv_status().Show();
            else
                new frm_backupstatus().Show();
        }
    }
}

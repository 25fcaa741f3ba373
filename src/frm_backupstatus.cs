/*
 * Runs one mailbox backup for the account held in global_var on a BackgroundWorker and shows its
 * progress in this window. DoWork checks each format flag in turn (PST, MSG, EMLX, EML, MBOX, then
 * PDF). Each enabled format opens its own EWS client against the Office 365 endpoint, lists the
 * mailbox's top-level folders and matches them by display name against the user's selection. The
 * per-format recursive writers then walk child folders, write files under output + output_name,
 * and set the labels and both progress bars directly from the worker thread. The pause and stop
 * fields, set by the UI buttons, are polled by the folder and message loops, while prgs and
 * fldr_count carry overall progress across recursive calls; when DoWork returns,
 * RunWorkerCompleted hides this form and shows the options form again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Mapi;
using Aspose.Email;
using System.IO;
using Aspose.Email.Tools.Search;
using Aspose.Email.Storage.Mbox;
using iTextSharp.text.pdf;
using iTextSharp.text;
using NReco.PdfGenerator;

namespace Office365_Backup_and_Restore
{
    public partial class frm_backupstatus : Form
    {
        /// <summary>
        /// Set and cleared by btn_pause_Click on the UI thread. The per-message loops of the PST,
        /// MSG, EMLX, EML and PDF paths, and ListSubFolders, spin on it with Application.DoEvents
        /// until it is false again. The current folder then resumes from the message where it
        /// stopped rather than starting over.
        /// </summary>
        bool pause = false;
        /// <summary>
        /// Set to true only by btn_stop_Click and never set back to false in this class. After a
        /// stop, any later format block in DoWork still creates its directories, connects and shows
        /// its completion box, while its stop checks skip the per-folder export. The loops test
        /// this field, not the worker's CancellationPending.
        /// </summary>
        bool stop = false;
        /// <summary>
        /// Counts the selected folders reached in the MSG, EMLX, EML, MBOX and PDF paths, and
        /// drives the overall bar there. Each of them resets it where it sets up the overall bar.
        /// </summary>
        int prgs = 0;
        /// <summary>
        /// Scratch collection for the MBOX path. It is replaced with a new instance before each
        /// selected top-level folder and filled by ListSubFolders. It is then either read folder by
        /// folder for the date-filtered export or handed whole to client.Backup.
        /// </summary>
        ExchangeFolderInfoCollection fc = null;
        /// <summary>
        /// Written by ListSubFolders as the current folder's child count plus one.
        /// </summary>
        int prg = 0;
        /// <summary>
        /// Overall-bar position for the PST path, advanced once per matched pst_path entry, both in
        /// DoWork and in pst_convert. It starts at zero with the form and is not reset between
        /// format blocks. ProgressBar.Value accepts only values from Minimum to Maximum, so the
        /// matches have to stay within pst_path.Count; for example, entries user\Inbox and
        /// user\Inbox\Projects give a maximum of 2 and two increments.
        /// </summary>
        int fldr_count = 0;
        /// <summary>
        /// Passed as the domain argument to GetEWSClient in the MSG, EMLX, EML and PDF paths. The
        /// PST and MBOX paths build a NetworkCredential instead.
        /// </summary>
        static string domain = "";
        /// <summary>
        /// Staging folder for attachments in the PDF path. With EMBED_ATT, each attachment is saved
        /// here, and attachment() embeds files from here into the message PDF. Both attachment()
        /// and mrg_attch keep their working copy of the target PDF here. Being public static, it is
        /// shared by every instance and by the static mrg_attch.
        /// </summary>
        public static string tmp = System.IO.Path.GetTempPath() + "\\PDF_Attachments\\";
        /// <summary>
        /// Builds the controls from the designer; the export itself starts later, from the Load
        /// handler.
        /// </summary>
        public frm_backupstatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Routes the toolbar Exit button and the File &gt; Exit menu item through the closing
        /// handler with CloseReason.UserClosing, so they ask the same confirmation as the window's
        /// close box. The sender is null because the handler never reads it.
        /// </summary>
        private void btn_EXIT_Click(object sender, EventArgs e)
        {
            frm_backupstatus_FormClosing(null, new FormClosingEventArgs(CloseReason.UserClosing, false));
        }

        /// <summary>
        /// Starts the export as soon as the form first loads. Everything the worker reads comes
        /// from static fields of global_var, so those have to be set before this form is shown.
        /// </summary>
        private void frm_backupstatus_Load(object sender, EventArgs e)
        {
            // Turns off the WinForms cross-thread check for the whole application. DoWork and
            // every writer it calls set label text and progress-bar values directly from the
            // worker thread rather than through Invoke or ReportProgress.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Fills the user field before the worker starts, so it is visible while the first EWS
            // call is still pending.
            lbl_usrid.Text = global_var.user_name;
            try
            {
                // RunWorkerAsync throws InvalidOperationException if the worker is already busy.
                // The empty catch discards that and any other start failure, and the form then
                // shows no progress.
                backgroundWorker1.RunWorkerAsync();
            }
            catch { }
        }

        /// <summary>
        /// Runs each enabled format one after another on the worker thread, in the fixed order PST,
        /// MSG, EMLX, EML, MBOX, PDF. Several flags may be true at once; each enabled block
        /// reconnects, creates its own output directory and ends with its own completion box. An
        /// exception that escapes any block ends the remaining blocks and reaches
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The PST export writes every selected folder into one Unicode PST named after the
            // user, under output + output_name\PST\. pst_path entries are backslash-separated
            // paths whose top-level entries have two parts, such as user\Inbox. Only their last
            // segment is compared with Exchange display names.
            if (global_var.pst_chk == true)
            {
                lbl_selectoptn.Text = "PST";
                lbl_usrid.Text = global_var.user_name;
                // OFFICE 365
                System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(global_var.user_name, global_var.user_pass, "");
                // Connects to the Office 365 EWS endpoint with the stored user name and password.
                // RootUri is the mailbox root, so ListSubFolders returns only its direct children.
                // Nested folders are reached later through ChildFolderCount and pst_convert.
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", credentials);
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);               
                // The count shown is one less than the list size.
                lbl_foldercnt.Text = (global_var.pst_path.Count - 1).ToString();
                // The overall bar is scaled to the number of pst_path entries. It is moved by the
                // fldr_count field rather than a local counter, because pst_convert advances the
                // same field for nested entries.
                prgrsbr_overall.Minimum = 0;
                prgrsbr_overall.Maximum = global_var.pst_path.Count;
                Aspose.Email.Storage.Pst.FolderInfo pst_folder = null;
                // CreateDirectory also creates any missing parent directories and does nothing
                // when the directory already exists, so a rerun into the same output name does not
                // fail here.
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\PST\\");
                string folder_nm = global_var.output + global_var.output_name + "\\PST\\";
                // In this path save_path is read only by the source and destination labels; the
                // PST file itself is created directly in folder_nm.
                global_var.save_path = folder_nm;
                // Every selected folder of this run goes into this one storage object. It stays
                // open for the whole folder loop and is disposed only after it.
                PersonalStorage personalStorage = PersonalStorage.Create(folder_nm + global_var.user_name + ".pst", FileFormatVersion.Unicode);
                foreach (string str in global_var.pst_path)
                {
                    // Example: "user\Inbox" splits into two parts and selects the top-level PST
                    // folder Inbox. "user\Inbox\Projects" has three parts and is skipped here.
                    // pst_convert meets it again when it rebuilds the same path while walking the
                    // children of Inbox.
                    string[] spl_path = str.Split('\\');
                    // Only a two-part entry selects a top-level PST folder. Longer entries are
                    // skipped here; their nested folders are reached through pst_convert.
                    if (spl_path.Length == 2)
                    {
                        // Reuses the PST folder when an earlier entry already created it, so two
                        // entries naming the same top-level folder share one PST folder. The
                        // folder-name label is updated only when a new folder is added.
                        pst_folder = personalStorage.RootFolder.GetSubFolder(spl_path[1]);
                        if (pst_folder == null)
                        {

                            lbl_foldernm.Text = spl_path[1];
                            pst_folder = personalStorage.RootFolder.AddSubFolder(spl_path[1]);
                        }
                        
                        // RetrieveFullPath gives the folder's path inside the PST. Both labels are
                        // built from it; the destination label adds the PST output folder and the
                        // user name in front.
                        lbl_srcpath.Text = global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                        lbl_destnspath.Text = global_var.save_path + global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                        Application.DoEvents();
                        // Each top-level Exchange folder is compared with the last segment of the
                        // current entry, which for a two-part entry is the folder name, such as
                        // Inbox. Contact, Calendar and Files folders only advance the overall bar
                        // and copy no messages into the PST.
                        foreach (ExchangeFolderInfo folderInfo in folderInfos)
                        {
                            if (stop == true)
                                break;
                            // This is a substring test, not an equality test. Any display name
                            // that contains "Contact" takes this branch, and it is counted only
                            // when it equals the entry's last segment exactly.
                            if (folderInfo.DisplayName.Contains("Contact"))
                            {
                                if (spl_path[spl_path.Length - 1] == folderInfo.DisplayName)
                                {
                                    fldr_count++;
                                    prgrsbr_overall.Value = fldr_count;
                                }
                            }
                            else if (folderInfo.DisplayName.Contains("Calendar"))
                            {
                                if (spl_path[spl_path.Length - 1] == folderInfo.DisplayName)
                                {
                                    fldr_count++;
                                    prgrsbr_overall.Value = fldr_count;
                                }
                            }
                            else if (folderInfo.DisplayName == "Files")
                            {
                                if (spl_path[spl_path.Length - 1] == folderInfo.DisplayName) { fldr_count++; prgrsbr_overall.Value = fldr_count; }
                            }
                            else
                            {
                                if (spl_path[spl_path.Length - 1] == folderInfo.DisplayName)
                                {
                                    ExchangeMessageInfoCollection messageInfos = null;
                                    // With chkdate set, both date bounds go into the same query
                                    // builder. GetQuery turns them into the single query passed to
                                    // ListMessages, so only messages whose internal date lies
                                    // between frmdt and todt are listed. Without chkdate, every
                                    // message in the folder is listed.
                                    if (global_var.chkdate == true)
                                    {
                                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                                        mailQuery.InternalDate.Before(global_var.todt);
                                        mailQuery.InternalDate.Since(global_var.frmdt);
                                        Aspose.Email.Tools.Search.MailQuery query = mailQuery.GetQuery();
                                        messageInfos = client.ListMessages(folderInfo.Uri, query, false);
                                    }
                                    else
                                        messageInfos = client.ListMessages(folderInfo.Uri);
                                    // The backup bar is rescaled for each folder to that folder's
                                    // message count, so count never exceeds Maximum while it walks
                                    // messageInfos.
                                    prgrsbr_backup.Minimum = 0;
                                    prgrsbr_backup.Maximum = messageInfos.Count;
                                    int count = 0;
                                    //loop through messages
                                    foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                                    {
                                        // Stop is tested before pause in this loop. A stop pressed
                                        // while paused therefore takes effect only after Start is
                                        // pressed and one more message has been fetched and added.
                                        if (stop == true)
                                            break;
                                        while (pause == true)
                                            Application.DoEvents();
                                        // Each message is fetched in full by its UniqueUri. A
                                        // fetch failure is not caught here and ends DoWork. A
                                        // failure to convert or add the message to the PST is
                                        // discarded, and the message is still counted.
                                        Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                        try
                                        {
                                            pst_folder.AddMessage(MapiMessage.FromMailMessage(mailMessage));
                                        }
                                        catch { }
                                        count = count + 1;
                                        lbl_itmcnt.Text = count.ToString();
                                        prgrsbr_backup.Value = count;
                                    }
                                    // Child folders are entered only through pst_convert, which
                                    // copies just the children whose full path appears in
                                    // pst_path. That path starts with user_name, so nested entries
                                    // match only when their first segment is exactly user_name.
                                    if (folderInfo.ChildFolderCount > 0)
                                    {
                                        string current_path = global_var.user_name + "\\" + folderInfo.DisplayName;
                                        pst_convert(pst_folder, folderInfo, personalStorage, client, current_path);
                                    }
                                    fldr_count++;
                                    prgrsbr_overall.Value = fldr_count;
                                }
                            }
                        }

                    }
                    Application.DoEvents();
                }
                // Fills the bar whether or not every entry found a matching Exchange folder.
                prgrsbr_overall.Value = prgrsbr_overall.Maximum;
                // The storage is disposed before the split so the file is complete and closed.
                // FileInfo.Length and PersonalStorage.FromFile below then see the finished file.
                personalStorage.Dispose();
                if (global_var.split == true)
                {
                    long part_size = 0;
                    long pst_size = new FileInfo(folder_nm + global_var.user_name + ".pst").Length;
                    // split_size is a label such as "500 MB" or "2 GB". Replace leaves a trailing
                    // space, which Convert.ToInt32 accepts. The L suffixes make the product a
                    // long: 500 MB gives 500 × 1,048,576 = 524,288,000 bytes, and 2 GB gives 2 ×
                    // 1,073,741,824 = 2,147,483,648, which would not fit in an int.
                    if (global_var.split_size.Contains("MB"))
                        part_size = Convert.ToInt32(global_var.split_size.Replace(" MB", " ")) * 1048576L;
                    else if (global_var.split_size.Contains("GB"))
                        part_size = Convert.ToInt32(global_var.split_size.Replace(" GB", " ")) * 1073741824L;
                    // The PST is split only when it is at least one part in size. For example, a
                    // 300 MB file with a 500 MB part size is kept whole. SplitInto writes the
                    // parts into the same PST directory, and the original is deleted only after
                    // the using block has closed it.
                    if (!(pst_size < part_size))
                    {
                        string path = folder_nm + global_var.user_name + ".pst";
                        using (PersonalStorage ps = PersonalStorage.FromFile(path))
                        {
                            ps.SplitInto(part_size, folder_nm);
                        }
                        System.IO.File.Delete(folder_nm + global_var.user_name + ".pst");
                    }
                }
                // MessageBox.Show blocks the calling thread, here the worker, so the next enabled
                // format starts only after this box is dismissed.
                MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // The MSG export writes one .msg file per message into a directory tree under output +
            // output_name\MSG\<user> that mirrors the mailbox folders. ListMessagesInFolder reads
            // save_path for every path it builds, so it has to be assigned before the folder loop.
            if (global_var.msg_chk == true)
            {
                lbl_selectoptn.Text = "MSG";                
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name );
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MSG");
                global_var.save_path = global_var.output + global_var.output_name + "\\MSG\\";
                string user_id = global_var.user_name;
                System.IO.Directory.CreateDirectory(global_var.save_path + user_id);
                // This overload takes the user name, password and domain directly rather than a
                // NetworkCredential object.
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, domain);
                prgrsbr_overall.Minimum = 0;
                prgs = 0;
                // The overall bar's maximum is the number of selected entries. prgs, reset just
                // above, is advanced by ListMessagesInFolder once per folder whose name matches an
                // entry, nested folders included.
                prgrsbr_overall.Maximum = global_var.selected_folders.Count();
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);                
                lbl_foldercnt.Text = global_var.selected_folders.Count.ToString();
                // Each top-level folder is processed once for every selected_folders entry equal to
                // its display name. The stop check breaks only the inner loop; the outer loop keeps
                // scanning but breaks again at every later match, so nothing more is written.
                foreach (ExchangeFolderInfo folderInfo in folderInfos)
                {
                    foreach (string st in global_var.selected_folders)
                    {
                        if (st == folderInfo.DisplayName)
                        {
                            if (stop == true)
                                break;
                            // Files, Contacts and Calendar produce no .msg files even when
                            // selected; the empty branches simply pass over them.
                            if (folderInfo.DisplayName == "Files")
                            {
                            }
                            else
                            {
                                if (folderInfo.DisplayName == "Contacts") { }
                                else if (folderInfo.DisplayName == "Calendar") { }
                                else
                                {
                                    lbl_srcpath.Text = global_var.user_name + "\\" + folderInfo.DisplayName;
                                    lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                                    lbl_foldernm.Text = folderInfo.DisplayName;
                                    // count_val is cleared before each top-level folder.
                                    // ListMessagesInFolder clears it again for each matching
                                    // folder and then leaves it at the index of the last message
                                    // written.
                                    global_var.count_val = 0;
                                    ListMessagesInFolder(client, folderInfo, user_id);
                                }
                            }
                        }
                    }

                }
                prgrsbr_overall.Value = prgrsbr_overall.Maximum;
                MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);              
            }
            // The EMLX export uses the same directory layout as the MSG block, under \EMLX\, with
            // files written by emlxListMessagesInFolder.
            if (global_var.emlx_chk == true)
            {
                lbl_selectoptn.Text = "EMLX";               
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name );
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\EMLX");
                global_var.save_path = global_var.output + global_var.output_name + "\\EMLX\\";
                string user_id = global_var.user_name;
                System.IO.Directory.CreateDirectory(global_var.save_path + user_id);
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, domain);
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);               
                lbl_foldercnt.Text = global_var.selected_folders.Count.ToString();
                prgrsbr_overall.Minimum = 0;
                prgs = 0;
                prgrsbr_overall.Maximum = global_var.selected_folders.Count();
                foreach (ExchangeFolderInfo folderInfo in folderInfos)
                {
                    foreach (string st in global_var.selected_folders)
                    {
                        if (st == folderInfo.DisplayName)
                        {
                            if (stop == true)
                                break;
                            if (folderInfo.DisplayName == "Files")
                            {
                            }
                            else
                            {
                                if (folderInfo.DisplayName == "Contacts") { }
                                else if (folderInfo.DisplayName == "Calendar") { }
                                else
                                {
                                    lbl_srcpath.Text = global_var.user_name + "/" + folderInfo.DisplayName;
                                    lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                                    lbl_foldernm.Text = folderInfo.DisplayName;
                                    global_var.count_val = 0;                                   
                                    if (global_var.emlx_chk == true && (global_var.chk_ml == true))
                                    {
                                        emlxListMessagesInFolder(client, folderInfo, user_id);
                                    }
                                }
                            }
                        }
                    }
                }
                prgrsbr_overall.Value = prgrsbr_overall.Maximum;
                MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);               
            }

            // The EML export uses the same layout again, under \EML\, with .eml files written by
            // emlListMessagesInFolder.
            if (global_var.eml_chk == true)
            {
                lbl_selectoptn.Text = "EML";                
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\EML");
                global_var.save_path = global_var.output + global_var.output_name + "\\EML\\";
                string user_id = global_var.user_name;
                System.IO.Directory.CreateDirectory(global_var.save_path + user_id);
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, domain);
                prgrsbr_overall.Minimum = 0;
                prgs = 0;
                prgrsbr_overall.Maximum = global_var.selected_folders.Count();
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);
                lbl_foldercnt.Text = global_var.selected_folders.Count.ToString();
                foreach (ExchangeFolderInfo folderInfo in folderInfos)
                {
                    foreach (string st in global_var.selected_folders)
                    {
                        if (st == folderInfo.DisplayName)
                        {
                            if (stop == true)
                                break;
                            if (folderInfo.DisplayName == "Files")
                            {
                            }
                            else
                            {
                                if (folderInfo.DisplayName == "Contacts") { }
                                else if (folderInfo.DisplayName == "Calendar") { }
                                else
                                {                                   
                                    lbl_srcpath.Text = global_var.user_name + "/" + folderInfo.DisplayName;
                                    lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                                    // This branch leaves lbl_foldernm and count_val to
                                    // emlListMessagesInFolder, which sets them when the folder's
                                    // name is in selected_folders.
                                    emlListMessagesInFolder(client, folderInfo, user_id);
                                }
                            }
                        }
                    }
                }                
                prgrsbr_overall.Value = prgrsbr_overall.Maximum;
                MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);               
            }
            // The MBOX export writes one .mbox file per selected top-level folder into output +
            // output_name\MBOX\<user>\. Each file is built through a temporary PST of the same
            // name, which is deleted after conversion.
            if (global_var.mbox_chk == true)
            {
                lbl_selectoptn.Text = "MBOX";
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MBOX");                
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MBOX\\" + global_var.user_name);
                string folder_nm = global_var.output + global_var.output_name + "\\MBOX\\" + global_var.user_name + "\\";
                // OFFICE 365
                System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(global_var.user_name, global_var.user_pass, "");
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", credentials);
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);
                lbl_foldercnt.Text = global_var.selected_folders.Count.ToString();
                prgrsbr_overall.Minimum = 0;
                prgs = 0;
                // The MBOX overall bar is scaled to progress_pst and advanced with prgs, one step
                // per matching selected_folders entry.
                prgrsbr_overall.Maximum = global_var.progress_pst;
                   
                    // The date-filtered branch builds the temporary PST itself, so only messages
                    // in range are copied. The other branch lets client.Backup copy the collected
                    // folders without a filter.
                    if (global_var.chkdate == true)
                    {
                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                        mailQuery.InternalDate.Before(global_var.todt);
                        mailQuery.InternalDate.Since(global_var.frmdt);
                        MailQuery query = mailQuery.GetQuery();
                        // i counts the matched selected_folders entries in this run, so the item
                        // label shows folders finished, not messages; it reads 3 after the third
                        // matched entry.
                        int i = 0;
                        foreach (ExchangeFolderInfo folderInfo in folderInfos)
                        {
                            foreach (string st in global_var.selected_folders)
                            {
                                if (st == folderInfo.DisplayName)
                                {
                                    // prgs moves before the stop check, so a matched entry is
                                    // counted even when the loop breaks right after it.
                                    prgs++;
                                    if (stop == true)
                                        break;
                                    if (folderInfo.DisplayName == "Files")
                                    {
                                    }
                                    else if (folderInfo.DisplayName != "Contacts" && folderInfo.DisplayName != "Calendar")
                                    {
                                        lbl_srcpath.Text = global_var.user_name + "/" + folderInfo.DisplayName;
                                        lbl_destnspath.Text = global_var.output + global_var.output_name + "\\MBOX\\" + folderInfo.DisplayName;
                                        lbl_foldernm.Text = folderInfo.DisplayName;                                        
                                        // Each selected folder goes through a temporary PST. fc
                                        // gathers the folder and every selected descendant, and
                                        // their messages within the date range are written to
                                        // <name>.pst. The PST is then converted to <name>.mbox in
                                        // the same folder and deleted.
                                        fc = new ExchangeFolderInfoCollection();
                                        global_var.count_val = 0;
                                        // Fills fc with this folder and any selected descendants,
                                        // and uses the backup bar to show the children visited on
                                        // the way.
                                        ListSubFolders(client, folderInfo);
                                        // A failure anywhere while building the PST shows its
                                        // message, and continue moves to the next selected entry.
                                        // Conversion, the item label and the bar update are
                                        // skipped for this entry, and any PST file already created
                                        // stays on disk.
                                        try
                                        {
                                            using (PersonalStorage filtered = PersonalStorage.Create(folder_nm + folderInfo.DisplayName + ".pst", FileFormatVersion.Unicode))
                                            {
                                                // Every message from every folder in fc goes into
                                                // this single PST folder named after the top folder.
                                                // In this branch nested folders are therefore
                                                // flattened into one folder before conversion.
                                                Aspose.Email.Storage.Pst.FolderInfo filtered_folder = filtered.RootFolder.AddSubFolder(folderInfo.DisplayName);
                                                foreach (ExchangeFolderInfo selected in fc)
                                                    foreach (ExchangeMessageInfo info in client.ListMessages(selected.Uri, query, false))
                                                        filtered_folder.AddMessage(MapiMessage.FromMailMessage(client.FetchMessage(info.UniqueUri)));
                                            }
                                        }
                                        catch (Exception ex) { MessageBox.Show(ex.Message); continue; }
                                        // The mboxrd writer targets <name>.mbox beside the
                                        // temporary PST. The writer and the PST reader are both
                                        // disposed before the PST is deleted, which releases the
                                        // handle File.Delete needs.
                                        MboxStorageWriter writer = new MboxrdStorageWriter(folder_nm + folderInfo.DisplayName + ".mbox", false);
                                        // Convert PST file to MBOX        
                                        Aspose.Email.Storage.Pst.PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(folder_nm + folderInfo.DisplayName + ".pst", false);
                                        // Reads every folder of the temporary PST and writes its
                                        // messages through the mboxrd writer into the one .mbox
                                        // file.
                                        Aspose.Email.Storage.MailboxConverter.ConvertPersonalStorageToMbox(pst, writer, null);

                                        pst.Dispose();
                                        writer.Dispose();
                                        System.IO.File.Delete(folder_nm + folderInfo.DisplayName + ".pst"); 
                                    }
                                    // count_val takes the zero-based index of this entry before i
                                    // is advanced; after the first entry it is 0 and the label
                                    // reads 1.
                                    global_var.count_val = i;
                                    i++;
                                    lbl_itmcnt.Text = i.ToString();
                                    prgrsbr_overall.Value = prgs;
                                }
                            }
                        }
                    }

                  
                   else
                    {
                        // The same per-folder sequence follows, but the PST comes from
                        // client.Backup over fc with BackupOptions.None instead of
                        // message-by-message copying, so no date filter applies.
                        int i = 0;
                        foreach (ExchangeFolderInfo folderInfo in folderInfos)
                        {
                            foreach (string st in global_var.selected_folders)
                            {
                                if (st == folderInfo.DisplayName)
                                {
                                    prgs++;
                                    if (stop == true)
                                        break;
                                    if (folderInfo.DisplayName == "Files")
                                    {
                                    }
                                    else if (folderInfo.DisplayName != "Contacts" && folderInfo.DisplayName != "Calendar")
                                    {
                                        lbl_srcpath.Text = global_var.user_name + "/" + folderInfo.DisplayName;
                                        lbl_destnspath.Text = global_var.output + global_var.output_name + "\\MBOX\\" + folderInfo.DisplayName;
                                        lbl_foldernm.Text = folderInfo.DisplayName;
                                        fc = new ExchangeFolderInfoCollection();
                                        global_var.count_val = 0;
                                        ListSubFolders(client, folderInfo);
                                        // If Backup fails, its message is shown and continue skips
                                        // to the next entry, leaving the item label and the bar
                                        // unchanged for this one.
                                        try { client.Backup(fc, folder_nm + folderInfo.DisplayName + ".pst", BackupOptions.None); }
                                        catch (Exception ex) { MessageBox.Show(ex.Message); continue; }
                                        MboxStorageWriter writer = new MboxrdStorageWriter(folder_nm + folderInfo.DisplayName + ".mbox", false);
                                        // Convert PST file to MBOX        
                                        Aspose.Email.Storage.Pst.PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(folder_nm + folderInfo.DisplayName + ".pst", false);
                                        Aspose.Email.Storage.MailboxConverter.ConvertPersonalStorageToMbox(pst, writer, null);

                                        pst.Dispose();
                                        writer.Dispose();
                                        System.IO.File.Delete(folder_nm + folderInfo.DisplayName + ".pst");
                                    }
                                    global_var.count_val = i;
                                    i++;
                                    lbl_itmcnt.Text = i.ToString();
                                    prgrsbr_overall.Value = prgs;
                                }
                            }
                        }
                    }
                    // Set once after either branch. The bar was scaled to progress_pst, so this
                    // fills it even when fewer entries matched.
                    prgrsbr_overall.Value = prgrsbr_overall.Maximum;
                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                  
                
            }

            // The PDF export renders each message to HTML in a temp folder and converts that to a
            // PDF in the output tree. Attachments are handled according to email_att and
            // email_optn. With NO_OPTION, the per-message PDFs of each folder are merged
            // afterwards into one file named after the folder.
            if (global_var.pdf_chk == true)
            {
                lbl_selectoptn.Text = "PDF";                
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\PDF");                
                global_var.save_path = global_var.output + global_var.output_name + "\\PDF\\";
                string user_id = global_var.user_name;
                System.IO.Directory.CreateDirectory(global_var.save_path + user_id);
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", global_var.user_name, global_var.user_pass, domain);
                string uri = client.GetMailboxInfo().RootUri;
                ExchangeFolderInfoCollection folderInfos = client.ListSubFolders(uri);                
                lbl_foldercnt.Text = global_var.selected_folders.Count.ToString();
                prgrsbr_overall.Minimum = 0;
                prgs = 0;
                prgrsbr_overall.Maximum = global_var.selected_folders.Count();
                foreach (ExchangeFolderInfo folderInfo in folderInfos)
                {
                    foreach (string st in global_var.selected_folders)
                    {
                        if (st == folderInfo.DisplayName)
                        {
                            if (stop == true)
                                break;
                            if (folderInfo.DisplayName == "Files")
                            {
                            }
                            else
                            {
                                // continue moves to the next selected entry, so Calendar and
                                // Contacts are skipped before any label changes.
                                if (folderInfo.DisplayName == "Calendar") { continue; }
                                if (folderInfo.DisplayName == "Contacts") { continue; }
                                lbl_srcpath.Text = global_var.user_name + "/" + folderInfo.DisplayName;
                                lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                                lbl_foldernm.Text = folderInfo.DisplayName;
                                global_var.count_val = 0;
                                // This is the PDF writer; it also recurses through the child
                                // folders and handles attachments for each one.
                                emlListMessagesInFolder_html(client, folderInfo, user_id);
                            }
                        }
                    }
                }
                // With EMBED_ATT, the user's Attachments folder under the PDF output is emptied
                // file by file and then removed. Directory.Delete without the recursive flag
                // requires the directory to be empty.
                if (global_var.email_att == "EMBED_ATT")
                {
                    if (Directory.Exists(global_var.save_path + global_var.user_name + "\\Attachments"))
                    {
                        string[] filePaths = Directory.GetFiles(global_var.save_path + global_var.user_name + @"\Attachments\");
                        foreach (string file in filePaths)
                            File.Delete(file);
                        Directory.Delete(global_var.save_path + global_var.user_name + @"\Attachments");
                    }
                }
               
                MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                
            }         

        }
        /// <summary>
        /// Adds folderInfo to fc when its display name is in selected_folders, then descends into
        /// every child whether or not the child is selected. A selected folder below an unselected one is still
        /// found. Any listing error ends the descent of that branch without notice.
        /// </summary>
        void ListSubFolders(Aspose.Email.Clients.Exchange.WebService.IEWSClient client, ExchangeFolderInfo folderInfo)
        {
            // count numbers only the children visited at this level. Each recursion level starts
            // its own count, so the backup bar restarts for every subtree.
            int count = 0;
            // A folder whose name appears twice in selected_folders is added to fc twice.
            foreach (string st in global_var.selected_folders)
            {
                while (pause == true)
                    Application.DoEvents();
                if (stop == true)
                    break;
                if (st == folderInfo.DisplayName)
                {
                    fc.Add(folderInfo);
                }
            }
            try
            {
                // Every child is listed and visited, one EWS call per folder, whether or not it is
                // selected, so that selected folders under unselected parents are still reached.
                ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
                foreach (ExchangeFolderInfo subFolder in subFolders)
                {
                    while (pause == true)
                        Application.DoEvents();
                    if (stop == true)
                        break;
                    prgrsbr_backup.Minimum = 0;
                    // Maximum is the ChildFolderCount that Exchange reported for this folder, set
                    // again for each child, and Value follows the children walked so far. A folder
                    // with 4 children steps the bar through 1, 2, 3 and 4.
                    prgrsbr_backup.Maximum = folderInfo.ChildFolderCount;
                    count++;
                    prgrsbr_backup.Value = count;
                    prg = folderInfo.ChildFolderCount + 1;
                    lbl_itmcnt.Text = count.ToString();
                    ListSubFolders(client, subFolder);
                }
            }
            catch (Exception e1) { }
        }

        /// <summary>
        /// Writes the messages of folderInfo as .msg files under save_path + rootFolder\Name, then
        /// recurses into the children with this folder's path as their root. The disk tree
        /// therefore mirrors the mailbox: "user\Inbox", then "user\Inbox\Projects". A directory is
        /// created for every folder visited, selected or not. Messages are written only when the
        /// display name equals a selected_folders entry, so a nested folder that shares a selected
        /// name is exported too.
        /// </summary>
        void ListMessagesInFolder(Aspose.Email.Clients.Exchange.WebService.IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder)
        {
            // sb is reused for every message. It is cleared after each save or in the catch, so
            // each file name starts from an empty builder.
            int count = 0;
            StringBuilder sb = new StringBuilder();
            // folder is relative to save_path. A rootFolder of "user" and a folder Inbox give
            // "user\Inbox", and its child Projects later gets "user\Inbox\Projects". The directory
            // is created before the selection test, which is why unselected parents still appear
            // on disk.
            string folder = rootFolder + "\\" + folderInfo.DisplayName;
            System.IO.Directory.CreateDirectory(global_var.save_path + folder);
            string folder1 = global_var.save_path + folder + "\\";
            foreach (string st in global_var.selected_folders)
            {
                if (st == folderInfo.DisplayName)
                {
                    // prgs moves once per matching selected_folders entry, before any message is
                    // read.
                    prgs++;
                    ExchangeMessageInfoCollection messageInfos = null;
                    // With chkdate set, only messages whose internal date lies between frmdt and
                    // todt are listed; otherwise every message in the folder is listed.
                    if (global_var.chkdate == true)
                    {
                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                        mailQuery.InternalDate.Before(global_var.todt);
                        mailQuery.InternalDate.Since(global_var.frmdt);
                        Aspose.Email.Tools.Search.MailQuery query = mailQuery.GetQuery();
                        messageInfos = client.ListMessages(folderInfo.Uri, query, false);
                    }
                    else
                        messageInfos = client.ListMessages(folderInfo.Uri);

                    int count1 = 1;
                    count = 0;
                    lbl_srcpath.Text = folder;
                    lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                    lbl_foldernm.Text = folderInfo.DisplayName;
                    global_var.count_val = 0;
                    prgrsbr_backup.Minimum = 0;
                    // The backup bar runs from 0 to this folder's message count, starting again
                    // for every matching folder.
                    prgrsbr_backup.Maximum = messageInfos.Count();
                    lbl_itmcnt.Text = "0";
                    foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                    {
                        while (pause == true)
                            Application.DoEvents();
                        if (stop == true)
                            break;
                        // A failure while naming, fetching or saving one message drops only that
                        // message. The catch clears sb, and the counters and the bar are not
                        // advanced for it.
                        try
                        {
                            string filePath = info.Subject;
                            // Keeps only ASCII letters, digits, '.', '_', ' ' and '-' from the
                            // subject, so characters Windows forbids in file names are dropped
                            // rather than replaced. For example, "Re: Q3 report/final?" becomes
                            // "Re Q3 reportfinal".
                            foreach (char c in filePath) { if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '.') || (c == '_') || (c == ' ') || (c == '-')) sb.Append(c); }
                            // Each branch handles one naming choice from cmb_chk and fetches the
                            // full message only inside the branch. If cmb_chk matches none of
                            // these strings, nothing is saved, but the message is still counted
                            // below.
                            if (global_var.msg_chk == true && global_var.cmb_chk == "Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                int counter = 0;
                                // This collision rule is shared by every branch: the plain name is
                                // used if it is free, otherwise the first free "(n)" suffix
                                // counting up from 1. With Budget.msg and Budget(1).msg already
                                // present, the next Budget message is saved as Budget(2).msg.
                                if (File.Exists(folder1 + sb.ToString() + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // In a format string, '/' stands for the culture's date separator.
                                // Both '/' and '\' are then turned into '-', so 5 March 2017
                                // becomes 05-03-2017 and the file is Budget-05-03-2017.msg. The
                                // date comes from the fetched message's Date, not from the
                                // internal date the query filters on.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + sb.ToString() + "-" + dt + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The part this option calls From is user_name, the mailbox being
                                // exported, not the message's sender. For a user_name of user1,
                                // the result is user1-Budget-05-03-2017.msg.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg");
                                }
                                else
                                {
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".msg");
                                }
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The same layout with the date year first:
                                // user1-Budget-2017-03-05.msg for 5 March 2017.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, in day-month-year order, then user_name
                                // and the subject: 05-03-2017-user1-Budget.msg.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, year first: 2017-03-05-user1-Budget.msg,
                                // so a plain name sort within the folder follows the date.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, month first: 5 March 2017 gives
                                // 03-05-2017-user1-Budget.msg.
                                string dt = mailMessage.Date.ToString("MM/dd/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // Only the date and the subject: 2017-03-05-Budget.msg. A second
                                // Budget message from the same day becomes
                                // 2017-03-05-Budget(1).msg.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + sb.ToString() + ".msg"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").msg"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").msg");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + ".msg");
                                count1++;
                                sb.Clear();
                            }
                            // count_val ends as the zero-based index of the last message handled,
                            // while count and the label show how many were handled. After three
                            // messages, count_val is 2 and the label reads 3.
                            global_var.count_val = count;
                            count++;
                            lbl_itmcnt.Text = count.ToString();
                            prgrsbr_backup.Value = count;
                        }
                        catch (Exception e) { sb.Clear(); }
                    }
                    // The overall bar moves once per matching entry, after that entry's messages
                    // have been written.
                    prgrsbr_overall.Value = prgs;
                }
            }
            try
            {
                // Children are listed only when Exchange reports at least one, and each is
                // processed with this folder's path as its root. Any listing or recursion error
                // below is discarded here, so a failing subtree is skipped without a message.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subFolder in subFolders)
                    {
                        if (stop == true)
                            break;
                        ListMessagesInFolder(client, subFolder, folder);
                    }
                }
            }
            catch (Exception e1)
            {
            }

        }

        /// <summary>
        /// Same traversal, naming and collision rules as ListMessagesInFolder, saving .emlx files.
        /// The differences are the destination label, which shows the full output directory, and
        /// listing errors below a folder, which are shown in a message box instead of being
        /// discarded.
        /// </summary>
        void emlxListMessagesInFolder(Aspose.Email.Clients.Exchange.WebService.IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder)
        {
            int count = 0;

            StringBuilder sb = new StringBuilder();
            string folder = rootFolder + "\\" + folderInfo.DisplayName;
            // Created for every folder visited, selected or not, just as in the MSG writer.
            System.IO.Directory.CreateDirectory(global_var.save_path + folder);
            string folder1 = global_var.save_path + folder + "\\";
            foreach (string st in global_var.selected_folders)
            {
                if (st == folderInfo.DisplayName)
                {
                    // prgs moves once per matching entry, before the folder's messages are listed.
                    prgs++;
                    ExchangeMessageInfoCollection messageInfos = null;
                    if (global_var.chkdate == true)
                    {
                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                        mailQuery.InternalDate.Before(global_var.todt);
                        mailQuery.InternalDate.Since(global_var.frmdt);
                        Aspose.Email.Tools.Search.MailQuery query = mailQuery.GetQuery();
                        messageInfos = client.ListMessages(folderInfo.Uri, query, false);
                    }
                    else
                        messageInfos = client.ListMessages(folderInfo.Uri);

                    int count1 = 1;
                    count = 0;
                    lbl_srcpath.Text = folder;
                    lbl_destnspath.Text = folder1;
                    lbl_foldernm.Text = folderInfo.DisplayName;
                    global_var.count_val = 0;
                    prgrsbr_backup.Minimum = 0;
                    // The backup bar is rescaled to this folder's message count; count stays
                    // within it while the loop walks messageInfos.
                    prgrsbr_backup.Maximum = messageInfos.Count;
                    lbl_itmcnt.Text = "0";

                    foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                    {
                        while (pause == true)
                            Application.DoEvents();
                        if (stop == true)
                            break;
                        try
                        {
                            string filePath = info.Subject;
                            // Same subject filter as the MSG writer; "Invoice #42 (final)" keeps
                            // "Invoice 42 final".
                            foreach (char c in filePath) { if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '.') || (c == '_') || (c == ' ') || (c == '-')) sb.Append(c); }
                            if (global_var.emlx_chk == true && global_var.cmb_chk == "Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                int counter = 0;
                                // With Subject naming, a second message titled Invoice 42 final is
                                // saved as Invoice 42 final(1).emlx, and a third as Invoice 42
                                // final(2).emlx.
                                if (File.Exists(folder1 + sb.ToString() + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // Day-month-year date after the subject, such as Invoice 42
                                // final-05-03-2017.emlx for 5 March 2017.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + sb.ToString() + "-" + dt + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // user_name, the subject, then a day-month-year date:
                                // user1-Invoice 42 final-05-03-2017.emlx.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The same layout with a year-first date: user1-Invoice 42
                                // final-2017-03-05.emlx.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, in day-month-year order:
                                // 05-03-2017-user1-Invoice 42 final.emlx.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, year first, so a name sort follows the
                                // date: 2017-03-05-user1-Invoice 42 final.emlx.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The date comes first, month first: 03-05-2017-user1-Invoice 42
                                // final.emlx.
                                string dt = mailMessage.Date.ToString("MM/dd/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // Only the date and the subject: 2017-03-05-Invoice 42 final.emlx.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + sb.ToString() + ".emlx"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").emlx");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + ".emlx");
                                count1++;
                                sb.Clear();
                            }
                            // count_val is left at the zero-based index of the message just
                            // handled, and count and the label move one ahead of it.
                            global_var.count_val = count;
                            count++;
                            lbl_itmcnt.Text = count.ToString();
                            prgrsbr_backup.Value = count;
                        }
                        catch { sb.Clear(); }
                    }
                    prgrsbr_overall.Value = prgs;
                }
            }
            try
            {
                // A listing or recursion failure below this folder shows its message on the worker
                // thread and waits there until it is dismissed. The files already written for this
                // folder are kept.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subFolder in subFolders)
                    {
                        if (stop == true)
                            break;
                        emlxListMessagesInFolder(client, subFolder, folder);
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Same traversal, naming and collision rules as the MSG and EMLX writers, saving .eml
        /// files. As in the EMLX writer, listing errors below a folder are shown in a message box.
        /// </summary>
        void emlListMessagesInFolder(Aspose.Email.Clients.Exchange.WebService.IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder();
            string folder = rootFolder + "\\" + folderInfo.DisplayName;
            // Created for every folder visited, selected or not, so the on-disk tree includes
            // unselected parents of selected folders.
            System.IO.Directory.CreateDirectory(global_var.save_path + folder);
            string folder1 = global_var.save_path + folder + "\\";
            foreach (string st in global_var.selected_folders)
            {
                if (st == folderInfo.DisplayName)
                {
                    // prgs moves once per matching selected_folders entry, before the messages are
                    // listed.
                    prgs++;
                    ExchangeMessageInfoCollection messageInfos = null;
                    if (global_var.chkdate == true)
                    {
                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                        mailQuery.InternalDate.Before(global_var.todt);
                        mailQuery.InternalDate.Since(global_var.frmdt);
                        Aspose.Email.Tools.Search.MailQuery query = mailQuery.GetQuery();
                        messageInfos = client.ListMessages(folderInfo.Uri, query, false);
                    }
                    else
                        messageInfos = client.ListMessages(folderInfo.Uri);

                    int count1 = 0;
                    count = 0;
                    lbl_srcpath.Text = folder;
                    lbl_destnspath.Text = folder1;
                    lbl_foldernm.Text = folderInfo.DisplayName;
                    global_var.count_val = 0;
                    prgrsbr_backup.Minimum = 0;
                    lbl_itmcnt.Text = "0";
                    // The backup bar is scaled to this folder's message count and is set again for
                    // every matching folder.
                    prgrsbr_backup.Maximum = messageInfos.Count;
                    foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                    {
                        while (pause == true)
                            Application.DoEvents();
                        if (stop == true)
                            break;
                        try
                        {
                            string filePath = info.Subject;
                            // Same character filter as the other writers; a subject of "Q1/Q2
                            // plan: v2" keeps "Q1Q2 plan v2".
                            foreach (char c in filePath) { if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '.') || (c == '_') || (c == ' ') || (c == '-')) sb.Append(c); }
                            if (global_var.eml_chk == true && global_var.cmb_chk == "Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                int counter = 0;
                                // If Q1Q2 plan v2.eml already exists, the message goes to Q1Q2
                                // plan v2(1).eml, or to the first higher free number.
                                if (File.Exists(folder1 + sb.ToString() + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // Subject, then a day-month-year date: Q1Q2 plan
                                // v2-05-03-2017.eml.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + sb.ToString() + "-" + dt + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + sb.ToString() + "-" + dt + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // user_name, the subject and a day-month-year date: user1-Q1Q2
                                // plan v2-05-03-2017.eml.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The same layout with a year-first date: user1-Q1Q2 plan
                                // v2-2017-03-05.eml.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The day-month-year date leads: 05-03-2017-user1-Q1Q2 plan
                                // v2.eml.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The year-first date leads: 2017-03-05-user1-Q1Q2 plan v2.eml.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // The month-first date leads: 03-05-2017-user1-Q1Q2 plan v2.eml.
                                string dt = mailMessage.Date.ToString("MM/dd/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                            {
                                Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                                // Only the year-first date and the subject: 2017-03-05-Q1Q2 plan
                                // v2.eml.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + sb.ToString() + ".eml"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").eml"))
                                        counter++;
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").eml");
                                }
                                else
                                    mailMessage.Save(folder1 + dt + "-" + sb.ToString() + ".eml");
                                count1++;
                                sb.Clear();
                            }
                            // count_val holds the zero-based index of the message just handled;
                            // count and the label show the number handled so far.
                            global_var.count_val = count;
                            count++;
                            lbl_itmcnt.Text = count.ToString();
                            prgrsbr_backup.Value = count;
                        }
                        catch { sb.Clear(); }
                    }
                    prgrsbr_overall.Value = prgs;
                }
            }
            try
            {
                // Children are visited with this folder's relative path as their root, so their
                // .eml files land one directory deeper.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subFolder in subFolders)
                    {
                        if (stop == true)
                            break;
                        emlListMessagesInFolder(client, subFolder, folder);
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature. It accepts a server
        /// certificate only when no SSL policy error was reported, such as a name mismatch, a chain
        /// error or a missing certificate.
        /// </summary>
        private static bool RemoteCertificateValidationHandler(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Writes one PDF per message of each selected folder, recursing like the other writers.
        /// The HTML goes to the temp folder Office365HTML\&lt;relative path&gt;, the PDF to
        /// save_path\&lt;relative path&gt;, and attachments either to
        /// save_path\&lt;user&gt;\Attachments or to the tmp staging folder for embedding. With
        /// NO_OPTION, the folder's PDFs are merged afterwards into
        /// &lt;parent&gt;\&lt;folder&gt;.pdf; with EMBED_ATT as well, the saved attachments are
        /// then embedded into that merged file.
        /// </summary>
        void emlListMessagesInFolder_html(Aspose.Email.Clients.Exchange.WebService.IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder)
        {

            int count = 0;
            // i counts attachments across every message of this call and names attachment()'s
            // working copy attachment<i>.pdf in tmp. Each message that has attachments therefore
            // gets a working copy with a new name.
            int i = 0;
            StringBuilder sb = new StringBuilder();
            string folder = rootFolder + "\\" + folderInfo.DisplayName;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + "Office365HTML\\" + folder);
            System.IO.Directory.CreateDirectory(global_var.save_path + folder);
            string folder1 = global_var.save_path + folder + "\\";
            // root_fdr is the parent of this folder's output directory. mrg_pdf writes the merged
            // PDF there, and mrg_attch later embeds into that same file.
            string root_fdr = global_var.save_path + rootFolder;
            string htmlfolder;
            htmlfolder = folder1;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + "Office365HTML\\");
            // The HTML renders are kept apart from the output tree, under the same relative path,
            // so only PDFs end up in the folder that mrg_pdf merges.
            string htmlsavepath = System.IO.Path.GetTempPath() + "Office365HTML\\" + folder + "\\";
            // The user's Attachments directory is created on every call, selected or not, because
            // both SAVE_ATT_FOLDER and the NO_OPTION embedding save into it.
            System.IO.Directory.CreateDirectory(global_var.save_path + global_var.user_name + @"\Attachments");
            string attachment = global_var.save_path + global_var.user_name + @"\Attachments\";    // ATTACHMENT FOLDER PATH
            // Removes an Attachments directory at the output root, or else one directly under
            // save_path, if it exists; only the first one found is removed. Directory.Delete
            // without recursion throws on a non-empty directory, and that exception is not caught
            // in this method.
            if (System.IO.Directory.Exists(global_var.output + global_var.output_name + "\\Attachments"))
            {
                System.IO.Directory.Delete(global_var.output + global_var.output_name + "\\Attachments");
            }
            else if (System.IO.Directory.Exists(global_var.save_path + "\\Attachments"))
            {
                System.IO.Directory.Delete(global_var.save_path + "\\Attachments");

            }

            // Empties the staging folder before this folder's messages are processed.
            // CreateDirectory runs first, so the Exists test that follows is always true.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + "PDF_Attachments\\");

            if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "PDF_Attachments"))
            {
                string[] filePaths = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath() + "PDF_Attachments\\");
                foreach (string file in filePaths)
                    File.Delete(file);
            }

            foreach (string st in global_var.selected_folders)
            {
                if (st == folderInfo.DisplayName)
                {
                    prgs++;
                    ExchangeMessageInfoCollection messageInfos = null;
                    if (global_var.chkdate == true)
                    {
                        ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                        mailQuery.InternalDate.Before(global_var.todt);
                        mailQuery.InternalDate.Since(global_var.frmdt);
                        Aspose.Email.Tools.Search.MailQuery query = mailQuery.GetQuery();
                        messageInfos = client.ListMessages(folderInfo.Uri, query, false);
                    }
                    else
                        messageInfos = client.ListMessages(folderInfo.Uri);                                       

                    int count1 = 1;
                    count = 0;
                    lbl_srcpath.Text = folder;
                    lbl_destnspath.Text = folder1;
                    lbl_foldernm.Text = folderInfo.DisplayName;
                    global_var.count_val = 0;
                    prgrsbr_backup.Minimum = 0;
                    lbl_itmcnt.Text = "0";
                    prgrsbr_backup.Maximum = messageInfos.Count;
                    foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                    {
                        while (pause == true)
                            Application.DoEvents();
                        if (stop == true)
                            break;
                        try
                        {
                            string filePath = info.Subject;
                            // Same character filter as the other writers; the cleaned subject is
                            // used both for the temp HTML name and for the PDF name.
                            foreach (char c in filePath) { if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '.') || (c == '_') || (c == ' ') || (c == '-')) sb.Append(c); }
                            Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                            // The HTML render includes the header block, full e-mail addresses, an
                            // Outlook-style layout and calendar event details. The same options
                            // are used in every naming branch.
                            Aspose.Email.HtmlSaveOptions htmlSaveOptions = new Aspose.Email.HtmlSaveOptions();
                            htmlSaveOptions.HtmlFormatOptions = HtmlFormatOptions.WriteHeader | HtmlFormatOptions.WriteCompleteEmailAddress | HtmlFormatOptions.DisplayAsOutlook | HtmlFormatOptions.RenderCalendarEvent;
                            foreach (Aspose.Email.Attachment mail_attachment in mailMessage.Attachments)
                            {
                                // Strips any directory part from each attachment name before it is
                                // saved, so "docs/2017/plan.xlsx" becomes "plan.xlsx" and Save
                                // targets a file directly inside the attachment or staging folder.
                                // Null names are left as they are.
                                int separator = mail_attachment.Name == null ? -1 : mail_attachment.Name.LastIndexOfAny(new char[] { '\\', '/' });
                                if (separator >= 0)
                                    mail_attachment.Name = mail_attachment.Name.Substring(separator + 1);
                            }
                            if (global_var.pdf_chk == true && global_var.cmb_chk == "Subject")
                            {
                                // The temp HTML name adds count1 to the cleaned subject, as in
                                // Budget-1.html and Budget-2.html, so two messages with the same
                                // subject in one folder get separate temp files.
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                           
                                // GeneratePdf takes the HTML text read back from the temp file and
                                // returns the PDF as bytes. The file is written once, under the
                                // collision-free name chosen below.
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + sb.ToString() + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + sb.ToString() + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + sb.ToString() + ".pdf", pdfBytes);                                
                                string filename = null;
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    // SAVE_ATT_FOLDER writes every attachment to the shared user
                                    // Attachments folder; colons are removed from each name first.
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        try
                                        {
                                            // EMBED_ATT stages the attachment in tmp and appends
                                            // its name and a comma to filename, giving a list such
                                            // as "a.pdf,b.docx," that attachment() later splits.
                                            // With NO_OPTION, a second copy goes to the
                                            // Attachments folder for mrg_attch. In this branch a
                                            // failed save is discarded and the remaining
                                            // attachments continue.
                                            attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                            filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                            if (global_var.email_optn == "NO_OPTION")
                                                attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        }
                                        catch (Exception ex) { }
                                    }
                                    i = i + 1;
                                }
                                // ALL_OPTION embeds this message's attachments into its own PDF at
                                // once. The path is the PDF just written without ".pdf", with the
                                // same "(n)" suffix: with counter 2 it is ...Budget(2), which
                                // attachment() turns back into ...Budget(2).pdf. Any failure there
                                // is discarded, and the PDF stays as it was written.
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + sb.ToString() + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                            {
                                string filename = null;
                                // Named subject then date, such as Budget-05-03-2017.pdf. Here the
                                // attachment saves are not wrapped in their own try, so a failed
                                // save ends this message through the outer catch, and it is not
                                // counted.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");                                
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                                
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + sb.ToString() + "-" + dt + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + sb.ToString() + "-" + dt + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + sb.ToString() + "-" + dt + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                            {
                                string filename = null;
                                // user_name, the subject and a day-month-year date:
                                // user1-Budget-05-03-2017.pdf. The temp HTML still uses the
                                // subject plus count1.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                               
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                            {
                                string filename = null;
                                // The same layout with a year-first date:
                                // user1-Budget-2017-03-05.pdf.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                                
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")    // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + global_var.user_name + "-" + sb.ToString() + "-" + dt + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                            {
                                string filename = null;
                                // The day-month-year date leads: 05-03-2017-user1-Budget.pdf. The
                                // path passed to attachment() repeats this exact prefix and any
                                // "(n)" suffix.
                                string dt = mailMessage.Date.ToString("dd/MM/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                                
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                            {
                                string filename = null;
                                // The year-first date leads: 2017-03-05-user1-Budget.pdf, so a
                                // name sort within the folder follows the date.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                                
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")  // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                            {
                                string filename = null;
                                // The month-first date leads: 03-05-2017-user1-Budget.pdf.
                                string dt = mailMessage.Date.ToString("MM/dd/yyyy");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                                
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + ".pdf", pdfBytes);                                   
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")  // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + dt + "-" + global_var.user_name + "-" + sb.ToString() + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }
                            else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                            { 
                                string filename = null;
                                // Only the year-first date and the subject: 2017-03-05-Budget.pdf,
                                // and 2017-03-05-Budget(1).pdf for a second one the same day.
                                string dt = mailMessage.Date.ToString("yyyy/MM/dd");
                                dt = dt.Replace("/", "-").Replace(@"\", "-");
                                mailMessage.Save(htmlsavepath + sb.ToString() + "-" + count1 + ".html", htmlSaveOptions);
                               
                                var htmlContent = System.IO.File.ReadAllText(htmlsavepath + sb.ToString() + "-" + count1 + ".html"); var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                                var pdfBytes = htmlToPdf.GeneratePdf(htmlContent);
                                int counter = 0;
                                if (File.Exists(folder1 + dt + "-" + sb.ToString() + ".pdf"))
                                {
                                    counter = 1;
                                    while (File.Exists(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf"))
                                        counter++;
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + sb.ToString() + "(" + counter.ToString() + ").pdf", pdfBytes);
                                }
                                else
                                    System.IO.File.WriteAllBytes(folder1 + dt + "-" + sb.ToString() + ".pdf", pdfBytes);                                 
                                foreach (Aspose.Email.Attachment attachment_file in mailMessage.Attachments)
                                {
                                    if (global_var.email_att == "SAVE_ATT_FOLDER")   // SAVE ATTCH. IN ATTCH. FOLDER
                                    {
                                        attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        
                                    }
                                    else if (global_var.email_att == "EMBED_ATT")  // ATTACH. EMBED IN PDF
                                    {
                                        attachment_file.Save(tmp + attachment_file.Name.Replace(":", ""));
                                        if (global_var.email_optn == "NO_OPTION")
                                            attachment_file.Save(attachment + attachment_file.Name.Replace(":", ""));
                                        filename = filename + attachment_file.Name.Replace(":", "") + ",";
                                    }
                                    i = i + 1;
                                }
                                if (global_var.email_att == "EMBED_ATT" && global_var.email_optn == "ALL_OPTION")   // ATTACH. EMBED IN PDF
                                {
                                    if (mailMessage.Attachments.Count > 0)
                                    {
                                        try
                                        {
                                            this.attachment(folder1 + dt + "-" + sb.ToString() + (counter > 0 ? "(" + counter.ToString() + ")" : ""), filename, "attachment" + i);
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                                count1 = count1 + 1;
                                sb.Clear();
                            }

                            // count_val takes the zero-based index of the message just handled
                            // before count, the bar and the label advance.
                            global_var.count_val = count;
                            count++;
                            prgrsbr_backup.Value = count;
                            lbl_itmcnt.Text = count.ToString();
                        }
                        catch { sb.Clear(); }
                    }
                    // With NO_OPTION, the folder's per-message PDFs are merged after the loop.
                    // With EMBED_ATT as well, the staging folder is then cleared and, if the
                    // folder listed any messages, every file in the user Attachments folder is
                    // embedded into the merged PDF and deleted. The attachments of all messages in
                    // the folder end up attached to that one file.
                    if (global_var.email_optn == "NO_OPTION")
                    {
                        mrg_pdf(htmlfolder, folderInfo.DisplayName, root_fdr);
                        if (global_var.email_att == "EMBED_ATT")
                        {
                            if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "PDF_Attachments"))
                            {
                                string[] filePaths = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath() + "PDF_Attachments\\");
                                foreach (string file in filePaths)
                                    File.Delete(file);
                            }
                            if (messageInfos.Count > 0)
                            {
                                // mrg_attch works on <parent>\<Folder>.pdf, the file mrg_pdf has
                                // just written, and embeds every file then present in the
                                // Attachments folder.
                                mrg_attch(root_fdr + "\\" + folderInfo.DisplayName, attachment);
                                string[] filePaths = System.IO.Directory.GetFiles(attachment);
                                foreach (string file in filePaths)
                                    File.Delete(file);
                            }
                        }
                    }
                    // The overall bar moves once per matching entry, after the merge and
                    // attachment steps for that folder.
                    prgrsbr_overall.Value = prgs;
                }
            }
            try
            {
                // Children are processed after this folder's merge, each with this folder's
                // relative path as its root; their PDFs are merged into their own files one level
                // down.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subFolder in subFolders)
                    {
                        if (stop == true)
                            break;
                        emlListMessagesInFolder_html(client, subFolder, folder);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void frm_backupstatus_Activated(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only a close started by the user asks for confirmation, and No cancels it. On Yes,
        /// Application.Exit closes the open forms; any closing event that raises carries
        /// ApplicationExitCall, so the prompt is not shown a second time.
        /// </summary>
        private void frm_backupstatus_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing) //Check, am I closing from window (x) button?
            {
                var result = MessageBox.Show("Are you sure you want to exit?", "Office 365 Backup and Restore ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;//cancel the close event
                }
                else
                {
                    if (result == DialogResult.Yes)
                    {
                        e.Cancel = false;
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// OK sets stop, which the folder and message loops test. CancelAsync only sets the
        /// worker's CancellationPending flag. Work in progress finishes its current message or EWS
        /// call before the next check sees the flag.
        /// </summary>
        private void btn_stop_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you want to stop?", "Office365 Backup and Restore", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (result == DialogResult.OK)
            {
                backgroundWorker1.CancelAsync();
                stop = true;
            }
        }

        /// <summary>
        /// Opens the online help page through the shell's default handler for web links; the Help
        /// Contents menu item is wired to this handler too.
        /// </summary>
        private void btn_HELP_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.belvoto.example/nsf-export/online-help.html");
        }

        /// <summary>
        /// Opens the purchase page the same way as the help button.
        /// </summary>
        private void btn_BUY_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.belvoto.example/nsf-export/purchase.html");
        }

        /// <summary>
        /// Shows the About window modally on the UI thread; the worker keeps exporting meanwhile.
        /// The About Us menu item is wired here as well.
        /// </summary>
        private void btn_ABOUT_Click(object sender, EventArgs e)
        {
            frm_about frm = new frm_about();
            frm.ShowDialog();
        }
        /// <summary>
        /// Embeds every file in filePath into &lt;path&gt;.pdf as PDF file attachments and keeps
        /// the pages as they were. It reads from a copy in tmp and rebuilds the document in memory,
        /// so the original can be overwritten at the end. Each entry's full path is passed both as
        /// the file and as its description.
        /// </summary>
        public static void mrg_attch(string path, string filePath)
        {
            // The working copy has the fixed name attachment.pdf, so any copy left by an earlier
            // call is deleted first; File.Copy does not overwrite.
            if (File.Exists(tmp + "attachment.pdf")) File.Delete(tmp + "attachment.pdf");
            File.Copy(path + ".pdf", tmp + "attachment.pdf");
            iTextSharp.text.pdf.PdfReader rd = new iTextSharp.text.pdf.PdfReader(tmp + "attachment.pdf");
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            MemoryStream ms = new MemoryStream();
            // GetInstance binds the writer to the new document and the memory stream. The document
            // has to be open before file attachments or pages are added.
            PdfWriter Writer = PdfWriter.GetInstance(doc, ms);
            doc.Open();
            doc.AddDocListener(Writer);
            string[] entries = Directory.GetFiles(filePath);
            foreach (string entry in entries)
            {
                // FileEmbedded reads the file from disk and stores its bytes inside the PDF. The
                // attachment is added at document level, not to a particular page.
                PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(Writer, entry, entry, null);
                Writer.AddFileAttachment(fs);
            }
            // Pages are copied one at a time, numbered from 1 as iTextSharp counts them. Each goes
            // onto a new page sized to its displayed, rotated size.
            for (int i = 1; i <= rd.NumberOfPages; i++)
            {
                doc.SetPageSize(rd.GetPageSizeWithRotation(i));
                doc.NewPage();
                PdfContentByte contentByte = Writer.DirectContent;
                PdfImportedPage pdfImportedPage = Writer.GetImportedPage(rd, i);
                int rotation = rd.GetPageRotation(i);
                // For a quarter-turned page, the matrix (0, -1, 1, 0, 0, H) maps (x, y) to (y, H −
                // x). A 595 × 842 page with rotation 90 becomes 842 × 595 with H = 595, so x' = y
                // runs 0–842 and y' = 595 − x runs 0–595, filling the rotated page exactly. Other
                // pages are placed unchanged.
                if (rotation == 90 || rotation == 270)
                    contentByte.AddTemplate(pdfImportedPage, 0, -1f, 1f, 0, 0, rd.GetPageSizeWithRotation(i).Height);
                else
                    contentByte.AddTemplate(pdfImportedPage, 1f, 0, 0, 1f, 0, 0);
            }
            // Closing the document finishes the PDF in ms, and the reader is closed before
            // path.pdf is overwritten. MemoryStream.ToArray still returns the bytes on a closed
            // stream, so this order holds even if closing the document closes ms.
            doc.Close();
            rd.Close();
            File.WriteAllBytes(path + ".pdf", ms.ToArray());
            ms.Close();
        }
        /// <summary>
        /// Like mrg_attch, but embeds only the files named in the comma-separated file_name, taken
        /// from tmp, and uses tmp\&lt;attachment&gt;.pdf as its working copy. The caller passes
        /// attachment&lt;i&gt;, so each message's copy has its own name.
        /// </summary>
        public void attachment(string path, string file_name, string attachment)
        {
            // File.Copy does not overwrite, so an old working copy with the same name is removed
            // first.
            if (File.Exists(tmp + attachment + ".pdf")) File.Delete(tmp + attachment + ".pdf");
            File.Copy(path + ".pdf", tmp + attachment + ".pdf");
            iTextSharp.text.pdf.PdfReader rd = new iTextSharp.text.pdf.PdfReader(tmp + attachment + ".pdf");
            iTextSharp.text.Document doc = new iTextSharp.text.Document();
            MemoryStream ms = new MemoryStream();
            PdfWriter Writer = PdfWriter.GetInstance(doc, ms);
            doc.Open();
            doc.AddDocListener(Writer);
            // A trailing comma leaves an empty last entry: "a.pdf,b.docx," splits into a.pdf,
            // b.docx and an empty string, and the Trim check skips the empty one.
            string[] entries = file_name.Split(',');
            foreach (string entry in entries)
            {
                if (entry.Trim() != "")
                {
                    // Each staged file is embedded from tmp under its staged name. Other files
                    // left in tmp by earlier messages are not listed in file_name and are not
                    // picked up.
                    PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(Writer, tmp + entry, tmp + entry, null);
                    Writer.AddFileAttachment(fs);
                }
            }
            // Same page copy as mrg_attch, including the quarter-turn transform for pages with
            // rotation 90 or 270.
            for (int i = 1; i <= rd.NumberOfPages; i++)
            {
                doc.SetPageSize(rd.GetPageSizeWithRotation(i));
                doc.NewPage();
                PdfContentByte contentByte = Writer.DirectContent;
                PdfImportedPage pdfImportedPage = Writer.GetImportedPage(rd, i);
                int rotation = rd.GetPageRotation(i);
                if (rotation == 90 || rotation == 270)
                    contentByte.AddTemplate(pdfImportedPage, 0, -1f, 1f, 0, 0, rd.GetPageSizeWithRotation(i).Height);
                else
                    contentByte.AddTemplate(pdfImportedPage, 1f, 0, 0, 1f, 0, 0);
            }
            // Unlike mrg_attch, the result is written before the reader is closed. The reader
            // works on the tmp copy, so path.pdf itself is not the file it holds.
            doc.Close();
            File.WriteAllBytes(path + ".pdf", ms.ToArray());
            ms.Close();
            rd.Close();
        }
        /// <summary>
        /// Merges every PDF directly inside path1 into path2\f_name.pdf using PdfCopy, then deletes
        /// the PDFs in path2\f_name and that directory. The caller passes the folder's own output
        /// directory as path1 and its parent as path2, so the inputs are removed once they are
        /// merged. If a PDF cannot be read or merged, the error is shown and the inputs are kept.
        /// Pages follow the order Directory.GetFiles returns, which is not guaranteed to be
        /// sorted. A folder with no PDFs returns before anything is created, so no empty merged
        /// file appears.
        /// </summary>
        public static void mrg_pdf(string path1, string f_name, string path2)
        {
            string[] files = Directory.GetFiles(path1, "*.pdf");
            int file_count = files.Count();
            if (file_count == 0)
                return;
            iTextSharp.text.Document document = new iTextSharp.text.Document();
            // FileMode.Create truncates an existing merged file of the same name, so running the
            // same folder again replaces it.
            System.IO.FileStream merged = new System.IO.FileStream(path2 + "\\" + f_name + ".pdf", System.IO.FileMode.Create);
            PdfCopy pdf = new PdfCopy(document, merged);

            if (pdf == null)
            {
            }
            else
            {
                try
                {
                    document.Open();

                    foreach (string file in files)
                    {
                        PdfReader pdfReader = new PdfReader(file);
                        // Turns the file's named destinations into direct ones before its pages
                        // are copied into the merged document.
                        pdfReader.ConsolidateNamedDestinations();
                        for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                        {
                            PdfImportedPage pdfimport = pdf.GetImportedPage(pdfReader, i);
                            pdf.AddPage(pdfimport);
                        }
                        pdfReader.Close();

                    }
                    // Closing PdfCopy and then the document finishes the merged file and closes
                    // its stream. In the catch, only the stream is closed before the error is
                    // shown.
                    pdf.Close();
                    document.Close();
                }
                catch (Exception ex)
                {
                    merged.Close();
                    MessageBox.Show(ex.Message);
                    return;
                }
                // The inputs are deleted only after a successful merge. In the PDF writer's call,
                // path2\f_name is the same directory as path1. Directory.Delete without recursion
                // requires that directory to be empty once its PDFs are gone.
                if (Directory.Exists(path2 + "\\" + f_name))
                {
                    string[] filePaths = Directory.GetFiles(path2 + "\\" + f_name + @"\", "*.pdf");
                    foreach (string file in filePaths)
                        File.Delete(file);
                    Directory.Delete(path2 + "\\" + f_name);
                }
            }
        }

        /// <summary>
        /// The button text is the state: "Pause" means running and "Start" means paused. A pause
        /// takes effect at the next pause check in a loop, usually before the next message.
        /// </summary>
        private void btn_pause_Click(object sender, EventArgs e)
        {
            if (btn_pause.Text == "Pause")
            {
                btn_pause.Text = "Start";
                pause = true;
            }
            else if (btn_pause.Text == "Start")
            {
                btn_pause.Text = "Pause";
                pause = false;
            }
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Copies the selected children of folderInfo into the PST under pst_folder. A child is
        /// handled only when "parent_path\Child" equals a pst_path entry exactly, for example
        /// "user\Inbox\Projects". A child that is not listed is skipped together with its whole
        /// subtree, because the recursion happens only inside a match.
        /// </summary>
        void pst_convert(Aspose.Email.Storage.Pst.FolderInfo pst_folder, ExchangeFolderInfo folderInfo, PersonalStorage personalStorage, Aspose.Email.Clients.Exchange.WebService.IEWSClient client, string parent_path)
        {
            // One EWS listing per call. Each child is compared with every pst_path entry, so
            // duplicate entries process the same child once per copy.
            Aspose.Email.Storage.Pst.FolderInfo fldr_chk;
            ExchangeFolderInfoCollection subFolders = client.ListSubFolders(folderInfo.Uri);
            // parent_folder keeps the parent PST folder, because pst_folder is reassigned to each
            // matched child.
            Aspose.Email.Storage.Pst.FolderInfo parent_folder = pst_folder;
            foreach (ExchangeFolderInfo subFolder in subFolders)
            {
                string current_path = parent_path + "\\" + subFolder.DisplayName;
                foreach (string st in global_var.pst_path)
                {
                    if (st == current_path)
                    {
                        // The stop check comes after the label update, so the folder name still
                        // changes when a stop breaks here. A stop breaks only the entry loop; the
                        // child loop continues, but every later match breaks at once.
                        lbl_foldernm.Text = subFolder.DisplayName;
                        int count = 0;
                        if (stop == true)
                            break;
                        // Looks the child up under the parent PST folder and adds it if missing,
                        // so nested PST folders mirror the Exchange path, for example
                        // Inbox\Projects.
                        fldr_chk = parent_folder.GetSubFolder(subFolder.DisplayName);
                        if (fldr_chk == null)
                            pst_folder = parent_folder.AddSubFolder(subFolder.DisplayName);
                        else
                        {
                            pst_folder = parent_folder.GetSubFolder(subFolder.DisplayName);
                        }
                        lbl_srcpath.Text = global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                        lbl_destnspath.Text = global_var.save_path + global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                        Application.DoEvents();
                        ExchangeMessageInfoCollection messageInfos = null;
                        // With chkdate set, only messages whose internal date lies between frmdt
                        // and todt are listed for this child; otherwise all of them are listed.
                        if (global_var.chkdate == true)
                        {
                            ExchangeQueryBuilder mailQuery = new ExchangeQueryBuilder();
                            mailQuery.InternalDate.Before(global_var.todt);
                            mailQuery.InternalDate.Since(global_var.frmdt);
                            MailQuery query = mailQuery.GetQuery();
                            messageInfos = client.ListMessages(subFolder.Uri, query, false);
                        }
                        else
                            messageInfos = client.ListMessages(subFolder.Uri);
                        // count restarts for every child, and the backup bar is rescaled to this
                        // child's message count.
                        prgrsbr_backup.Minimum = 0; prgrsbr_backup.Maximum = messageInfos.Count;
                        foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo info in messageInfos)
                        {
                            if (stop == true)
                                break;
                            while (pause == true)
                                Application.DoEvents();
                            // A fetch failure is not caught and ends DoWork. A failure to convert
                            // or add the message is discarded, and the message still counts.
                            Aspose.Email.MailMessage mailMessage = client.FetchMessage(info.UniqueUri);
                            try { pst_folder.AddMessage(MapiMessage.FromMailMessage(mailMessage)); }
                            catch { }
                            count++;
                            lbl_itmcnt.Text = count.ToString();
                            prgrsbr_backup.Value = count;
                        }
                        // Recursion passes the child's PST folder and its full path, so a
                        // grandchild matches an entry such as user\Inbox\Projects\2017.
                        if (subFolder.ChildFolderCount > 0)
                        {
                            pst_convert(pst_folder, subFolder, personalStorage, client, current_path);
                        }
                        current_path = parent_path;
                        // fldr_count moves once per matched child, after that child's descendants,
                        // so deeper entries advance the overall bar first.
                        fldr_count++;
                        prgrsbr_overall.Value = fldr_count;
                    }
                    Application.DoEvents();
                }
                Application.DoEvents();
            }

        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, whether the run finished, was stopped, or
        /// threw. An exception from DoWork arrives in e.Error and is shown before the window
        /// returns to the options form.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            // Hides rather than closes, so the closing handler and its exit prompt do not run; the
            // options form stored in global_var is shown again.
            this.Hide();
            global_var.frm_option.Show();
        }
    }
}

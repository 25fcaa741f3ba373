/*
 * Backs up Office 365 mailboxes, read through the Exchange Web Services client held in global_var,
 * into PST, MSG, EML, EMLX, MBOX or PDF files while this form shows progress. Load starts
 * backgroundWorker1. Its DoWork walks global_var.user_ids and, for each enabled format, hands each
 * top-level folder to a recursive helper that fetches messages, names and writes files, and sets
 * labels and bars straight from the worker thread. The Pause and Stop buttons set the pause and
 * stop fields that those loops poll. PDF output goes through HTML, NReco and the static iTextSharp
 * helpers. When the worker ends, RunWorkerCompleted_1 hides the form and shows
 * global_var.frm_option.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.DirectoryServices;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Tools.Search;
using Aspose.Email.Storage;
using iTextSharp.text;
using NReco.PdfGenerator;
using iTextSharp.text.pdf;
using System.Net.NetworkInformation;
using Aspose.Email.Mapi;


namespace Office365_Backup_and_Restore
{
    public partial class frm_backup_csv_status : Form
    {
        private static string domain = "";

        /// <summary>
        /// Static, so every instance shares it, and so do the static helpers attachment and
        /// mrg_attch. The PDF helper saves attachment copies here when email_att_embed is on. It
        /// empties the same folder, built again from Path.GetTempPath(), at the start of every
        /// folder, and again after a folder merge when email_att_embed is on. Files therefore only
        /// stay here while one folder is being processed.
        /// </summary>
        public static string tmp = System.IO.Path.GetTempPath() + "\\PDF_Attachments\\";
        /// <summary>
        /// ListSubFolders fills this with a top-level folder and all of its descendants. The MBOX
        /// block reads it once and then swaps in a new empty collection. It is an instance field
        /// that lives across calls, so without that reset the next folder's temporary PST would
        /// also take in the previous folder's folders.
        /// </summary>
        ExchangeFolderInfoCollection fc = new ExchangeFolderInfoCollection();

        /// <summary>
        /// btn_pause_Click and btn_stop_Click write these on the UI thread, and the worker's loops
        /// read them. Nothing in the form sets stop back to false. After Stop, every loop that
        /// tests the flag leaves at its first check, for this user and for every following one,
        /// while the format blocks still create their directories and show their completion boxes.
        /// </summary>
        bool pause = false, stop = false;

        /// <summary>
        /// InitializeComponent only builds the controls and wires the handlers, so nothing runs
        /// until the form is shown and frm_backup_csv_status_Load starts the worker.
        /// </summary>
        public frm_backup_csv_status()
        {
            InitializeComponent();
        }

        private void frm_backup_csv_status_Load(object sender, EventArgs e)
        {
            // The worker sets Text, Minimum, Maximum and Value on this form's controls directly.
            // Turning the cross-thread check off stops the InvalidOperationException such calls
            // raise when a debugger is attached. The property is static, so it applies to every
            // control in the process from here on.
            CheckForIllegalCrossThreadCalls = false;
            try
            {
                // Starts DoWork on a thread-pool thread and returns at once. RunWorkerAsync throws
                // InvalidOperationException if the worker is already busy. The empty catch below
                // swallows that and any other error from these lines, and leaves the form as it
                // is.
                backgroundWorker1.RunWorkerAsync();

                // Processes pending window messages so the form can paint its labels and bars
                // before Load returns and the worker starts changing them.
                System.Windows.Forms.Application.DoEvents();

                timer1.Start();
                global_var.wait = true;
            }
            catch
            { }
        }

        private void btn_stop_Click(object sender, EventArgs e)
        {
            // Cancel leaves the backup running untouched; only OK goes on to request the stop.
            DialogResult ds = MessageBox.Show("Do you want to stop?", "Office365 Backup and Restore", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (ds == DialogResult.OK)
            {

                // WorkerSupportsCancellation is set in InitializeComponent, so CancelAsync only
                // raises CancellationPending, and DoWork never reads it. The stop flag on the next
                // line is what the loops check. The run ends once DoWork has unwound out of them,
                // and RunWorkerCompleted_1 then fires.
                backgroundWorker1.CancelAsync();
                stop = true;

            }


        }

        /// <summary>
        /// Recursively copies the mail below folderInfo into the PST folder pst_folder, one PST
        /// folder per mailbox folder, with the same display name. It recurses only where the server
        /// reports child folders. The message counter and the item bar restart for every subfolder.
        /// </summary>
        private void pst_convert(FolderInfo pst_folder, ExchangeFolderInfo folderInfo, PersonalStorage personalStorage, IEWSClient client)
        {


            FolderInfo fld1;
            // One server call for each folder visited. The list of children comes from the server,
            // while the recursion at the end of each pass depends on subfolder.ChildFolderCount.
            ExchangeFolderInfoCollection subfolders = client.ListSubFolders(folderInfo.Uri);
            // pst_folder is overwritten with the current child on every pass, so parent_folder
            // keeps the parent that each subfolder is looked up in and added to.
            FolderInfo parent_folder = pst_folder;

            foreach (var subfolder in subfolders)
            {
                int count = 0;

                // Checked once per subfolder before any server call, so Stop skips the remaining
                // siblings. The method then returns to its caller, whose own loop breaks on the
                // same flag.
                if (stop)
                {
                    break;
                }

                // The child is looked up by display name first. Two sibling folders with the same
                // name in the mailbox therefore end up in one PST folder, with the second folder's
                // messages added after the first's.
                fld1 = parent_folder.GetSubFolder(subfolder.DisplayName);

                if (fld1==null)
                {
                    pst_folder = parent_folder.AddSubFolder(subfolder.DisplayName);
                }
                else
                {
                    // A second lookup by the same name. It returns the folder that the null test
                    // above already found.
                    pst_folder = parent_folder.GetSubFolder(subfolder.DisplayName);
                }
                
                
                    // Both labels are built from the PST folder path, not from the mailbox path.
                    // RetrieveFullPath gives the folder's path inside the PST, shown after the
                    // user name, and for the destination after save_path as well.
                    lbl_srcpath.Text = global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                    lbl_destnspath.Text = global_var.save_path + global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                    System.Windows.Forms.Application.DoEvents();

                    ExchangeMessageInfoCollection messages = null;
                    // With the date filter on, only messages whose internal date lies between
                    // global_var.frmdt and global_var.todt are listed. Without it ListMessages
                    // returns the whole folder. The same query is built in every helper that reads
                    // chkdate.
                    if (global_var.chkdate)
                    {
                        ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                        builder.InternalDate.Before(global_var.todt);
                        builder.InternalDate.Since(global_var.frmdt);

                        MailQuery query = builder.GetQuery();

                        messages = client.ListMessages(subfolder.Uri,query,false);
                    }
                    else
                    {
                        messages = client.ListMessages(subfolder.Uri);
                    }
                prgrsbr_backup.Minimum = 0;
                // The bar's range is this folder's message count, and count rises by one per
                // message, so Value never passes Maximum. A folder with no messages gets Maximum
                // 0, and the loop below does nothing.
                prgrsbr_backup.Maximum = messages.Count;
                    foreach (ExchangeMessageInfo message in messages)
                    {
                        // Stop ends this message loop, but the child recursion and DoEvents below
                        // still run for this subfolder. The child call then breaks at its own
                        // first stop test.
                        if (stop)
                        {
                            break;
                        }
                        // While paused, the worker spins here calling DoEvents until
                        // btn_pause_Click sets pause back to false on the UI thread. A Stop
                        // pressed during the pause is only seen at the next message, after Pause
                        // has been released.
                        while (pause)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        // The fetch sits outside the try below, so a message that cannot be
                        // fetched is not skipped. The exception leaves pst_convert and every
                        // caller up to DoWork.
                        MailMessage messageInfo = client.FetchMessage(message.UniqueUri);
                    try
                    {
                        // A message that fails to convert or add is skipped silently but still
                        // counted in the item count and bar.
                        pst_folder.AddMessage(MapiMessage.FromMailMessage(messageInfo));
                    }
                    catch
                    { }

                    count++;
                    lbl_itmcnt.Text = Convert.ToString(count);
                    prgrsbr_backup.Value = count;

                    }

                    // Recurses with pst_folder, which now holds the PST copy of this subfolder.
                    // The grandchildren are therefore created inside it, and the PST keeps the
                    // mailbox hierarchy.
                    if (subfolder.ChildFolderCount > 0)
                    {
                        pst_convert(pst_folder, subfolder, personalStorage, client);
                    }

                    System.Windows.Forms.Application.DoEvents();
                }
        }



        /// <summary>
        /// Runs on the worker thread. For each id in global_var.user_ids it runs every enabled
        /// format in a fixed order: PST, MSG, EML, EMLX, MBOX, PDF. Each block sets
        /// global_var.save_path before calling its helpers, which read it. Each block ends with its
        /// own completion box, so 3 users with 2 formats show 6 boxes. An exception not caught inside a block leaves
        /// DoWork and ends the whole run; RunWorkerCompleted_1 still runs afterwards.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Users are processed one after another in list order. An empty list makes DoWork
            // return at once, and RunWorkerCompleted_1 then hides the form. Every user goes
            // through the same client from global_var, which is asked for that user's mailbox by
            // id.
            foreach (var user_id in global_var.user_ids)
            {
                
                lbl_usrid.Text = user_id;

                #region Create pst File Code

                if (global_var.pst_chk == true)
                {
                    lbl_selectoptn.Text = "PST";

                    string folderName = user_id;
                    // The path is relative, so this creates a directory named after the user id in
                    // the process's current directory. It is separate from the output tree created
                    // on the next lines.
                    System.IO.Directory.CreateDirectory(folderName);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\PST\\");
                    // save_path is shared through global_var. The PST file name and the labels
                    // below are built on it, and each later format block overwrites it with its
                    // own subfolder.
                    global_var.save_path = global_var.output + global_var.output_name + "\\PST\\";

                    // Create an Outlook PersonalStorage
                    PersonalStorage personalStorage = PersonalStorage.Create(global_var.save_path + user_id + ".pst", FileFormatVersion.Unicode);

                    ExchangeMailboxInfo mailboxInfo = null;
                    FolderInfo pst_folder = null;

                    mailboxInfo = global_var.client.GetMailboxInfo(user_id);

                    // Only the folders directly below the mailbox root are listed here. Deeper
                    // folders are reached through pst_convert.
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);//Subfolders in "Root Mailbox" folder


                    prgrsbr_overall.Minimum = 0;
                    // The overall bar counts top-level folders. j rises once for every folder,
                    // skipped ones included, so with 12 folders the bar ends at 12 of 12.
                    prgrsbr_overall.Maximum = folderInfoCollection.Count;
                    int j = 0;

                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();

                    foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)
                    {
                        lbl_foldernm.Text = folderInfo.DisplayName;
                        // These are case-sensitive substring tests, unlike the exact-name tests in
                        // the other formats. Folders named "Contacts", "Calendar" or "Files" are
                        // skipped, and so is any folder whose name only contains one of those
                        // words, such as "Old Calendar". A folder named "calendar" in lower case
                        // is kept.
                        if (!folderInfo.DisplayName.Contains("Contact"))
                        {
                            if (!folderInfo.DisplayName.Contains("Calendar"))
                            {
                                if (!folderInfo.DisplayName.Contains("Files"))
                                {
                                   
                                    int i = 0;
                                    // An existing top-level PST folder with the same name is
                                    // reused, so duplicate top-level names merge just as they do
                                    // in pst_convert.
                                    pst_folder = personalStorage.RootFolder.GetSubFolder(folderInfo.DisplayName);
                                    if (pst_folder == null)
                                    {
                                        lbl_foldernm.Text = folderInfo.DisplayName;
                                        pst_folder = personalStorage.RootFolder.AddSubFolder(folderInfo.DisplayName);
                                    }
                                        lbl_srcpath.Text = global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                                        lbl_destnspath.Text = global_var.save_path + global_var.user_name + "\\" + pst_folder.RetrieveFullPath();
                                        System.Windows.Forms.Application.DoEvents();

                                        ExchangeMessageInfoCollection messages = null;
                                        if (global_var.chkdate)
                                        {
                                            ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                                            builder.InternalDate.Before(global_var.todt);
                                            builder.InternalDate.Since(global_var.frmdt);

                                            MailQuery query = builder.GetQuery();

                                            messages = global_var.client.ListMessages(folderInfo.Uri, query, false);
                                        }
                                        else
                                        {
                                            messages = global_var.client.ListMessages(folderInfo.Uri);
                                        }
                                        prgrsbr_backup.Minimum = 0;
                                        prgrsbr_backup.Maximum = messages.Count;
                                        // The same steps per message as in pst_convert: stop ends
                                        // the folder, pause waits, a failed fetch is not caught,
                                        // and a failed AddMessage is skipped but still counted.
                                        foreach (ExchangeMessageInfo message in messages)
                                    {
                                        if (stop)
                                        {
                                            break;
                                        }
                                        while (pause)
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                        }

                                        MailMessage messageInfo = global_var.client.FetchMessage(message.UniqueUri);
                                        try
                                        {
                                            pst_folder.AddMessage(MapiMessage.FromMailMessage(messageInfo));
                                        }
                                        catch
                                        { }

                                        i++;
                                        lbl_itmcnt.Text = Convert.ToString(i);
                                        prgrsbr_backup.Value = i;
                                      
                                    }

                                        if (folderInfo.ChildFolderCount > 0)
                                    {
                                        // pst_convert receives the PST folder for this top-level
                                        // folder and walks the mailbox subtree below it.
                                        pst_convert(pst_folder, folderInfo, personalStorage, global_var.client);
                                    }
                                }
                            }
                        }
                        j++;
                        prgrsbr_overall.Value = j;
                    }
                    // The PST must be closed here. The split code below reads its length from
                    // disk, reopens it with PersonalStorage.FromFile and finally deletes it.
                    personalStorage.Dispose();

                    if (global_var.split == true)
                    {
                        long part_size;
                        long pst_size = new FileInfo(global_var.save_path + user_id + ".pst").Length;

                        if (global_var.split_size.Contains("MB"))
                        {
                            // split_size is text such as "500 MB". Replace turns it into "500 ",
                            // Convert.ToInt32 accepts the trailing space, and the result is 500 ×
                            // 1048576 = 524288000 bytes. The cast to long happens before the
                            // multiply, so "4 GB" gives 4294967296 without overflowing int.
                            part_size = (long)Convert.ToInt32(global_var.split_size.Replace(" MB", " ")) * 1048576;
                        }
                        else if (global_var.split_size.Contains("GB"))
                        {
                            part_size = (long)Convert.ToInt32(global_var.split_size.Replace(" GB", " ")) * 1073741824;
                        }
                        else
                        {
                            // Any other unit text leaves part_size at 0. A file length is never
                            // negative, so the size test below then always passes.
                            part_size = 0;
                        }
                        // A PST smaller than one part is left whole. Otherwise it is split into
                        // parts of part_size in save_path, and the original file is then deleted.
                        if (pst_size >= part_size)
                        {

                            string filePath = global_var.save_path + user_id + ".pst";

                            using (PersonalStorage pst = PersonalStorage.FromFile(filePath))
                            {
                                // Specify pst size either equal to or greater than MinSplittingFileSizeInKB and 
                                // constituent pst files will be overwritten at outFolderPath
                                pst.SplitInto(part_size, global_var.save_path);
                            }

                            // The delete runs after the using block has disposed the reopened PST,
                            // so the file is no longer held open.
                            System.IO.File.Delete(global_var.save_path + user_id + ".pst");
                        }
                    }
                    // Shown from the worker thread. DoWork waits here until the box is dismissed
                    // and then goes on to the next format for the same user.
                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                #endregion

                
                #region Create msg File code

                if (global_var.msg_chk == true)
                {
                    lbl_selectoptn.Text = "MSG";
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MSG");
                    // From here on, save_path points at the MSG tree. ListMessagesInFolder reads
                    // it to build every file path.
                    global_var.save_path = global_var.output + global_var.output_name + "\\MSG\\";

                    string folderName = user_id;
                    System.IO.Directory.CreateDirectory(global_var.save_path + folderName);

                    ExchangeMailboxInfo mailboxInfo = global_var.client.GetMailboxInfo(user_id);
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);//Subfolders in "Root Mailbox" folder

                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();
                    // j starts at 1 so the bar shows a folder's position before that folder is
                    // processed. With 8 folders, the first sets Value 1 and the last sets 8, which
                    // equals Maximum. Skipped folders still advance j.
                    int j = 1;
                    foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                    {
                        if (stop)
                        {
                            break;
                        }
                        // These are exact, case-sensitive name matches, unlike the PST block's
                        // Contains tests. Only folders named exactly "Calendar", "Contacts" or
                        // "Files" are skipped.
                        if (folderInfo.DisplayName == "Calendar")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Contacts")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Files")
                        { j++; continue; }
                        lbl_srcpath.Text = user_id + "\\" + folderInfo.DisplayName;
                        lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                        lbl_foldernm.Text = folderInfo.DisplayName;
                            prgrsbr_overall.Minimum = 0;
                            prgrsbr_overall.Maximum = folderInfoCollection.Count;
                        prgrsbr_overall.Value = j;
                        // Reset before each folder. The helper resets it again and then sets it as
                        // it counts messages.
                        global_var.count_val = 0;
                            // folderName, the user id, is passed as the root. Messages therefore
                            // land under save_path\<user id>\<folder>\, with nested folders below
                            // that.
                            ListMessagesInFolder(global_var.client, folderInfo, folderName, user_id);

                        j++;

                    }

                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                #endregion

                
                #region Create eml File Code

                if (global_var.eml_chk == true)
                {
                    lbl_selectoptn.Text = "EML";

                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\EML");
                    // From here on, save_path points at the EML tree, which
                    // emlListMessagesInFolder builds every path from.
                    global_var.save_path = global_var.output + global_var.output_name + "\\EML\\";

                    string folderName = user_id;
                    System.IO.Directory.CreateDirectory(global_var.save_path + folderName);

                    

                    ExchangeMailboxInfo mailboxInfo = global_var.client.GetMailboxInfo(user_id);
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);
                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();
                    int j = 1;
                    foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                    {
                        if (stop)
                        {
                            break;
                        }

                        if (folderInfo.DisplayName == "Calendar")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Contacts")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Files")
                        { j++; continue; }
                        lbl_srcpath.Text = user_id + "/" + folderInfo.DisplayName;
                        lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;


                        prgrsbr_overall.Minimum = 0;
                        prgrsbr_overall.Maximum = folderInfoCollection.Count;
                        prgrsbr_overall.Value = j;
                        // Same flow as the MSG block but writing .eml files through
                        // emlListMessagesInFolder. That helper shows errors from its subfolder
                        // walk in a box instead of swallowing them.
                        emlListMessagesInFolder(global_var.client, folderInfo, folderName, user_id);



                        j++;

                    }
                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                #endregion

                   
                #region Create emlx File Code

                if (global_var.emlx_chk == true)
                {
                    lbl_selectoptn.Text = "EMLX";

                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\EMLX");
                    // save_path now points at the EMLX tree, and emlxListMessagesInFolder builds
                    // every path from it.
                    global_var.save_path = global_var.output + global_var.output_name + "\\EMLX\\";

                    string folderName = user_id;
                    System.IO.Directory.CreateDirectory(global_var.save_path + folderName);

                    ExchangeMailboxInfo mailboxInfo = global_var.client.GetMailboxInfo(user_id);
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);
                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();
                    // Here the range is set once before the loop, whereas the MSG, EML and PDF
                    // blocks set it again for every folder.
                    prgrsbr_overall.Maximum = folderInfoCollection.Count;
                    prgrsbr_overall.Minimum = 0;
                    int j = 1;
                    foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                    {
                        if (stop)
                        {
                            break;
                        }

                        if (folderInfo.DisplayName == "Calendar")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Contacts")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Files")
                        { j++; continue; }
                        lbl_srcpath.Text = user_id + "/" + folderInfo.DisplayName;
                        lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                        prgrsbr_overall.Value = j;
                        // emlxListMessagesInFolder exports this folder and then recurses into its
                        // children with the same naming rules.
                        emlxListMessagesInFolder(global_var.client, folderInfo, folderName, user_id);
                        

                        j++;
                    }
                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                #endregion
                
                #region Create mbox File Code

                if (global_var.mbox_chk == true)
                {
                    // Each top-level folder goes through a temporary PST. Backup (with the date
                    // filter, the messages in range) writes <folder>.pst into the user's MBOX
                    // directory, MailboxConverter turns it into <folder>.mbox beside it, and the
                    // PST is then deleted. Folder display names are used as file names unchanged.
                    lbl_selectoptn.Text = "MBOX";

                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MBOX");

                    string folderName = user_id;
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\MBOX\\" + folderName);
                    // savePath is local, and this block never changes global_var.save_path. The
                    // MBOX route writes its files directly here instead of going through a
                    // per-message helper.
                    String savePath = global_var.output + global_var.output_name + "\\MBOX\\" + folderName + "\\";

                    ExchangeMailboxInfo mailboxInfo = global_var.client.GetMailboxInfo(user_id);
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);
                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();
                    prgrsbr_overall.Maximum = folderInfoCollection.Count;


                    if (global_var.chkdate)
                    {
                        ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                        builder.InternalDate.Before(global_var.todt);
                        builder.InternalDate.Since(global_var.frmdt);

                        MailQuery query = builder.GetQuery();
                        int j = 1;
                        // dup_c counts only the folders that get past the skip tests. After each
                        // folder walk it is copied into count_val.
                        int dup_c = 0;
                        foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                        {
                            if (stop)
                            {
                                break;
                            }
                            if (folderInfo.DisplayName == "Calendar")
                            { j++; continue; }
                            if (folderInfo.DisplayName == "Contacts")
                            { j++; continue; }
                            if (folderInfo.DisplayName == "Files")
                            { j++; continue; }

                            lbl_srcpath.Text = user_id + "/" + folderInfo.DisplayName;
                            lbl_destnspath.Text = global_var.output + global_var.output_name + "\\MBOX\\" + folderInfo.DisplayName;
                            lbl_foldernm.Text = folderInfo.DisplayName;
                            prgrsbr_overall.Minimum = 0;
                            prgrsbr_overall.Maximum = folderInfoCollection.Count;
                            prgrsbr_overall.Value = j;
                            global_var.count_val = 0;
                            // Walks the folder and its subfolders into fc and drives the item bar with
                            // it. fc is backed up below and then replaced, so each top-level folder
                            // starts from an empty collection.
                            ListSubFolders(global_var.client, folderInfo);


                            // After the walk, count_val holds how many top-level folders were
                            // handled before this one: 0 for the first folder that is not skipped,
                            // 1 for the next, and so on.
                            global_var.count_val = dup_c;
                            dup_c++;
                            // The messages of fc within the date range are written to the
                            // temporary PST. An error is shown and the folder is skipped.
                            try
                            {
                                using (PersonalStorage filtered = PersonalStorage.Create(savePath + folderInfo.DisplayName + ".pst", FileFormatVersion.Unicode))
                                {
                                    FolderInfo filtered_folder = filtered.RootFolder.AddSubFolder(folderInfo.DisplayName);
                                    // Every folder in fc, meaning the top-level folder and all of
                                    // its descendants, is queried with the same date filter. All
                                    // matching messages go into the single PST folder named after
                                    // the top-level folder, so the resulting .mbox file has no
                                    // subfolder structure.
                                    foreach (ExchangeFolderInfo selected in fc)
                                        foreach (ExchangeMessageInfo message in global_var.client.ListMessages(selected.Uri, query, false))
                                            filtered_folder.AddMessage(MapiMessage.FromMailMessage(global_var.client.FetchMessage(message.UniqueUri)));
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                // fc is replaced in the error path too, so the failed folder's
                                // list does not spill into the next folder's PST.
                                fc = new ExchangeFolderInfoCollection();
                                j++;
                                continue;
                            }
                            fc = new ExchangeFolderInfoCollection();

                            // Writes mboxrd-format output to <folder>.mbox in the user's MBOX
                            // directory. Errors from here up to the delete are not caught, and
                            // they end the whole run through DoWork.
                            MboxStorageWriter destWriter = new MboxrdStorageWriter(savePath + folderInfo.DisplayName + ".mbox", false);
                            PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(savePath + folderInfo.DisplayName + ".pst", false);
                            MailboxConverter.ConvertPersonalStorageToMbox(pst, destWriter, null);

                            // The PST is disposed before the delete below, which would fail while
                            // the file is still open.
                            pst.Dispose();
                            destWriter.Dispose();

                            System.IO.File.Delete(savePath + folderInfo.DisplayName + ".pst");



                            j++;
                        }

                    }


                    else
                    {
                        int j = 1;
                        int dup_c = 0;
                        foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                        {
                            if (stop)
                            {
                                break;
                            }
                            if (folderInfo.DisplayName == "Calendar")
                            { j++; continue; }
                            if (folderInfo.DisplayName == "Contacts")
                            { j++; continue; }
                            if (folderInfo.DisplayName == "Files")
                            { j++; continue; }

                            lbl_srcpath.Text = user_id + "/" + folderInfo.DisplayName;
                            lbl_destnspath.Text = global_var.output + global_var.output_name + "\\MBOX\\" + folderInfo.DisplayName;
                            lbl_foldernm.Text = folderInfo.DisplayName;
                            prgrsbr_overall.Minimum = 0;
                            prgrsbr_overall.Maximum = folderInfoCollection.Count;
                            prgrsbr_overall.Value = j;
                            global_var.count_val = 0;
                            ListSubFolders(global_var.client, folderInfo);


                            global_var.count_val = dup_c;
                            dup_c++;


                            try
                            {
                                // Without a date filter, the client's Backup call writes all
                                // folders in fc to the temporary PST in one call, instead of
                                // fetching messages one by one as the date branch does.
                                global_var.client.Backup(fc, savePath + folderInfo.DisplayName + ".pst", BackupOptions.None);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                fc = new ExchangeFolderInfoCollection();
                                j++;
                                continue;
                            }
                            fc = new ExchangeFolderInfoCollection();



                            MboxStorageWriter destWriter = new MboxrdStorageWriter(savePath + folderInfo.DisplayName + ".mbox", false);
                            PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(savePath + folderInfo.DisplayName + ".pst", false);
                            // Same conversion and cleanup as in the date branch: the PST becomes
                            // <folder>.mbox and is then deleted.
                            MailboxConverter.ConvertPersonalStorageToMbox(pst, destWriter, null);
                            
                            pst.Dispose();
                            destWriter.Dispose();
                            

                            System.IO.File.Delete(savePath + folderInfo.DisplayName + ".pst");


                            j++;
                        }
                    }

                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                #endregion
                    

                #region Create Pdf File code

                if (global_var.pdf_chk == true)
                {
                    lbl_selectoptn.Text = "PDF";

                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name);
                    System.IO.Directory.CreateDirectory(global_var.output + global_var.output_name + "\\PDF");
                    // save_path now points at the PDF tree. emlListMessagesInFolder_html reads it
                    // for every output, attachment and merge path.
                    global_var.save_path = global_var.output + global_var.output_name + "\\PDF\\";
                  

                    string folderName = user_id;
                    System.IO.Directory.CreateDirectory(global_var.save_path + folderName);

                    ExchangeMailboxInfo mailboxInfo = global_var.client.GetMailboxInfo(user_id);
                    ExchangeFolderInfoCollection folderInfoCollection = global_var.client.ListSubFolders(mailboxInfo.RootUri);
                    lbl_foldercnt.Text = folderInfoCollection.Count.ToString();
                    prgrsbr_overall.Maximum = folderInfoCollection.Count;
                    int j = 1;
                    foreach (ExchangeFolderInfo folderInfo in folderInfoCollection)// list of all folders
                    {
                        if (stop)
                        {
                            break;
                        }
                        if (folderInfo.DisplayName == "Calendar")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Contacts")
                        { j++; continue; }
                        if (folderInfo.DisplayName == "Files")
                        { j++; continue; }
                        lbl_srcpath.Text = user_id + "/" + folderInfo.DisplayName;
                        lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
                        lbl_foldernm.Text = folderInfo.DisplayName;
                        prgrsbr_overall.Minimum = 0;
                        prgrsbr_overall.Maximum = folderInfoCollection.Count;


                        prgrsbr_overall.Value = j;
                        global_var.count_val = 0;
                        // Each top-level folder is exported before its subfolders, and also merged
                        // when email_optn_all is off. The helper then recurses with the same
                        // flags.
                        emlListMessagesInFolder_html(global_var.client, folderInfo, folderName, user_id);



                        j++;

                    }
                    // With email_att_embed on, the per-user Attachments folder is removed at the
                    // end.
                    // Directory.Delete without the recursive flag throws IOException if a
                    // subdirectory is still inside.
                    if (global_var.email_att_embed == true)
                    {
                        if (System.IO.Directory.Exists(global_var.save_path + folderName + "\\Attachments"))
                        {
                            // emlListMessagesInFolder_html creates an Attachments directory under
                            // every root it is given. Only the one directly under the user id is
                            // emptied and removed here.
                            string[] files_del = Directory.GetFiles(global_var.save_path + folderName + "\\Attachments\\");

                            foreach (string file in files_del)
                            {
                                System.IO.File.Delete(file);
                            }

                            System.IO.Directory.Delete(global_var.save_path + folderName + "\\Attachments");
                        }
                    }

                    MessageBox.Show("Backup process is compeleted", "Office 365 Backup & Restore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                #endregion

                }
            }



        //helper method to recursively list messages in all subfolders of the current folders
        private void ListMessagesInFolder(IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder, string user_id)
        {
            int i = 0;
            StringBuilder subject_val1 = new StringBuilder();
            String destnFolder = rootFolder + "\\" + folderInfo.DisplayName;
            System.IO.Directory.CreateDirectory(global_var.save_path + destnFolder);
            // exportPath ends with a separator so that file names can be appended to it directly.
            string exportPath = global_var.save_path + destnFolder + "\\";

            ExchangeMessageInfoCollection msg_col;

            if (global_var.chkdate)
            {
                ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                builder.InternalDate.Before(global_var.todt);
                builder.InternalDate.Since(global_var.frmdt);

                MailQuery query = builder.GetQuery();
                msg_col = client.ListMessages(folderInfo.Uri, query, false);
            }
            else
            {
                msg_col = client.ListMessages(folderInfo.Uri);

            }

            int j = 1;
            i = 0;
            lbl_srcpath.Text = destnFolder;
            lbl_destnspath.Text = global_var.save_path + folderInfo.DisplayName;
            lbl_foldernm.Text = folderInfo.DisplayName;
            global_var.count_val = 0;
            prgrsbr_backup.Minimum = 0;
            // Count() here is the LINQ extension. The bar's range is the number of messages listed
            // for this folder, and i below reaches at most that number.
            prgrsbr_backup.Maximum =  msg_col.Count();
            lbl_itmcnt.Text = "0";
            foreach (ExchangeMessageInfo message in msg_col)
            {
                // While paused, the worker spins here until pause is cleared. stop is tested
                // afterwards, so a Stop pressed during a pause takes effect once Pause is
                // released.
                while (pause)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (stop)
                {
                    break;
                }
                try
                {

                    // Builds the file-name stem from the subject, keeping only ASCII letters and
                    // digits, '.', '_', ' ' and '-'. "Re: Q3 plan/v2!" becomes "Re Q3 planv2". A
                    // subject with none of these characters gives an empty stem, saved as ".msg".
                    // A null subject throws here, and the catch below skips the message without
                    // counting it.
                    foreach (var chr in message.Subject)
                    {
                        if ((chr >= '0' && chr <= '9') || (chr >= 'A' && chr <= 'Z') || (chr >= 'a' && chr <= 'z') || (chr == '.' || chr == '_' || chr == ' ' || chr == '-'))
                        {
                            subject_val1.Append(chr);
                        }
                    }

                    

                    // Exactly one naming pattern applies, chosen by the exact text of
                    // global_var.cmb_chk. If no branch matches, nothing is saved, but the message
                    // is still counted below.
                    if (global_var.msg_chk == true && global_var.cmb_chk == "Subject")
                    {

                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        int i1 = 0;
                        // Name clashes get a numbered suffix. If "Report.msg" exists, the loop
                        // tries "Report(1).msg", then "Report(2).msg", and saves under the first
                        // free name, so earlier files are not overwritten.
                        if (File.Exists(exportPath + subject_val1.ToString() + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + subject_val1.ToString() + ".msg");
                        }

                        j++;
                        // Each branch clears the stem after saving so the next subject starts
                        // empty. The catch below does the same when a message fails.
                        subject_val1.Clear();



                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // In a custom format string, '/' stands for the current culture's date
                        // separator, so the text may already use '-' or '.'. The Replace only
                        // turns any '/' or '\' into '-', characters a file name cannot hold.
                        string s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + ".msg");
                        }

                        j++;

                        subject_val1.Clear();
                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        // The "From" part of these names is user_id, the mailbox id passed down from
                        // DoWork, not the message's sender.
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".msg");
                        }
                        j++;
                        subject_val1.Clear();


                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // Same shape as the previous branch, but the date part is written year
                        // first.
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".msg");
                        }

                        j++;

                        subject_val1.Clear();

                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg");
                        }
                        j++;
                        subject_val1.Clear();

                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // The date leads the name here and is written year first, so within one
                        // folder these files sort by date when listed by name.
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg");
                        }

                        j++;

                        subject_val1.Clear();

                    }

                    else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // Month first, so when listed by name these files group by month across
                        // years rather than running in date order.
                        String s_d1 = msg.Date.ToString("MM/dd/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".msg");
                        }

                        j++;

                        subject_val1.Clear();
                    }
                    else if (global_var.msg_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // Date first and no user id: the name is just the year-first date, a dash
                        // and the subject stem.
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + ".msg"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".msg");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + ".msg");
                        }

                        j++;

                        subject_val1.Clear();

                    }
                    // count_val is set before the increment, so it holds the number of messages
                    // finished before this one. After the increment, i equals the number done and
                    // drives both the bar and the label.
                    global_var.count_val = i;
                    i++;
                    prgrsbr_backup.Value = i;
                    lbl_itmcnt.Text = i.ToString();
                }
                catch
                { subject_val1.Clear(); }

            }//backup of each message in the current folder is complete; now back up its sub folders

            try
            {
                // Child folders are handled after this folder's own messages, depth first. Any
                // exception from listing them, or from a nested call outside its own message loop,
                // is swallowed here, and the rest of that subtree is skipped without notice.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subfoldercoll = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subfolder in subfoldercoll)
                    {
                        if (stop)
                        {
                            break;
                        }
                        // Passing destnFolder as the new root makes the child's directory nest
                        // inside this folder's directory.
                        ListMessagesInFolder(client, subfolder, destnFolder, user_id);
                    }
                }
            }
            catch (Exception ex) { }
        }

        private void emlxListMessagesInFolder(IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder, string user_id)
        {
            int i = 0;
            StringBuilder subject_val1 = new StringBuilder();
            // Same path nesting as in ListMessagesInFolder, under the EMLX tree that save_path
            // points at.
            String destnFolder = rootFolder + "\\" + folderInfo.DisplayName;
            System.IO.Directory.CreateDirectory(global_var.save_path + destnFolder);
            string exportPath = global_var.save_path + destnFolder + "\\";


            ExchangeMessageInfoCollection msg_col;

            if (global_var.chkdate)
            {
                ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                builder.InternalDate.Before(global_var.todt);
                builder.InternalDate.Since(global_var.frmdt);

                MailQuery query = builder.GetQuery();
                msg_col = client.ListMessages(folderInfo.Uri, query, false);
            }
            else
            {
                msg_col = client.ListMessages(folderInfo.Uri);

            }

            int j = 1;
            i = 0;
            lbl_srcpath.Text = destnFolder;
            // The destination label shows the full export directory here, while the MSG helper
            // shows save_path plus the folder name.
            lbl_destnspath.Text = exportPath;
            lbl_foldernm.Text = folderInfo.DisplayName;
            global_var.count_val = 0;
            prgrsbr_backup.Minimum = 0;
            prgrsbr_backup.Maximum = msg_col.Count();
            lbl_itmcnt.Text = "0";
            foreach (ExchangeMessageInfo message in msg_col)
            {
                while (pause)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (stop)
                {
                    break;
                }
                try
                {

                    // Same subject filtering as in the MSG helper. A null subject throws and is
                    // caught below, which skips the message without counting it.
                    foreach (var chr in message.Subject)
                    {
                        if ((chr >= '0' && chr <= '9') || (chr >= 'A' && chr <= 'Z') || (chr >= 'a' && chr <= 'z') || (chr == '.' || chr == '_' || chr == ' ' || chr == '-'))
                        {
                            subject_val1.Append(chr);
                        }
                    }

                    // The same naming branches as in ListMessagesInFolder, keyed on emlx_chk and
                    // the exact cmb_chk text, with the .emlx extension.
                    if (global_var.emlx_chk == true && global_var.cmb_chk == "Subject")
                    {

                        MailMessage msg1 = client.FetchMessage(message.UniqueUri);
                        int i1 = 0;
                        // Same clash handling: a "(n)" suffix with the lowest free n.
                        if (File.Exists(exportPath + subject_val1.ToString() + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg1.Save(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg1.Save(exportPath + subject_val1.ToString() + ".emlx");
                        }

                        j++;

                        subject_val1.Clear();
                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + ".emlx");
                        }

                        j++;

                        subject_val1.Clear();
                    }

                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        // The leading part of the name is the mailbox user id passed down from
                        // DoWork, as in the MSG helper.
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".emlx");
                        }
                        j++;
                        subject_val1.Clear();


                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".emlx");
                        }



                        j++;

                        subject_val1.Clear();

                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx");
                        }
                        j++;
                        subject_val1.Clear();

                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx");
                        }
                        j++;

                        subject_val1.Clear();

                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        // Month-first date, with separators turned into '-' just as in the other
                        // patterns.
                        String s_d1 = msg.Date.ToString("MM/dd/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".emlx");
                        }
                        j++;
                        subject_val1.Clear();



                    }
                    else if (global_var.emlx_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + ".emlx"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".emlx");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + ".emlx");
                        }
                        j++;
                        subject_val1.Clear();

                    }
                    // Same counting as in the MSG helper: count_val trails i by one, and i feeds
                    // the bar and the label.
                    global_var.count_val = i;
                    i++;
                    prgrsbr_backup.Value = i;
                    lbl_itmcnt.Text = i.ToString();


                }
                catch
                { subject_val1.Clear(); }


            }

            try
            {
                // Children are walked after this folder's messages, with destnFolder as their
                // root.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subfoldercoll = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subfolder in subfoldercoll)
                    {
                        if (stop)
                        {
                            break;
                        }
                        emlxListMessagesInFolder(client, subfolder, destnFolder, user_id);
                    }
                }
            }

            catch (Exception ex)
            {
                // Unlike the MSG helper, an error while walking child folders is shown in a box
                // from the worker thread. The remaining children of this folder are skipped.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// PDF export for one folder and, recursively, its subfolders. Each message is rendered to
        /// HTML in a temp folder, read back, and converted from an HTML string to PDF with NReco.
        /// The PDF is written to exportPath with the same "(n)" collision suffix as the other
        /// formats. Attachments depend on two flags. With email_att_embed false they are saved
        /// only under the Attachments folder. With email_att_embed true a copy also goes to tmp;
        /// email_optn_all true then embeds them into that message's PDF, while email_optn_all false
        /// also saves them under Attachments for the folder-level merge.
        /// </summary>
        private void emlListMessagesInFolder_html(IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder, string user_id)
        {
            int i = 0;
            StringBuilder subject_val1 = new StringBuilder();
            String destnFolder = rootFolder + "\\" + folderInfo.DisplayName;
            // The HTML for each message goes to a temp tree that mirrors destnFolder, so each
            // folder path gets its own temp directory.
            System.IO.Directory.CreateDirectory(Path.GetTempPath() + "Office365HTML\\" + destnFolder);
            System.IO.Directory.CreateDirectory(global_var.save_path + destnFolder);
            string exportPath = global_var.save_path + destnFolder + "\\";
            // path_backup is the parent of this folder's output directory. mrg_pdf writes the
            // merged <folder>.pdf there, next to the directory it merges.
            string path_backup = global_var.save_path + rootFolder;
            string exportPath1 = exportPath;

            string rootpath = global_var.output + global_var.output_name + "Attachments\\";

            DirectoryInfo di_temp = System.IO.Directory.CreateDirectory(Path.GetTempPath() + "Office365HTML\\");
            string root_dir = Path.GetTempPath() + "Office365HTML\\" + destnFolder + "\\";

            // The Attachments directory sits under rootFolder, which is the parent. For a
            // top-level folder it is save_path\<user id>\Attachments. For a child of Inbox it is
            // save_path\<user id>\Inbox\Attachments, shared with Inbox's other children.
            System.IO.Directory.CreateDirectory(global_var.save_path + rootFolder + "\\Attachments");
            String att_path = global_var.save_path + rootFolder + "\\Attachments\\";

            System.IO.Directory.CreateDirectory(Path.GetTempPath() + "PDF_Attachments\\");
            String att_path1 = Path.GetTempPath() + "PDF_Attachments\\";

            // Files left in the temp attachment folder by earlier messages or folders are removed
            // before this folder starts. Only files are deleted; any subdirectories stay.
            if (Directory.Exists(Path.GetTempPath() + "PDF_Attachments"))
            {
                string[] files_del = Directory.GetFiles(Path.GetTempPath() + "PDF_Attachments\\");

                foreach (string file in files_del)
                {
                    System.IO.File.Delete(file);
                }
            }


            ExchangeMessageInfoCollection msg_col = null;

            if (global_var.chkdate)
            {
                ExchangeQueryBuilder builder = new ExchangeQueryBuilder();
                builder.InternalDate.Before(global_var.todt);
                builder.InternalDate.Since(global_var.frmdt);

                MailQuery query = builder.GetQuery();
                msg_col = client.ListMessages(folderInfo.Uri, query, false);
            }
            else
            {
                msg_col = client.ListMessages(folderInfo.Uri);

            }

            int j = 1;
            int k = 0;
            i = 0;
            lbl_srcpath.Text = destnFolder;
            lbl_destnspath.Text = exportPath;
            lbl_foldernm.Text = folderInfo.DisplayName;
            global_var.count_val = 0;
            prgrsbr_backup.Minimum = 0;
            prgrsbr_backup.Maximum = msg_col.Count();
            lbl_itmcnt.Text = "0";
            // Same pause, stop and per-message try pattern as the other helpers. Here the fetch is
            // inside the try, so a message that cannot be fetched is skipped and not counted.
            foreach (ExchangeMessageInfo message in msg_col)
            {
                while (pause)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (stop)
                {
                    break;
                }
                try
                {

                    foreach (var chr in message.Subject)
                    {
                        if ((chr >= '0' && chr <= '9') || (chr >= 'A' && chr <= 'Z') || (chr >= 'a' && chr <= 'z') || (chr == '.' || chr == '_' || chr == ' ' || chr == '-'))
                        {
                            subject_val1.Append(chr);
                        }
                    }



                    MailMessage msg1 = client.FetchMessage(message.UniqueUri);
                    // Attachment names are cut down to their last path segment, without colons,
                    // before any save. A name like "C:\docs\a.txt" is written as "a.txt".
                    foreach (Attachment attch in msg1.Attachments)
                    {
                        attch.Name = attachment_file_name(attch.Name);
                    }
                    // Every branch uses these same options. The HTML carries the header block with
                    // full addresses, an Outlook-like layout and any calendar event in the
                    // message.
                    HtmlSaveOptions so1 = new HtmlSaveOptions { HtmlFormatOptions = HtmlFormatOptions.WriteHeader | HtmlFormatOptions.WriteCompleteEmailAddress | HtmlFormatOptions.DisplayAsOutlook | HtmlFormatOptions.RenderCalendarEvent };

                    if (global_var.pdf_chk == true && global_var.cmb_chk == "Subject")
                    {

                        string att_file_name = null;

                        // In the Subject pattern the temp HTML is named from the stem alone, so a
                        // later message with the same subject overwrites it. It is read back
                        // straight away, so each PDF still gets its own message. Most other
                        // patterns add j to the temp name instead.
                        msg1.Save(root_dir + subject_val1.ToString() + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        // The converter is given the HTML as a string, not as a file path, and
                        // returns the PDF as bytes.
                        var pdfBytes = htmlToPdf.GeneratePdf(content);



                        int i2 = 0;

                        // i2 records which clash suffix was used, so the attachment() call below
                        // opens the same PDF. With "Report.pdf" already present, this message goes
                        // to "Report(1).pdf", and attachment() gets the path ending in
                        // "Report(1)".
                        if (File.Exists(exportPath + subject_val1.ToString() + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + subject_val1.ToString() + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            File.WriteAllBytes(exportPath + subject_val1.ToString() + ".pdf", pdfBytes);
                        }

                        foreach (Attachment attch in msg1.Attachments)
                        {
                            // With email_att_embed false, attachments are kept only as loose files
                            // in the Attachments folder.
                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    // With email_att_embed on, every attachment is also saved into
                                    // tmp, where attachment() picks it up by name for embedding.
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    // att_file_name collects the saved names as "a.txt,b.png,".
                                    // The trailing comma yields an empty entry, which attachment()
                                    // skips.
                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";



                                }
                            }
                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {
                                    // k stays 0 throughout this method, so every call uses
                                    // tmp\attachment0.pdf as its working copy, which attachment()
                                    // deletes and recreates each time. An error here is shown in a
                                    // box and the message goes on to be counted.
                                    attachment(exportPath + subject_val1.ToString() + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                { MessageBox.Show(ex.Message); }
                            }
                        }
                        // j counts the messages handled in a matching branch. The temp HTML names
                        // in most of the later patterns use it.
                        j++;
                        subject_val1.Clear();



                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                    {
                        string att_file_name = null;
                        String s_d1 = msg1.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        // This pattern still names the temp HTML from the stem and the date, so
                        // same-subject messages on the same day share one temp file in turn.
                        msg1.Save(root_dir + subject_val1.ToString() + "-" + s_d1 + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + s_d1 + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        // The PDF name is the stem, a dash and the day-first date, with the usual
                        // "(n)" suffix on a clash.
                        if (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + subject_val1.ToString() + "-" + s_d1 + ".pdf", pdfBytes);

                        }

                        foreach (Attachment attch in msg1.Attachments)
                        {

                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }
                        }

                        // Embedding into this message's own PDF happens only with both flags on
                        // and at least one attachment. Otherwise the attachments wait in
                        // Attachments for the folder-level merge, or stay there as loose files.
                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + subject_val1.ToString() + "-" + s_d1 + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }

                        j++;
                        subject_val1.Clear();
                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                    {
                        string att_file_name = null;
                        String s_d1 = msg1.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        // From this branch on, j makes the temp HTML name unique within the
                        // folder, because it rises by one for each handled message.
                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        // The leading part is the mailbox user id passed down from DoWork, not the
                        // sender of the message.
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".pdf", pdfBytes);
                        }

                        foreach (Attachment attch in msg1.Attachments)
                        {

                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }
                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }


                        }
                        j++;
                        subject_val1.Clear();


                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                    {
                        string att_file_name = null;
                        // Year-first date, otherwise the same as the previous pattern.
                        String s_d1 = msg1.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".pdf", pdfBytes);
                        }



                        foreach (Attachment attch in msg1.Attachments)
                        {

                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }

                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }
                        j++;
                        subject_val1.Clear();
                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                    {
                        string att_file_name = null;
                        // Day-first date leading the name, followed by the user id and the stem.
                        String s_d1 = msg1.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            // The name without a suffix is used when no file with it exists yet.
                            System.IO.File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString()  + ".pdf", pdfBytes);
                        }
                        foreach (Attachment attch in msg1.Attachments)
                        {
                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }

                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {


                                    attachment(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }
                        j++;
                        subject_val1.Clear();

                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                    {
                        string att_file_name = null;
                        // Year-first date leading the name, so within one folder these PDFs sort
                        // by date when listed by name.
                        String s_d1 = msg1.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".pdf"))
                        {
                            i2 = 1;
                            while (System.IO.File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".pdf", pdfBytes);
                        }

                        foreach (Attachment attch in msg1.Attachments)
                        {
                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }

                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }
                        j++;
                        subject_val1.Clear();
                    }

                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                    {
                        string att_file_name = null;
                        // Month-first date leading the name, followed by the user id and the stem.
                        String s_d1 = msg1.Date.ToString("MM/dd/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".pdf", pdfBytes);
                        }

                        foreach (Attachment attch in msg1.Attachments)
                        {
                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }
                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }

                        j++;
                        subject_val1.Clear();
                    }
                    else if (global_var.pdf_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                    {
                        string att_file_name = null;
                        // Year-first date and the stem only, with no user id.
                        String s_d1 = msg1.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");


                        msg1.Save(root_dir + subject_val1.ToString() + "-" + j + ".html", so1);

                        string content = System.IO.File.ReadAllText(root_dir + subject_val1.ToString() + "-" + j + ".html");
                        var htmlToPdf = new HtmlToPdfConverter();
                        var pdfBytes = htmlToPdf.GeneratePdf(content);

                        int i2 = 0;

                        if (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + ".pdf"))
                        {
                            i2 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf"))
                                i2++;

                            File.WriteAllBytes(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i2 + ")" + ".pdf", pdfBytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(exportPath + s_d1 + "-" + subject_val1.ToString() + ".pdf", pdfBytes);
                        }


                        foreach (Attachment attch in msg1.Attachments)
                        {
                            if (global_var.email_att_embed == false)
                            {
                                attch.Save(att_path + attch.Name.Replace(":", ""));
                            }
                            else
                            {
                                if (global_var.email_att_embed == true)
                                {
                                    attch.Save(tmp + attch.Name.Replace(":", ""));

                                    if (global_var.email_optn_all == false)
                                    {
                                        attch.Save(att_path + attch.Name.Replace(":", ""));
                                    }

                                    att_file_name = att_file_name + attch.Name.Replace(":", "") + ",";


                                }
                            }
                        }

                        if (global_var.email_att_embed == true && global_var.email_optn_all == true)
                        {
                            if (msg1.Attachments.Count > 0)
                            {
                                try
                                {

                                    attachment(exportPath + s_d1 + "-" + subject_val1.ToString() + (i2 > 0 ? "(" + i2 + ")" : ""), att_file_name, "attachment" + k);

                                }
                                catch (Exception ex)
                                {

                                    MessageBox.Show(ex.Message);
                                }

                            }

                        }
                        j++;
                        subject_val1.Clear();


                    }
                    // Same counting as in the other helpers. The bar's Maximum is the listed
                    // message count, so i never passes it.
                    global_var.count_val = i;
                    i++;
                    prgrsbr_backup.Value = i;
                    lbl_itmcnt.Text = i.ToString();
                }
                catch
                { subject_val1.Clear(); }

            }

            if (global_var.email_optn_all == false)
            {
                // This must run before the subfolder recursion below. At this point the folder's
                // directory holds only this folder's per-message PDFs. mrg_pdf can therefore merge
                // them into one file beside the directory, then delete them and the directory
                // itself. A child folder's directory is created later, at the same path, by the
                // child's own call. The merge happens only when email_optn_all is false; with it
                // true, the per-message PDFs are left as they are.
                mrg_pdf(exportPath1, folderInfo.DisplayName, path_backup);

                if (global_var.email_att_embed == true)
                {
                    // With email_att_embed on, the temp copies used for per-message embedding are
                    // deleted once this folder's merge is done.
                    if (Directory.Exists(Path.GetTempPath() + "PDF_Attachments"))
                    {
                        string[] files_del = Directory.GetFiles(Path.GetTempPath() + "PDF_Attachments\\");

                        foreach (string file in files_del)
                        {
                            System.IO.File.Delete(file);
                        }
                    }

                    // Runs only when this folder listed at least one message and the merge
                    // produced <folder>.pdf. mrg_attch then embeds every file in att_path into it.
                    // Those files are deleted afterwards, so a sibling folder's merge only embeds
                    // its own attachments.
                    if (msg_col.Count > 0)
                    {
                        if (System.IO.File.Exists(path_backup + "\\" + folderInfo.DisplayName + ".pdf"))
                        {
                            mrg_attch(path_backup + "\\" + folderInfo.DisplayName, att_path);

                            string[] files_del = Directory.GetFiles(att_path);

                            foreach (string file in files_del)
                            {
                                System.IO.File.Delete(file);
                            }
                        }
                    }
                }
             }    

            try
            {
                // Subfolders are processed after this folder's merge. Each nested call creates its
                // own output directory again below this folder's path, which mrg_pdf has just
                // removed. Errors are shown in a box, and the remaining children are skipped.
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subfoldercoll = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subfolder in subfoldercoll)
                    {
                        if (stop)
                        {
                            break;
                        }
                        emlListMessagesInFolder_html(client, subfolder, destnFolder, user_id);
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private static string attachment_file_name(string name)
        {
            // A null name is returned unchanged, so the caller's assignment leaves the attachment
            // name null.
            if (name == null)
                return name;
            name = name.Replace(":", "");
            // After the colons are gone, the name is cut after the last '\' or '/'. With neither
            // present, LastIndexOfAny returns -1 and Substring(0) keeps the whole name.
            int idx = name.LastIndexOfAny(new[] { '\\', '/' });
            return name.Substring(idx + 1);
        }

        public static void mrg_attch(string path, string filePath)
        {
            // File.Copy throws when the target exists, hence the delete first. The reader works on
            // this copy, so the original <folder>.pdf can be overwritten at the end.
            if (System.IO.File.Exists(tmp + "attachment.pdf"))
                System.IO.File.Delete(tmp + "attachment.pdf");

            System.IO.File.Copy(path + ".pdf", tmp + "attachment.pdf");

            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(tmp + "attachment.pdf");

            iTextSharp.text.Document document = new iTextSharp.text.Document();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The rebuilt PDF is assembled in memory. It is written over path + ".pdf" only after
            // the document has been closed.
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, ms);
            document.Open();
            document.AddDocListener(writer);

            // Every file directly in filePath is embedded, whatever its type. FileEmbedded is
            // given the full path both as the file to read and as the name shown in the PDF.
            var filePaths = System.IO.Directory.GetFiles(filePath);
            foreach (var t1 in filePaths)
            {
                iTextSharp.text.pdf.PdfFileSpecification fs = iTextSharp.text.pdf.PdfFileSpecification.FileEmbedded(writer, t1, t1, null);
                writer.AddFileAttachment(fs);

            }
            // Pages are copied one by one, numbered from 1, and each new page takes the source
            // page's size with its rotation applied.
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                document.SetPageSize(reader.GetPageSizeWithRotation(i));
                document.NewPage();
                iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                int rotation = reader.GetPageRotation(i);

                // A page rotated 90 or 270 degrees is drawn through a quarter-turn matrix shifted
                // up by the rotated page height, so it fills the rotated size set above. Other
                // pages are copied with the identity matrix.
                if (rotation == 90 || rotation == 270)
                    cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                else
                    cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
            }

            // Closing the document finishes the PDF in ms. MemoryStream.ToArray still returns the
            // bytes after the writer has closed the stream.
            document.Close();
            reader.Close();
            System.IO.File.WriteAllBytes(path + ".pdf", ms.ToArray());
            ms.Close();
            
        }
        public static void attachment(string path, string file_name, string attachment)
        {
            // Same working-copy scheme as mrg_attch, under the name the caller supplies inside
            // tmp.
            if (System.IO.File.Exists(tmp + attachment + ".pdf"))
                System.IO.File.Delete(tmp + attachment + ".pdf");

            System.IO.File.Copy(path + ".pdf", tmp + attachment + ".pdf");

            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(tmp + attachment + ".pdf");

            iTextSharp.text.Document document = new iTextSharp.text.Document();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, ms);
            document.Open();
            document.AddDocListener(writer);

            // file_name is the comma list built by the PDF helper. Each non-empty entry names a
            // file already saved into tmp, and it is embedded with tmp plus the name as both the
            // source and the display name.
            string[] files = file_name.Split(',');
            foreach (var t1 in files)
            {
                if (t1.Trim() != "")
                {
                    iTextSharp.text.pdf.PdfFileSpecification fs = iTextSharp.text.pdf.PdfFileSpecification.FileEmbedded(writer, tmp + t1, tmp + t1, null);
                    writer.AddFileAttachment(fs);
                }
            }
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                document.SetPageSize(reader.GetPageSizeWithRotation(i));
                document.NewPage();
                iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                int rotation = reader.GetPageRotation(i);

                if (rotation == 90 || rotation == 270)
                    cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                else
                    cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
            }

            document.Close();
            // The page rebuild is the same as in mrg_attch, and the result replaces path + ".pdf".
            System.IO.File.WriteAllBytes(path + ".pdf", ms.ToArray());
            ms.Close();
            reader.Close();

        }

        /// <summary>
        /// Merges every PDF directly in path1 into path2\f_name.pdf, then deletes the PDFs in
        /// path2\f_name\ and that directory. The caller passes path1 as that same directory, so the
        /// merged file sits one level up and is not picked up by its own GetFiles. If a PDF cannot
        /// be read or merged, the error is shown and the inputs are kept. Pages follow the order
        /// Directory.GetFiles returns, which is not guaranteed to be sorted.
        /// </summary>
        public static void mrg_pdf(string path1, string f_name, string path2)
        {
            string[] filepaths = Directory.GetFiles(path1, "*.pdf");

            // With no PDFs, no merged file is created and the directory is left in place.
            if (filepaths.Count() == 0)
                return;
            iTextSharp.text.Document document = new iTextSharp.text.Document();
            // FileMode.Create replaces any existing merged file with the same name.
            FileStream merged = new FileStream(path2 + "\\" + f_name + ".pdf", FileMode.Create);
            PdfCopy copy = new PdfCopy(document, merged);
            try
            {


                document.Open();
                foreach (string file in filepaths)
                {
                    iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(file);
                    // Named destinations are turned into explicit ones for each source, so
                    // internal links still resolve after PdfCopy imports the pages.
                    reader.ConsolidateNamedDestinations();
                    for (int j = 1; j <= reader.NumberOfPages; j++)
                    {
                        iTextSharp.text.pdf.PdfImportedPage page = copy.GetImportedPage(reader, j);
                        copy.AddPage(page);
                    }
                    reader.Close();
                }
                // Closing the copy and then the document finishes the merged file and closes the
                // merged stream with it.
                copy.Close();
                document.Close();
            }
            catch (Exception ex)
            {
                // On error the stream is closed so its file handle is released. A partly written
                // merged file may remain, and the source PDFs and their directory stay.
                merged.Close();
                MessageBox.Show(ex.Message);
                return;
            }

            if (Directory.Exists(path2 + "\\" + f_name))
            {
                // Only *.pdf files are deleted before the non-recursive Directory.Delete. Any
                // other file left in the directory would make that delete throw an IOException,
                // which this method does not catch.
                string[] files_del = Directory.GetFiles(path2 + "\\" + f_name + "\\", "*.pdf");

                foreach (string file in files_del)
                {
                    System.IO.File.Delete(file);
                }

                System.IO.Directory.Delete(path2 + "\\" + f_name);
            }

        }

        private void ListSubFolders(IEWSClient client, ExchangeFolderInfo folderInfo)
        {
            
            // j counts the children of this folder only. Each nested call starts its own count
            // from 0.
            int j = 0;
            while (pause)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            // Pre-order: a folder is added before its children, so fc lists the top-level folder
            // first and each parent before its descendants.
            fc.Add(folderInfo);
            try
            {
                ExchangeFolderInfoCollection subfolders = client.ListSubFolders(folderInfo.Uri);
                foreach (ExchangeFolderInfo subfolder in subfolders)
                {
                    while (pause)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (stop)
                    {
                        break;
                    }
                    prgrsbr_backup.Minimum = 0;
                    // The bar's range is reset to the current folder's ChildFolderCount every time
                    // a child is visited. With nested folders it shows progress within whichever
                    // folder was listed last: Inbox with 3 children shows 1 of 3, then a child
                    // with 5 children switches it to 1 of 5.
                    prgrsbr_backup.Maximum = folderInfo.ChildFolderCount;

                    j++;
                    prgrsbr_backup.Value = j;
                    lbl_itmcnt.Text = Convert.ToString(j);



                    // Depth first: the whole subtree of this child is collected before the next
                    // sibling.
                    ListSubFolders(client, subfolder);




                }
            }
            catch (Exception ex) { }
        }

        private void emlListMessagesInFolder(IEWSClient client, ExchangeFolderInfo folderInfo, string rootFolder, string user_id)
        {
            int i = 0;
            StringBuilder subject_val1 = new StringBuilder();
            // Same structure as ListMessagesInFolder, writing .eml files under the EML tree. Only
            // the extension and the handling of errors in the child walk differ.
            String destnFolder = rootFolder + "\\" + folderInfo.DisplayName;
            System.IO.Directory.CreateDirectory(global_var.save_path + destnFolder);
            string exportPath = global_var.save_path + destnFolder + "\\";
            ExchangeMessageInfoCollection msg_col;

            if (global_var.chkdate)
            {
                ExchangeQueryBuilder date_builder = new ExchangeQueryBuilder();
                date_builder.InternalDate.Before(global_var.todt);
                date_builder.InternalDate.Since(global_var.frmdt);

                // Same date filter as in the other helpers, with the query passed straight to
                // ListMessages.
                msg_col = client.ListMessages(folderInfo.Uri, date_builder.GetQuery(), false);
            }
            else
            {
                msg_col = client.ListMessages(folderInfo.Uri);
            }

            int j = 1;
            i = 0;
            lbl_srcpath.Text = destnFolder;
            lbl_destnspath.Text = exportPath;
            lbl_foldernm.Text = folderInfo.DisplayName;
            global_var.count_val = 0;
            prgrsbr_backup.Minimum = 0;
            prgrsbr_backup.Maximum = msg_col.Count();
            lbl_itmcnt.Text = "0";
            
            foreach (ExchangeMessageInfo message in msg_col)
            {
                while (pause)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (stop)
                {
                    break;
                }
                try
                {

                    // Same subject filtering as in the other helpers. A null subject throws and
                    // the catch below skips the message.
                    foreach (var chr in message.Subject)
                    {
                        if ((chr >= '0' && chr <= '9') || (chr >= 'A' && chr <= 'Z') || (chr >= 'a' && chr <= 'z') || (chr == '.' || chr == '_' || chr == ' ' || chr == '-'))
                        {
                            subject_val1.Append(chr);
                        }
                    }


                    //EXPORT to EML
                    if (global_var.eml_chk == true && global_var.cmb_chk == "Subject")
                    {

                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        int i1 = 0;
                        // Same "(n)" clash suffix as in the other formats, applied to the .eml
                        // name.
                        if (File.Exists(exportPath + subject_val1.ToString() + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + subject_val1.ToString() + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + subject_val1.ToString() + ".eml");
                        }

                        j++;

                        subject_val1.Clear();



                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "Subject +Date(DD-MM-YYYY)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + subject_val1.ToString() + "-" + s_d1 + ".eml");
                        }

                        j++;

                        subject_val1.Clear();
                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "From + Subject +(DD-MM-YYYY)")
                    {
                        // The leading part is the mailbox user id from DoWork, followed by the
                        // stem and the day-first date.
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".eml");
                        }
                        j++;
                        subject_val1.Clear();
                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "From + Subject + Date(YYYY - MM - DD)")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + user_id + "-" + subject_val1.ToString() + "-" + s_d1 + ".eml");
                        }

                        j++;

                        subject_val1.Clear();

                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(DD - MM - YYYY) + From + Subject")
                    {
                        // The day-first date leads the name, followed by the user id and the stem.
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("dd/MM/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml");
                        }
                        j++;
                        subject_val1.Clear();

                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml");
                        }

                        j++;

                        subject_val1.Clear();

                    }

                    else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(MM - DD - YYYY) + From + Subject")
                    {
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("MM/dd/yyyy");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");

                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + user_id + "-" + subject_val1.ToString() + ".eml");
                        }

                        j++;

                        subject_val1.Clear();
                    }
                    else if (global_var.eml_chk == true && global_var.cmb_chk == "Date(YYYY - MM - DD) + Subject")
                    {
                        // Year-first date and the stem only, with no user id.
                        MailMessage msg = client.FetchMessage(message.UniqueUri);
                        String s_d1 = msg.Date.ToString("yyyy/MM/dd");
                        s_d1 = s_d1.Replace("/", "-").Replace("\\", "-");
                        
                        int i1 = 0;
                        if (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + ".eml"))
                        {
                            i1 = 1;
                            while (File.Exists(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml"))
                                i1++;

                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + "(" + i1 + ")" + ".eml");
                        }
                        else
                        {
                            msg.Save(exportPath + s_d1 + "-" + subject_val1.ToString() + ".eml");
                        }

                        j++;

                        subject_val1.Clear();

                    }
                    // count_val trails i by one. i feeds the bar and the item label.
                    global_var.count_val = i;
                    i++;
                    prgrsbr_backup.Value = i;
                    lbl_itmcnt.Text = i.ToString();
                }
                catch
                { subject_val1.Clear(); }

            }//backup of each message in the current folder is complete; now back up its sub folders

            try
            {
                if (folderInfo.ChildFolderCount > 0)
                {
                    ExchangeFolderInfoCollection subfoldercoll = client.ListSubFolders(folderInfo.Uri);
                    foreach (ExchangeFolderInfo subfolder in subfoldercoll)
                    {
                        if (stop)
                        {
                            break;
                        }
                        // The child's directory nests inside this one because destnFolder is
                        // passed as its root.
                        emlListMessagesInFolder(client, subfolder, destnFolder, user_id);
                    }
                }
            }

            catch (Exception ex)
            {
                // Errors from the child walk are shown in a box from the worker thread, and the
                // remaining children are skipped.
                MessageBox.Show(ex.Message);
            }
        }
       
        private void btn_HELP_Click(object sender, EventArgs e)
        {
            // Opens the online help page through the shell's default handler for the address. The
            // Help Contents menu item is wired to this handler too.
            Process.Start("http://www.vendor.example/office365-backupandrestore/online-help.html");
        }

        private void btn_BUY_Click(object sender, EventArgs e)
        {
            // Same shell call, for the purchase page.
            Process.Start("http://www.vendor.example/office365-backupandrestore/purchase.html");
        }

        

        private void btn_ABOUT_Click(object sender, EventArgs e)
        {
            // Shown modally, so the UI thread waits until the about box closes. The worker keeps
            // running meanwhile.
            frm_about about1 = new frm_about();
            about1.ShowDialog();
        }

        private void btn_EXIT_Click(object sender, EventArgs e)
        {
            // Reuses the closing prompt with a constructed UserClosing event. The handler's
            // e.Cancel is not read here, so answering No simply returns.
            frm_backup_csv_status_FormClosing(null, new FormClosingEventArgs(CloseReason.UserClosing, false));
        }

        private void frm_backup_csv_status_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user asks first. Application.Exit raises FormClosing again with
            // CloseReason.ApplicationExitCall, which skips this prompt, so the user is asked only
            // once.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                var dlgRes = MessageBox.Show("Are you sure you want to exit?", "Office 365 Backup and Restore ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dlgRes == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    if (dlgRes == DialogResult.Yes)
                    {
                        e.Cancel = false;
                        // Exits the whole application, not just this form. The worker's
                        // thread-pool thread is a background thread and does not keep the process
                        // alive.
                        Application.Exit();

                    }
                }
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            global_var.wait = false;

        }

        private void btn_pause_Click(object sender, EventArgs e)
        {
            // The toggle is keyed on the button's exact caption, which it switches between "Pause"
            // and "Start". The worker's loops wait for as long as pause is true.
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

        private void btn_ACTVT_Click(object sender, EventArgs e)
        {

        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Raised on the UI thread after DoWork ends for any reason, including Stop or an uncaught
        /// exception, which arrives in e.Error and is shown.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted_1(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error holds an exception that escaped DoWork. A run ended by Stop arrives with no
            // error.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            // The form is hidden, not closed, so this instance and its controls stay alive.
            // global_var.frm_option must already be set when the worker ends.
            this.Hide();
            global_var.frm_option.Show();
        }
    }

}

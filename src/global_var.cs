using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;

namespace Office365_Backup_and_Restore
{
    /// <summary>
    /// Settings shared by the options window and the two status forms. The options window fills
    /// them before it shows a status form, and the status forms read them on their worker thread.
    /// </summary>
    public static class global_var
    {
        public static string user_name, user_pass;
        /// <summary>Output folder, ending with a separator; each run writes under output + output_name.</summary>
        public static string output, output_name;
        /// <summary>The format folder the current format writes into, set by each status form.</summary>
        public static string save_path;
        /// <summary>File naming pattern: the exact text of one of the options window's eight choices.</summary>
        public static string cmb_chk;
        /// <summary>PST part size, such as "500 MB" or "2 GB".</summary>
        public static string split_size;
        /// <summary>SAVE_ATT_FOLDER or EMBED_ATT (single mailbox form).</summary>
        public static string email_att;
        /// <summary>NO_OPTION (one merged PDF per folder) or ALL_OPTION (one PDF per message).</summary>
        public static string email_optn;
        public static bool pst_chk, msg_chk, eml_chk, emlx_chk, mbox_chk, pdf_chk, chk_ml;
        public static bool chkdate, split;
        /// <summary>The CSV form's forms of email_att (true = embed) and email_optn (true = ALL_OPTION).</summary>
        public static bool email_att_embed, email_optn_all;
        /// <summary>True while the CSV form's worker runs.</summary>
        public static bool wait;
        public static DateTime frmdt, todt;
        public static int count_val;
        /// <summary>How many folders are selected.</summary>
        public static int progress_pst;
        /// <summary>Display names of the selected folders.</summary>
        public static List<string> selected_folders = new List<string>();
        /// <summary>Tree paths of the selected folders: "user", "user\Inbox", "user\Inbox\Projects".</summary>
        public static List<string> pst_path = new List<string>();
        /// <summary>Mailbox ids read from the users CSV.</summary>
        public static List<string> user_ids = new List<string>();
        /// <summary>The signed-in client the CSV form uses for every mailbox.</summary>
        public static IEWSClient client;
        /// <summary>The options window the status forms return to.</summary>
        public static frm_option frm_option;
    }
}

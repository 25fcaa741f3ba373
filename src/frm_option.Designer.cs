namespace Office365_Backup_and_Restore
{
    partial class frm_option
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_user = new System.Windows.Forms.Label();
            this.txt_user = new System.Windows.Forms.TextBox();
            this.lbl_pass = new System.Windows.Forms.Label();
            this.txt_pass = new System.Windows.Forms.TextBox();
            this.btn_signin = new System.Windows.Forms.Button();
            this.tree_folders = new System.Windows.Forms.TreeView();
            this.btn_csv = new System.Windows.Forms.Button();
            this.lst_users = new System.Windows.Forms.ListBox();
            this.lbl_formats = new System.Windows.Forms.Label();
            this.chk_pst = new System.Windows.Forms.CheckBox();
            this.chk_msg = new System.Windows.Forms.CheckBox();
            this.chk_eml = new System.Windows.Forms.CheckBox();
            this.chk_emlx = new System.Windows.Forms.CheckBox();
            this.chk_mbox = new System.Windows.Forms.CheckBox();
            this.chk_pdf = new System.Windows.Forms.CheckBox();
            this.lbl_naming = new System.Windows.Forms.Label();
            this.cmb_chk = new System.Windows.Forms.ComboBox();
            this.chk_date = new System.Windows.Forms.CheckBox();
            this.dtp_from = new System.Windows.Forms.DateTimePicker();
            this.dtp_to = new System.Windows.Forms.DateTimePicker();
            this.chk_split = new System.Windows.Forms.CheckBox();
            this.cmb_split_size = new System.Windows.Forms.ComboBox();
            this.grp_pdf_att = new System.Windows.Forms.GroupBox();
            this.rdo_att_folder = new System.Windows.Forms.RadioButton();
            this.rdo_att_embed = new System.Windows.Forms.RadioButton();
            this.grp_pdf_files = new System.Windows.Forms.GroupBox();
            this.rdo_pdf_merged = new System.Windows.Forms.RadioButton();
            this.rdo_pdf_each = new System.Windows.Forms.RadioButton();
            this.lbl_output = new System.Windows.Forms.Label();
            this.txt_output = new System.Windows.Forms.TextBox();
            this.btn_browse = new System.Windows.Forms.Button();
            this.lbl_backup_name = new System.Windows.Forms.Label();
            this.txt_backup_name = new System.Windows.Forms.TextBox();
            this.btn_backup = new System.Windows.Forms.Button();
            this.ofd_csv = new System.Windows.Forms.OpenFileDialog();
            this.fbd_output = new System.Windows.Forms.FolderBrowserDialog();
            this.grp_pdf_att.SuspendLayout();
            this.grp_pdf_files.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_user
            // 
            this.lbl_user.AutoSize = true;
            this.lbl_user.Location = new System.Drawing.Point(12, 15);
            this.lbl_user.Name = "lbl_user";
            this.lbl_user.TabIndex = 0;
            this.lbl_user.Text = "User name:";
            // 
            // txt_user
            // 
            this.txt_user.Location = new System.Drawing.Point(110, 12);
            this.txt_user.Name = "txt_user";
            this.txt_user.Size = new System.Drawing.Size(200, 20);
            this.txt_user.TabIndex = 1;
            // 
            // lbl_pass
            // 
            this.lbl_pass.AutoSize = true;
            this.lbl_pass.Location = new System.Drawing.Point(12, 42);
            this.lbl_pass.Name = "lbl_pass";
            this.lbl_pass.TabIndex = 2;
            this.lbl_pass.Text = "Password:";
            // 
            // txt_pass
            // 
            this.txt_pass.Location = new System.Drawing.Point(110, 39);
            this.txt_pass.Name = "txt_pass";
            this.txt_pass.PasswordChar = '*';
            this.txt_pass.Size = new System.Drawing.Size(200, 20);
            this.txt_pass.TabIndex = 3;
            // 
            // btn_signin
            // 
            this.btn_signin.Location = new System.Drawing.Point(320, 36);
            this.btn_signin.Name = "btn_signin";
            this.btn_signin.Size = new System.Drawing.Size(90, 25);
            this.btn_signin.TabIndex = 4;
            this.btn_signin.Text = "Sign in";
            this.btn_signin.UseVisualStyleBackColor = true;
            this.btn_signin.Click += new System.EventHandler(this.btn_signin_Click);
            // 
            // tree_folders
            // 
            this.tree_folders.CheckBoxes = true;
            this.tree_folders.Location = new System.Drawing.Point(12, 75);
            this.tree_folders.Name = "tree_folders";
            this.tree_folders.Size = new System.Drawing.Size(300, 300);
            this.tree_folders.TabIndex = 5;
            // 
            // btn_csv
            // 
            this.btn_csv.Location = new System.Drawing.Point(330, 75);
            this.btn_csv.Name = "btn_csv";
            this.btn_csv.Size = new System.Drawing.Size(130, 25);
            this.btn_csv.TabIndex = 6;
            this.btn_csv.Text = "Users from CSV";
            this.btn_csv.UseVisualStyleBackColor = true;
            this.btn_csv.Click += new System.EventHandler(this.btn_csv_Click);
            // 
            // lst_users
            // 
            this.lst_users.FormattingEnabled = true;
            this.lst_users.Location = new System.Drawing.Point(330, 105);
            this.lst_users.Name = "lst_users";
            this.lst_users.Size = new System.Drawing.Size(280, 82);
            this.lst_users.TabIndex = 7;
            // 
            // lbl_formats
            // 
            this.lbl_formats.AutoSize = true;
            this.lbl_formats.Location = new System.Drawing.Point(330, 195);
            this.lbl_formats.Name = "lbl_formats";
            this.lbl_formats.TabIndex = 8;
            this.lbl_formats.Text = "Formats:";
            // 
            // chk_pst
            // 
            this.chk_pst.AutoSize = true;
            this.chk_pst.Location = new System.Drawing.Point(330, 215);
            this.chk_pst.Name = "chk_pst";
            this.chk_pst.TabIndex = 9;
            this.chk_pst.Text = "PST";
            this.chk_pst.UseVisualStyleBackColor = true;
            // 
            // chk_msg
            // 
            this.chk_msg.AutoSize = true;
            this.chk_msg.Location = new System.Drawing.Point(400, 215);
            this.chk_msg.Name = "chk_msg";
            this.chk_msg.TabIndex = 10;
            this.chk_msg.Text = "MSG";
            this.chk_msg.UseVisualStyleBackColor = true;
            // 
            // chk_eml
            // 
            this.chk_eml.AutoSize = true;
            this.chk_eml.Location = new System.Drawing.Point(470, 215);
            this.chk_eml.Name = "chk_eml";
            this.chk_eml.TabIndex = 11;
            this.chk_eml.Text = "EML";
            this.chk_eml.UseVisualStyleBackColor = true;
            // 
            // chk_emlx
            // 
            this.chk_emlx.AutoSize = true;
            this.chk_emlx.Location = new System.Drawing.Point(330, 240);
            this.chk_emlx.Name = "chk_emlx";
            this.chk_emlx.TabIndex = 12;
            this.chk_emlx.Text = "EMLX";
            this.chk_emlx.UseVisualStyleBackColor = true;
            // 
            // chk_mbox
            // 
            this.chk_mbox.AutoSize = true;
            this.chk_mbox.Location = new System.Drawing.Point(400, 240);
            this.chk_mbox.Name = "chk_mbox";
            this.chk_mbox.TabIndex = 13;
            this.chk_mbox.Text = "MBOX";
            this.chk_mbox.UseVisualStyleBackColor = true;
            // 
            // chk_pdf
            // 
            this.chk_pdf.AutoSize = true;
            this.chk_pdf.Location = new System.Drawing.Point(470, 240);
            this.chk_pdf.Name = "chk_pdf";
            this.chk_pdf.TabIndex = 14;
            this.chk_pdf.Text = "PDF";
            this.chk_pdf.UseVisualStyleBackColor = true;
            // 
            // lbl_naming
            // 
            this.lbl_naming.AutoSize = true;
            this.lbl_naming.Location = new System.Drawing.Point(330, 270);
            this.lbl_naming.Name = "lbl_naming";
            this.lbl_naming.TabIndex = 15;
            this.lbl_naming.Text = "File naming:";
            // 
            // cmb_chk
            // 
            this.cmb_chk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_chk.FormattingEnabled = true;
            this.cmb_chk.Items.AddRange(new object[] {
            "Subject",
            "Subject +Date(DD-MM-YYYY)",
            "From + Subject +(DD-MM-YYYY)",
            "From + Subject + Date(YYYY - MM - DD)",
            "Date(DD - MM - YYYY) + From + Subject",
            "Date(YYYY - MM - DD) + From + Subject",
            "Date(MM - DD - YYYY) + From + Subject",
            "Date(YYYY - MM - DD) + Subject"});
            this.cmb_chk.Location = new System.Drawing.Point(330, 288);
            this.cmb_chk.Name = "cmb_chk";
            this.cmb_chk.Size = new System.Drawing.Size(280, 21);
            this.cmb_chk.TabIndex = 16;
            // 
            // chk_date
            // 
            this.chk_date.AutoSize = true;
            this.chk_date.Location = new System.Drawing.Point(330, 320);
            this.chk_date.Name = "chk_date";
            this.chk_date.TabIndex = 17;
            this.chk_date.Text = "Date filter (from, to)";
            this.chk_date.UseVisualStyleBackColor = true;
            // 
            // dtp_from
            // 
            this.dtp_from.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_from.Location = new System.Drawing.Point(330, 343);
            this.dtp_from.Name = "dtp_from";
            this.dtp_from.Size = new System.Drawing.Size(135, 20);
            this.dtp_from.TabIndex = 18;
            // 
            // dtp_to
            // 
            this.dtp_to.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_to.Location = new System.Drawing.Point(475, 343);
            this.dtp_to.Name = "dtp_to";
            this.dtp_to.Size = new System.Drawing.Size(135, 20);
            this.dtp_to.TabIndex = 19;
            // 
            // chk_split
            // 
            this.chk_split.AutoSize = true;
            this.chk_split.Location = new System.Drawing.Point(330, 375);
            this.chk_split.Name = "chk_split";
            this.chk_split.TabIndex = 20;
            this.chk_split.Text = "Split PST at";
            this.chk_split.UseVisualStyleBackColor = true;
            // 
            // cmb_split_size
            // 
            this.cmb_split_size.FormattingEnabled = true;
            this.cmb_split_size.Items.AddRange(new object[] {
            "500 MB",
            "1 GB",
            "2 GB"});
            this.cmb_split_size.Location = new System.Drawing.Point(430, 373);
            this.cmb_split_size.Name = "cmb_split_size";
            this.cmb_split_size.Size = new System.Drawing.Size(100, 21);
            this.cmb_split_size.TabIndex = 21;
            // 
            // grp_pdf_att
            // 
            this.grp_pdf_att.Controls.Add(this.rdo_att_folder);
            this.grp_pdf_att.Controls.Add(this.rdo_att_embed);
            this.grp_pdf_att.Location = new System.Drawing.Point(12, 400);
            this.grp_pdf_att.Name = "grp_pdf_att";
            this.grp_pdf_att.Size = new System.Drawing.Size(300, 70);
            this.grp_pdf_att.TabIndex = 22;
            this.grp_pdf_att.Text = "PDF attachments";
            // 
            // rdo_att_folder
            // 
            this.rdo_att_folder.AutoSize = true;
            this.rdo_att_folder.Checked = true;
            this.rdo_att_folder.Location = new System.Drawing.Point(10, 20);
            this.rdo_att_folder.Name = "rdo_att_folder";
            this.rdo_att_folder.TabIndex = 23;
            this.rdo_att_folder.TabStop = true;
            this.rdo_att_folder.Text = "Save in an Attachments folder";
            this.rdo_att_folder.UseVisualStyleBackColor = true;
            // 
            // rdo_att_embed
            // 
            this.rdo_att_embed.AutoSize = true;
            this.rdo_att_embed.Location = new System.Drawing.Point(10, 43);
            this.rdo_att_embed.Name = "rdo_att_embed";
            this.rdo_att_embed.TabIndex = 24;
            this.rdo_att_embed.Text = "Embed in the PDF";
            this.rdo_att_embed.UseVisualStyleBackColor = true;
            // 
            // grp_pdf_files
            // 
            this.grp_pdf_files.Controls.Add(this.rdo_pdf_merged);
            this.grp_pdf_files.Controls.Add(this.rdo_pdf_each);
            this.grp_pdf_files.Location = new System.Drawing.Point(330, 400);
            this.grp_pdf_files.Name = "grp_pdf_files";
            this.grp_pdf_files.Size = new System.Drawing.Size(280, 70);
            this.grp_pdf_files.TabIndex = 25;
            this.grp_pdf_files.Text = "PDF files";
            // 
            // rdo_pdf_merged
            // 
            this.rdo_pdf_merged.AutoSize = true;
            this.rdo_pdf_merged.Checked = true;
            this.rdo_pdf_merged.Location = new System.Drawing.Point(10, 20);
            this.rdo_pdf_merged.Name = "rdo_pdf_merged";
            this.rdo_pdf_merged.TabIndex = 26;
            this.rdo_pdf_merged.TabStop = true;
            this.rdo_pdf_merged.Text = "One merged PDF per folder";
            this.rdo_pdf_merged.UseVisualStyleBackColor = true;
            // 
            // rdo_pdf_each
            // 
            this.rdo_pdf_each.AutoSize = true;
            this.rdo_pdf_each.Location = new System.Drawing.Point(10, 43);
            this.rdo_pdf_each.Name = "rdo_pdf_each";
            this.rdo_pdf_each.TabIndex = 27;
            this.rdo_pdf_each.Text = "One PDF per message";
            this.rdo_pdf_each.UseVisualStyleBackColor = true;
            // 
            // lbl_output
            // 
            this.lbl_output.AutoSize = true;
            this.lbl_output.Location = new System.Drawing.Point(12, 485);
            this.lbl_output.Name = "lbl_output";
            this.lbl_output.TabIndex = 28;
            this.lbl_output.Text = "Output folder:";
            // 
            // txt_output
            // 
            this.txt_output.Location = new System.Drawing.Point(110, 482);
            this.txt_output.Name = "txt_output";
            this.txt_output.Size = new System.Drawing.Size(400, 20);
            this.txt_output.TabIndex = 29;
            // 
            // btn_browse
            // 
            this.btn_browse.Location = new System.Drawing.Point(520, 480);
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.Size = new System.Drawing.Size(90, 25);
            this.btn_browse.TabIndex = 30;
            this.btn_browse.Text = "Browse...";
            this.btn_browse.UseVisualStyleBackColor = true;
            this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);
            // 
            // lbl_backup_name
            // 
            this.lbl_backup_name.AutoSize = true;
            this.lbl_backup_name.Location = new System.Drawing.Point(12, 515);
            this.lbl_backup_name.Name = "lbl_backup_name";
            this.lbl_backup_name.TabIndex = 31;
            this.lbl_backup_name.Text = "Backup name:";
            // 
            // txt_backup_name
            // 
            this.txt_backup_name.Location = new System.Drawing.Point(110, 512);
            this.txt_backup_name.Name = "txt_backup_name";
            this.txt_backup_name.Size = new System.Drawing.Size(200, 20);
            this.txt_backup_name.TabIndex = 32;
            this.txt_backup_name.Text = "Office365_Backup";
            // 
            // btn_backup
            // 
            this.btn_backup.Location = new System.Drawing.Point(520, 510);
            this.btn_backup.Name = "btn_backup";
            this.btn_backup.Size = new System.Drawing.Size(90, 30);
            this.btn_backup.TabIndex = 33;
            this.btn_backup.Text = "Backup";
            this.btn_backup.UseVisualStyleBackColor = true;
            this.btn_backup.Click += new System.EventHandler(this.btn_backup_Click);
            // 
            // ofd_csv
            // 
            this.ofd_csv.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            // 
            // frm_option
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 555);
            this.Controls.Add(this.lbl_user);
            this.Controls.Add(this.txt_user);
            this.Controls.Add(this.lbl_pass);
            this.Controls.Add(this.txt_pass);
            this.Controls.Add(this.btn_signin);
            this.Controls.Add(this.tree_folders);
            this.Controls.Add(this.btn_csv);
            this.Controls.Add(this.lst_users);
            this.Controls.Add(this.lbl_formats);
            this.Controls.Add(this.chk_pst);
            this.Controls.Add(this.chk_msg);
            this.Controls.Add(this.chk_eml);
            this.Controls.Add(this.chk_emlx);
            this.Controls.Add(this.chk_mbox);
            this.Controls.Add(this.chk_pdf);
            this.Controls.Add(this.lbl_naming);
            this.Controls.Add(this.cmb_chk);
            this.Controls.Add(this.chk_date);
            this.Controls.Add(this.dtp_from);
            this.Controls.Add(this.dtp_to);
            this.Controls.Add(this.chk_split);
            this.Controls.Add(this.cmb_split_size);
            this.Controls.Add(this.grp_pdf_att);
            this.Controls.Add(this.grp_pdf_files);
            this.Controls.Add(this.lbl_output);
            this.Controls.Add(this.txt_output);
            this.Controls.Add(this.btn_browse);
            this.Controls.Add(this.lbl_backup_name);
            this.Controls.Add(this.txt_backup_name);
            this.Controls.Add(this.btn_backup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frm_option";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Office 365 Backup & Restore";
            this.grp_pdf_att.ResumeLayout(false);
            this.grp_pdf_att.PerformLayout();
            this.grp_pdf_files.ResumeLayout(false);
            this.grp_pdf_files.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbl_user;
        private System.Windows.Forms.TextBox txt_user;
        private System.Windows.Forms.Label lbl_pass;
        private System.Windows.Forms.TextBox txt_pass;
        private System.Windows.Forms.Button btn_signin;
        private System.Windows.Forms.TreeView tree_folders;
        private System.Windows.Forms.Button btn_csv;
        private System.Windows.Forms.ListBox lst_users;
        private System.Windows.Forms.Label lbl_formats;
        private System.Windows.Forms.CheckBox chk_pst;
        private System.Windows.Forms.CheckBox chk_msg;
        private System.Windows.Forms.CheckBox chk_eml;
        private System.Windows.Forms.CheckBox chk_emlx;
        private System.Windows.Forms.CheckBox chk_mbox;
        private System.Windows.Forms.CheckBox chk_pdf;
        private System.Windows.Forms.Label lbl_naming;
        private System.Windows.Forms.ComboBox cmb_chk;
        private System.Windows.Forms.CheckBox chk_date;
        private System.Windows.Forms.DateTimePicker dtp_from;
        private System.Windows.Forms.DateTimePicker dtp_to;
        private System.Windows.Forms.CheckBox chk_split;
        private System.Windows.Forms.ComboBox cmb_split_size;
        private System.Windows.Forms.GroupBox grp_pdf_att;
        private System.Windows.Forms.RadioButton rdo_att_folder;
        private System.Windows.Forms.RadioButton rdo_att_embed;
        private System.Windows.Forms.GroupBox grp_pdf_files;
        private System.Windows.Forms.RadioButton rdo_pdf_merged;
        private System.Windows.Forms.RadioButton rdo_pdf_each;
        private System.Windows.Forms.Label lbl_output;
        private System.Windows.Forms.TextBox txt_output;
        private System.Windows.Forms.Button btn_browse;
        private System.Windows.Forms.Label lbl_backup_name;
        private System.Windows.Forms.TextBox txt_backup_name;
        private System.Windows.Forms.Button btn_backup;
        private System.Windows.Forms.OpenFileDialog ofd_csv;
        private System.Windows.Forms.FolderBrowserDialog fbd_output;
    }
}

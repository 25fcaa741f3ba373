namespace Office365_Backup_and_Restore
{
    partial class frm_backup_csv_status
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_backup_csv_status));
            this.prgrsbr_overall = new System.Windows.Forms.ProgressBar();
            this.prgrsbr_backup = new System.Windows.Forms.ProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbl_selectoptn = new System.Windows.Forms.Label();
            this.lbl_destnspath = new System.Windows.Forms.Label();
            this.lbl_srcpath = new System.Windows.Forms.Label();
            this.lbl_itmcnt = new System.Windows.Forms.Label();
            this.lbl_foldercnt = new System.Windows.Forms.Label();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lbl_foldernm = new System.Windows.Forms.Label();
            this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lbl_usrid = new System.Windows.Forms.Label();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_stop = new System.Windows.Forms.Button();
            this.btn_pause = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btn_ACTVT = new System.Windows.Forms.Button();
            this.btn_HELP = new System.Windows.Forms.Button();
            this.btn_BUY = new System.Windows.Forms.Button();
            this.btn_EXIT = new System.Windows.Forms.Button();
            this.btn_ABOUT = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.label10 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // prgrsbr_overall
            // 
            this.prgrsbr_overall.Location = new System.Drawing.Point(198, 486);
            this.prgrsbr_overall.Name = "prgrsbr_overall";
            this.prgrsbr_overall.Size = new System.Drawing.Size(652, 10);
            this.prgrsbr_overall.TabIndex = 189;
            // 
            // prgrsbr_backup
            // 
            this.prgrsbr_backup.Location = new System.Drawing.Point(198, 451);
            this.prgrsbr_backup.Name = "prgrsbr_backup";
            this.prgrsbr_backup.Size = new System.Drawing.Size(652, 10);
            this.prgrsbr_backup.TabIndex = 188;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-5, 317);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(967, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 187;
            this.pictureBox1.TabStop = false;
            // 
            // lbl_selectoptn
            // 
            this.lbl_selectoptn.AutoSize = true;
            this.lbl_selectoptn.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_selectoptn.Location = new System.Drawing.Point(251, 419);
            this.lbl_selectoptn.Name = "lbl_selectoptn";
            this.lbl_selectoptn.Size = new System.Drawing.Size(0, 17);
            this.lbl_selectoptn.TabIndex = 186;
            // 
            // lbl_destnspath
            // 
            this.lbl_destnspath.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_destnspath.Location = new System.Drawing.Point(240, 384);
            this.lbl_destnspath.Name = "lbl_destnspath";
            this.lbl_destnspath.Size = new System.Drawing.Size(598, 17);
            this.lbl_destnspath.TabIndex = 185;
            // 
            // lbl_srcpath
            // 
            this.lbl_srcpath.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_srcpath.Location = new System.Drawing.Point(251, 345);
            this.lbl_srcpath.Name = "lbl_srcpath";
            this.lbl_srcpath.Size = new System.Drawing.Size(587, 17);
            this.lbl_srcpath.TabIndex = 184;
            // 
            // lbl_itmcnt
            // 
            this.lbl_itmcnt.AutoSize = true;
            this.lbl_itmcnt.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_itmcnt.Location = new System.Drawing.Point(251, 293);
            this.lbl_itmcnt.Name = "lbl_itmcnt";
            this.lbl_itmcnt.Size = new System.Drawing.Size(0, 17);
            this.lbl_itmcnt.TabIndex = 183;
            // 
            // lbl_foldercnt
            // 
            this.lbl_foldercnt.AutoSize = true;
            this.lbl_foldercnt.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_foldercnt.Location = new System.Drawing.Point(251, 254);
            this.lbl_foldercnt.Name = "lbl_foldercnt";
            this.lbl_foldercnt.Size = new System.Drawing.Size(0, 17);
            this.lbl_foldercnt.TabIndex = 182;
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpContentsToolStripMenuItem.Image")));
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.helpContentsToolStripMenuItem.Text = "Help Contents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.btn_HELP_Click);
            // 
            // lbl_foldernm
            // 
            this.lbl_foldernm.AutoSize = true;
            this.lbl_foldernm.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_foldernm.Location = new System.Drawing.Point(251, 213);
            this.lbl_foldernm.Name = "lbl_foldernm";
            this.lbl_foldernm.Size = new System.Drawing.Size(0, 17);
            this.lbl_foldernm.TabIndex = 181;
            // 
            // aboutUsToolStripMenuItem
            // 
            this.aboutUsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutUsToolStripMenuItem.Image")));
            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.aboutUsToolStripMenuItem.Text = "About Us";
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.btn_ABOUT_Click);
            // 
            // lbl_usrid
            // 
            this.lbl_usrid.AutoSize = true;
            this.lbl_usrid.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_usrid.Location = new System.Drawing.Point(251, 175);
            this.lbl_usrid.Name = "lbl_usrid";
            this.lbl_usrid.Size = new System.Drawing.Size(0, 17);
            this.lbl_usrid.TabIndex = 180;
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.btn_EXIT_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.btn_stop);
            this.panel3.Controls.Add(this.btn_pause);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.pictureBox3);
            this.panel3.Location = new System.Drawing.Point(5, 535);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(957, 75);
            this.panel3.TabIndex = 179;
            // 
            // btn_stop
            // 
            this.btn_stop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_stop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_stop.FlatAppearance.BorderSize = 0;
            this.btn_stop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_stop.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_stop.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_stop.Location = new System.Drawing.Point(811, 22);
            this.btn_stop.Name = "btn_stop";
            this.btn_stop.Size = new System.Drawing.Size(114, 35);
            this.btn_stop.TabIndex = 104;
            this.btn_stop.Text = "Stop";
            this.btn_stop.UseVisualStyleBackColor = false;
            this.btn_stop.Click += new System.EventHandler(this.btn_stop_Click);
            // 
            // btn_pause
            // 
            this.btn_pause.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_pause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_pause.FlatAppearance.BorderSize = 0;
            this.btn_pause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_pause.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_pause.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_pause.Location = new System.Drawing.Point(686, 22);
            this.btn_pause.Name = "btn_pause";
            this.btn_pause.Size = new System.Drawing.Size(114, 35);
            this.btn_pause.TabIndex = 103;
            this.btn_pause.Text = "Pause";
            this.btn_pause.UseVisualStyleBackColor = false;
            this.btn_pause.Click += new System.EventHandler(this.btn_pause_Click);
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(7, 53);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(231, 15);
            this.label12.TabIndex = 10;
            this.label12.Text = "Copyright © 2017 Example Labs";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(22, 9);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(206, 42);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 11;
            this.pictureBox3.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(71, 207);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(112, 21);
            this.label9.TabIndex = 178;
            this.label9.Text = "Folder Name :";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(71, 285);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 21);
            this.label7.TabIndex = 176;
            this.label7.Text = "Item Count :";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem,
            this.helpContentsToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(71, 248);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(113, 21);
            this.label8.TabIndex = 177;
            this.label8.Text = "Folder Count :";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(71, 339);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(105, 21);
            this.label6.TabIndex = 175;
            this.label6.Text = "Source Path :";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.btn_ACTVT);
            this.panel1.Controls.Add(this.btn_HELP);
            this.panel1.Controls.Add(this.btn_BUY);
            this.panel1.Controls.Add(this.btn_EXIT);
            this.panel1.Controls.Add(this.btn_ABOUT);
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(962, 65);
            this.panel1.TabIndex = 168;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(769, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(179, 58);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 35;
            this.pictureBox2.TabStop = false;
            // 
            // btn_ACTVT
            // 
            this.btn_ACTVT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_ACTVT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_ACTVT.FlatAppearance.BorderSize = 0;
            this.btn_ACTVT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ACTVT.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ACTVT.ForeColor = System.Drawing.Color.Black;
            this.btn_ACTVT.Image = ((System.Drawing.Image)(resources.GetObject("btn_ACTVT.Image")));
            this.btn_ACTVT.Location = new System.Drawing.Point(215, -3);
            this.btn_ACTVT.Name = "btn_ACTVT";
            this.btn_ACTVT.Size = new System.Drawing.Size(81, 68);
            this.btn_ACTVT.TabIndex = 31;
            this.btn_ACTVT.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_ACTVT.UseVisualStyleBackColor = false;
            this.btn_ACTVT.Click += new System.EventHandler(this.btn_ACTVT_Click);
            // 
            // btn_HELP
            // 
            this.btn_HELP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_HELP.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_HELP.FlatAppearance.BorderSize = 0;
            this.btn_HELP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_HELP.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_HELP.ForeColor = System.Drawing.Color.Black;
            this.btn_HELP.Image = ((System.Drawing.Image)(resources.GetObject("btn_HELP.Image")));
            this.btn_HELP.Location = new System.Drawing.Point(10, -1);
            this.btn_HELP.Name = "btn_HELP";
            this.btn_HELP.Size = new System.Drawing.Size(51, 66);
            this.btn_HELP.TabIndex = 29;
            this.btn_HELP.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_HELP.UseVisualStyleBackColor = false;
            this.btn_HELP.Click += new System.EventHandler(this.btn_HELP_Click);
            // 
            // btn_BUY
            // 
            this.btn_BUY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_BUY.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_BUY.FlatAppearance.BorderSize = 0;
            this.btn_BUY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_BUY.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_BUY.ForeColor = System.Drawing.Color.Black;
            this.btn_BUY.Image = ((System.Drawing.Image)(resources.GetObject("btn_BUY.Image")));
            this.btn_BUY.Location = new System.Drawing.Point(70, -2);
            this.btn_BUY.Name = "btn_BUY";
            this.btn_BUY.Size = new System.Drawing.Size(69, 67);
            this.btn_BUY.TabIndex = 28;
            this.btn_BUY.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_BUY.UseVisualStyleBackColor = false;
            this.btn_BUY.Click += new System.EventHandler(this.btn_BUY_Click);
            // 
            // btn_EXIT
            // 
            this.btn_EXIT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_EXIT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_EXIT.FlatAppearance.BorderSize = 0;
            this.btn_EXIT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_EXIT.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_EXIT.ForeColor = System.Drawing.Color.Black;
            this.btn_EXIT.Image = ((System.Drawing.Image)(resources.GetObject("btn_EXIT.Image")));
            this.btn_EXIT.Location = new System.Drawing.Point(302, -4);
            this.btn_EXIT.Name = "btn_EXIT";
            this.btn_EXIT.Size = new System.Drawing.Size(55, 70);
            this.btn_EXIT.TabIndex = 27;
            this.btn_EXIT.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_EXIT.UseVisualStyleBackColor = false;
            this.btn_EXIT.Click += new System.EventHandler(this.btn_EXIT_Click);
            // 
            // btn_ABOUT
            // 
            this.btn_ABOUT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_ABOUT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_ABOUT.FlatAppearance.BorderSize = 0;
            this.btn_ABOUT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ABOUT.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ABOUT.ForeColor = System.Drawing.Color.Black;
            this.btn_ABOUT.Image = ((System.Drawing.Image)(resources.GetObject("btn_ABOUT.Image")));
            this.btn_ABOUT.Location = new System.Drawing.Point(151, -3);
            this.btn_ABOUT.Name = "btn_ABOUT";
            this.btn_ABOUT.Size = new System.Drawing.Size(47, 68);
            this.btn_ABOUT.TabIndex = 26;
            this.btn_ABOUT.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_ABOUT.UseVisualStyleBackColor = false;
            this.btn_ABOUT.Click += new System.EventHandler(this.btn_ABOUT_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(0, 93);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(962, 44);
            this.panel2.TabIndex = 169;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(45, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(298, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Office 365 Backup Status";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(71, 478);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 21);
            this.label2.TabIndex = 171;
            this.label2.Text = "Overall Status :";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(71, 378);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(137, 21);
            this.label5.TabIndex = 174;
            this.label5.Text = "Destination Path :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(71, 411);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(137, 21);
            this.label4.TabIndex = 173;
            this.label4.Text = "Selected Option :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(71, 444);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 21);
            this.label3.TabIndex = 172;
            this.label3.Text = "Backup Status :";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Black;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(957, 24);
            this.menuStrip1.TabIndex = 167;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(71, 168);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(71, 21);
            this.label10.TabIndex = 170;
            this.label10.Text = "User ID :";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted_1);
            // 
            // frm_backup_csv_status
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(957, 610);
            this.Controls.Add(this.prgrsbr_overall);
            this.Controls.Add(this.prgrsbr_backup);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lbl_selectoptn);
            this.Controls.Add(this.lbl_destnspath);
            this.Controls.Add(this.lbl_srcpath);
            this.Controls.Add(this.lbl_itmcnt);
            this.Controls.Add(this.lbl_foldercnt);
            this.Controls.Add(this.lbl_foldernm);
            this.Controls.Add(this.lbl_usrid);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.label10);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frm_backup_csv_status";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup CSV Status";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_backup_csv_status_FormClosing);
            this.Load += new System.EventHandler(this.frm_backup_csv_status_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ProgressBar prgrsbr_overall;
        public System.Windows.Forms.ProgressBar prgrsbr_backup;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbl_selectoptn;
        private System.Windows.Forms.Label lbl_destnspath;
        private System.Windows.Forms.Label lbl_srcpath;
        public System.Windows.Forms.Label lbl_itmcnt;
        private System.Windows.Forms.Label lbl_foldercnt;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.Label lbl_foldernm;
        private System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem;
        private System.Windows.Forms.Label lbl_usrid;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btn_stop;
        private System.Windows.Forms.Button btn_pause;
        private System.Windows.Forms.Label label12;
        internal System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.PictureBox pictureBox2;
        internal System.Windows.Forms.Button btn_ACTVT;
        internal System.Windows.Forms.Button btn_HELP;
        internal System.Windows.Forms.Button btn_BUY;
        internal System.Windows.Forms.Button btn_EXIT;
        internal System.Windows.Forms.Button btn_ABOUT;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}

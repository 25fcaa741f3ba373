namespace Office365_Backup_and_Restore
{
    partial class frm_about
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
            this.lbl_product = new System.Windows.Forms.Label();
            this.lbl_version = new System.Windows.Forms.Label();
            this.lbl_copyright = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_product
            // 
            this.lbl_product.AutoSize = true;
            this.lbl_product.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_product.Location = new System.Drawing.Point(20, 20);
            this.lbl_product.Name = "lbl_product";
            this.lbl_product.TabIndex = 0;
            this.lbl_product.Text = "Office 365 Backup & Restore";
            this.lbl_product.UseMnemonic = false;
            // 
            // lbl_version
            // 
            this.lbl_version.AutoSize = true;
            this.lbl_version.Location = new System.Drawing.Point(22, 55);
            this.lbl_version.Name = "lbl_version";
            this.lbl_version.TabIndex = 1;
            // 
            // lbl_copyright
            // 
            this.lbl_copyright.AutoSize = true;
            this.lbl_copyright.Location = new System.Drawing.Point(22, 80);
            this.lbl_copyright.Name = "lbl_copyright";
            this.lbl_copyright.TabIndex = 2;
            this.lbl_copyright.Text = "Copyright © 2017 BelvoTo Technologies";
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(237, 115);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 25);
            this.btn_ok.TabIndex = 3;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // frm_about
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 155);
            this.Controls.Add(this.lbl_product);
            this.Controls.Add(this.lbl_version);
            this.Controls.Add(this.lbl_copyright);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_about";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Office 365 Backup & Restore";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbl_product;
        private System.Windows.Forms.Label lbl_version;
        private System.Windows.Forms.Label lbl_copyright;
        private System.Windows.Forms.Button btn_ok;
    }
}

using System;
using System.Windows.Forms;

namespace Office365_Backup_and_Restore
{
    public partial class frm_about : Form
    {
        public frm_about()
        {
            InitializeComponent();
            // Filled at run time from the assembly's version attributes, not the designer.
            lbl_version.Text = "Version " + Application.ProductVersion;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

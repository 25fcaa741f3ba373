using System;
using System.Windows.Forms;

namespace Office365_Backup_and_Restore
{
    static class Program
    {
        /// <summary>Starts the program with the options window as its main form.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frm_option());
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>The status forms' menu items do what the matching buttons do.</summary>
    public class menu_tests
    {
        static void click(ToolStripItem item)
        {
            ui.begin(() => ui.raise_click(item));
        }

        /// <summary>Raises the click of a button or menu item and tells what came of it.</summary>
        static string outcome(Component control)
        {
            try
            {
                ui.invoke(() => ui.raise_click(control));
                return "done";
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                    e = e.InnerException;
                return e.GetType().Name + ": " + e.Message;
            }
        }

        [Theory]
        [InlineData(typeof(frm_backupstatus))]
        [InlineData(typeof(frm_backup_csv_status))]
        public void menu_items_exit_about_and_help_act(Type form_type)
        {
            setup.single("admin@contoso.test", "Admin#2026");
            Form status = null;
            ToolStripItemCollection menu = null;
            ui.invoke(() =>
            {
                status = (Form)Activator.CreateInstance(form_type);
                menu = ((MenuStrip)status.Controls.Find("menuStrip1", true)[0]).Items;
            });

            click(((ToolStripMenuItem)menu["helpToolStripMenuItem"]).DropDownItems["aboutUsToolStripMenuItem"]);
            Form about = null;
            setup.wait_for(() => (about = ui.boxes(true).OfType<frm_about>().FirstOrDefault()) != null);
            ui.invoke(about.Close);

            click(((ToolStripMenuItem)menu["fileToolStripMenuItem"]).DropDownItems["exitToolStripMenuItem"]);
            ui.answer(ui.box("Are you sure you want to exit?"), DialogResult.No);

            // Help opens the online help page; where no program opens web pages (as on a machine
            // without a desktop) it fails, and the menu item must fail the same way.
            Assert.Equal(outcome(status.Controls.Find("btn_HELP", true)[0]),
                outcome(((ToolStripMenuItem)menu["helpToolStripMenuItem"]).DropDownItems["helpContentsToolStripMenuItem"]));
            ui.invoke(status.Dispose);
        }
    }
}

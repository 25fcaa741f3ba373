using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>
    /// Drives the forms as the program does: one UI thread for the whole run, the status forms
    /// shown on it, and the message boxes (under Mono, forms named MessageBoxForm) answered.
    /// </summary>
    static class ui
    {
        static readonly Lazy<Form> host = new Lazy<Form>(() =>
        {
            Form made = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                made = new Form();
                IntPtr handle = made.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return made;
        });

        public static void invoke(Action action)
        {
            host.Value.Invoke(action);
        }

        public static void begin(Action action)
        {
            host.Value.BeginInvoke(action);
        }

        /// <summary>Answers the open file dialog that form opened with path.</summary>
        public static void open_file(string path)
        {
            Form dialog = null;
            setup.wait_for(() => (dialog = boxes(true).FirstOrDefault(f => f.GetType().Name == "DialogForm")) != null);
            // Mono refuses any file while the dialog shows a folder that is gone (its last folder,
            // or ~/Desktop in its place): open the file's folder first, as a user would. A box the
            // dialog raises fails the test's next wait rather than blocking the run.
            foreach (string name in new[] { Path.GetDirectoryName(path), path })
                begin(() =>
                {
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = name;
                    raise_click(dialog.Controls.OfType<Button>().First(b => b.Text == "Open"));
                });
        }

        /// <summary>The message boxes open now (with all, every open window).</summary>
        public static List<Form> boxes(bool all = false)
        {
            // The worker adds its boxes to OpenForms from its own thread: copy again if that
            // happened during the copy.
            List<Form> open = null;
            while (open == null)
            {
                try
                {
                    invoke(() => open = Application.OpenForms.Cast<Form>().ToList());
                }
                catch (InvalidOperationException)
                {
                }
            }
            return open.Where(f => (all || f.GetType().Name == "MessageBoxForm") && f.Visible).ToList();
        }

        public static string text(Form box)
        {
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? box.Text : (string)field.GetValue(box);
        }

        public static void answer(Form box, DialogResult result)
        {
            if (box.IsDisposed || !box.Visible)
                return;
            box.Invoke((Action)(() =>
            {
                box.DialogResult = result;
                box.Close();
            }));
        }

        /// <summary>Raises the Click of a button or menu item on the calling thread.</summary>
        public static void raise_click(System.ComponentModel.Component item)
        {
            item.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Clicks a button of form on the UI thread, and waits for the click to be handled unless
        /// it opens a box. On Windows a box shown by the worker has no owner and leaves the status
        /// window usable; Mono disables the other windows meanwhile, so the click is raised
        /// directly rather than through PerformClick.
        /// </summary>
        public static void click(Form form, string name, bool opens_box = false)
        {
            Action click = () => raise_click(form.Controls.Find(name, true)[0]);
            if (opens_box)
                begin(click);
            else
                invoke(click);
        }

        /// <summary>Waits for a box that says text and returns it.</summary>
        public static Form box(string text)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < deadline)
            {
                Form found = boxes().FirstOrDefault(b => ui.text(b) == text);
                if (found != null)
                    return found;
                Thread.Sleep(50);
            }
            throw new TimeoutException("No box said: " + text);
        }

        /// <summary>Shows the status form made by make, as a new options window does.</summary>
        public static List<string> run(Func<Form> make, Action<Form> during = null)
        {
            return run(null, () =>
            {
                Form status = make();
                status.Show();
                return status;
            }, during);
        }

        /// <summary>
        /// Runs start on the UI thread (with options, or a new options window made there, as the
        /// window the run returns to), which shows a status form and returns it, so that its Load
        /// starts the worker; runs during while the worker copies; then answers each box with OK
        /// until the run brings the options window back. The status
        /// window is hidden again at once: the forms write their labels from the worker thread,
        /// and Mono's libgdiplus is not safe for painting on two threads at a time. Returns what the
        /// boxes said.
        /// </summary>
        public static List<string> run(frm_option options, Func<Form> start, Action<Form> during = null)
        {
            ManualResetEventSlim back = new ManualResetEventSlim();
            Form status = null;
            invoke(() =>
            {
                options = options ?? new frm_option();
                global_var.frm_option = options;
                options.VisibleChanged += (s, e) => { if (options.Visible) back.Set(); };
                status = start();
                status.Hide();
            });
            if (during != null)
                during(status);
            List<string> texts = new List<string>();
            DateTime deadline = DateTime.Now.AddMinutes(4);
            while (!back.Wait(100))
            {
                foreach (Form box in boxes())
                {
                    texts.Add(text(box));
                    answer(box, DialogResult.OK);
                }
                if (DateTime.Now > deadline)
                    throw new TimeoutException("The run did not end; boxes: " + string.Join(" | ", texts));
            }
            invoke(() =>
            {
                status.Dispose();
                options.Dispose();
            });
            return texts;
        }
    }
}

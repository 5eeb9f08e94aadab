/*
 * Hosts the program for the tests and lets them act on it as a user would. ProgramFixture starts
 * one Form1 on a dedicated STA thread with its own message loop, posts each test body to that
 * thread through a hidden control, and rethrows failures on the calling test thread. UI finds menu
 * items and controls by name, clicks them, copies sample data to temporary files, raises mouse and
 * key events through the protected On... methods by reflection, and answers modal windows that
 * open while an action blocks. It finds those windows with timers that tick on the same UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DDFCreator;
using DDFCreator.OtherWindows;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// xUnit shares one ProgramFixture among all classes marked with this collection and runs them
    /// one after another.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }

    /// <summary>
    /// Starts the main window once on its own UI thread, as Main does; test bodies run on that thread.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        /// <summary>
        /// Created on the UI thread; its handle is what Run and Dispose use to reach that thread.
        /// </summary>
        private Control invoker;
        public Form1 Main;

        public ProgramFixture()
        {
            // The constructor blocks on this until the window is shown, so Run never finds invoker
            // or Main unset.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                invoker = new Control();
                // Forces the handle into existence; BeginInvoke throws on a control without one.
                invoker.CreateControl();
                Main = new Form1();
                Main.Show();
                ready.Set();
                // A message loop with no form; it runs until ExitThread is called on this thread.
                Application.Run();
            });
            // Windows Forms controls and their dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive.
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public void Run(Action action)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Queues the body on the UI thread while the test thread waits on done.
            invoker.BeginInvoke((MethodInvoker)delegate
            {
                // Exceptions are caught here so they can be rethrown on the test thread.
                try { action(); }
                catch (Exception e) { error = e; }
                finally
                {
                    // Jeder Test beginnt ohne offene Dokumente
                    foreach (Form child in Main.MdiChildren)
                    {
                        ((DDFForm)child).Ddf.isChanged = false;
                        // isChanged is cleared first so closing asks no save question, which would
                        // block with nobody to answer it.
                        child.Close();
                    }
                    done.Set();
                }
            });
            // Waits at most 120000 ms, two minutes, for the body and the cleanup.
            if (!done.WaitOne(120000))
                throw new TimeoutException("the window did not answer");
            // Rethrows with the original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Dispose()
        {
            // Synchronous, so the message loop has ended its Application.Run before Dispose
            // returns.
            invoker.Invoke((MethodInvoker)Application.ExitThread);
        }
    }

    /// <summary>
    /// Works the program as a user does: menus, files and the modal windows that open meanwhile.
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// Each call makes a uniquely named copy of StartupPath/Data/name in the temporary folder,
        /// so tests may change or delete it.
        /// </summary>
        public static string Data(string name)
        {
            string copy = Path.Combine(Path.GetTempPath(), "ddftest-" + Guid.NewGuid().ToString("N") + "-" + name);
            File.Copy(Path.Combine(Application.StartupPath, "Data", name), copy);
            return copy;
        }

        public static ToolStripMenuItem Menu(Form1 main, string name)
        {
            return Menu(main.MainMenuStrip.Items, name);
        }

        /// <summary>
        /// Depth-first search through nested drop-down items that skips separators and other
        /// non-menu items; returns the first match or null.
        /// </summary>
        private static ToolStripMenuItem Menu(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                if (menu == null)
                    continue;
                if (menu.Name == name)
                    return menu;
                menu = Menu(menu.DropDownItems, name);
                if (menu != null)
                    return menu;
            }
            return null;
        }

        public static void Click(Form1 main, string name)
        {
            // Pumping messages before and after lets the menu state settle and the click's own
            // effects run.
            Application.DoEvents();
            Menu(main, name).PerformClick();
            Application.DoEvents();
        }

        public static Control Find(Control parent, string name)
        {
            foreach (Control c in parent.Controls)
            {
                // Depth-first: a control's own name is checked before its children; null if
                // nothing matches.
                Control found = c.Name == name ? c : Find(c, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Runs action; each modal window that opens meanwhile goes to the next handler.
        /// Returns the texts of the message boxes shown.
        /// </summary>
        public static List<string> Modal(Action action, params Action<Form>[] handlers)
        {
            List<string> messages = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            // Shared by all nested timers, so handlers are used in the order windows open, not per
            // timer.
            int next = 0;
            Exception error = null;
            Func<System.Windows.Forms.Timer> poll = null;
            // Each call starts a new 100 ms timer whose tick scans the open forms.
            poll = () =>
            {
                // Mono fires no timer again while its Tick runs: a window opened by a handler
                // is found by a timer of its own
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Iterates over a copy, because handlers open and close forms while the loop
                    // runs.
                    foreach (Form f in new List<Form>(OpenForms()))
                    {
                        // Only visible modal forms not yet seen; seen stops a form that is still
                        // open from being handled on a later tick.
                        if (!f.Modal || !f.Visible || seen.Contains(f))
                            continue;
                        seen.Add(f);
                        // Message boxes are recognised by the private field msgbox_text; other
                        // modal forms, such as file dialogs, add no text.
                        var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        if (text != null)
                            messages.Add((string)text.GetValue(f));
                        // Started before the handler, because a window the handler opens blocks
                        // inside it; it is stopped once the handler returns.
                        System.Windows.Forms.Timer nested = poll();
                        try
                        {
                            // Windows beyond the given handlers are simply closed.
                            if (next < handlers.Length)
                                handlers[next++](f);
                            else
                                f.Close();
                        }
                        catch (Exception e)
                        {
                            // Keeps only the first error; closing the form lets the blocked action
                            // go on.
                            error = error ?? e;
                            f.Close();
                        }
                        finally
                        {
                            nested.Stop();
                            nested.Dispose();
                        }
                    }
                };
                timer.Start();
                return timer;
            };
            System.Windows.Forms.Timer first = poll();
            try { action(); }
            finally { first.Stop(); first.Dispose(); }
            // Handler errors surface only after action has returned.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return messages;
        }

        /// <summary>
        /// Application.OpenForms is a non-generic collection; this makes it usable for a
        /// List&lt;Form&gt;.
        /// </summary>
        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        /// <summary>
        /// Answers a message box by its button.
        /// </summary>
        public static Action<Form> Answer(string button)
        {
            // Ampersands are removed before comparing, so "&Yes" matches "Yes"; with no match the
            // throw is recorded by Modal, which then closes the form.
            return f =>
            {
                foreach (Control c in f.Controls)
                    if (c is Button && c.Text.Replace("&", "") == button)
                    {
                        ((Button)c).PerformClick();
                        return;
                    }
                throw new InvalidOperationException("no button " + button);
            };
        }

        /// <summary>
        /// Raises a mouse event on a control as Windows Forms does, through its On... method.
        /// </summary>
        public static void Mouse(Control control, string what, MouseButtons button, int x, int y)
        {
            // Single click with a wheel delta of 0.
            Raise(control, "OnMouse" + what, new MouseEventArgs(button, 1, x, y, 0));
        }

        public static void Key(Control control, Keys key)
        {
            Raise(control, "OnKeyDown", new KeyEventArgs(key));
            Raise(control, "OnKeyUp", new KeyEventArgs(key));
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            // Looks up a non-public instance method taking exactly the type of e; with no such
            // method GetMethod returns null and the call throws.
            control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        /// <summary>
        /// A right click into the document's canvas and a click on an entry of the shared context menu.
        /// </summary>
        public static void ContextMenu(Form1 main, DDFForm form, int x, int y, MenuItem entry)
        {
            // Right button down and up at the same point, then the entry is clicked directly.
            Mouse(form, "Down", MouseButtons.Right, x, y);
            Mouse(form, "Up", MouseButtons.Right, x, y);
            entry.PerformClick();
        }

        /// <summary>
        /// The context menu pops up as after a right click (Popup, without showing it).
        /// </summary>
        public static void Popup(ContextMenu menu)
        {
            // OnPopup raises the Popup event, so handlers that prepare the entries run without the
            // menu being shown.
            typeof(ContextMenu).GetMethod("OnPopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(menu, new object[] { EventArgs.Empty });
        }

        public static void Wait(int milliseconds)
        {
            // Keeps pumping messages, so timers and posted calls still run during the wait, unlike
            // a plain sleep.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}

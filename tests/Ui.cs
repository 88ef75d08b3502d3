/*
 * Keeps one MainForm alive on one dedicated STA thread and hands every test body to that thread
 * through a queue. Run blocks the calling test thread until its action has run, then rethrows any
 * failure there, so xUnit sees it as the test's own. Get and Call reach private instance fields
 * and methods by reflection, and Answering closes the modal windows an action opens.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Inwentaryzator.WinFormsGUI;

namespace Inwentaryzator.Tests
{
    /// <summary>
    /// One main window of the program on one UI thread (in Polish, as its users run it); tests hand their work to that thread.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Actions are consumed in order by the UI thread, and each test waits until its own action
        /// has run.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static MainForm mainForm;

        static Ui()
        {
            // The thread is a background thread, so its endless consuming loop does not keep the
            // process alive. The pl-PL culture makes numbers and dates format the way the
            // program's users see them.
            var thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                foreach (var action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            // WinForms windows and dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action<MainForm> test)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        // The database is emptied and the window built and shown only on the first
                        // Run; later tests reuse the same window.
                        if (mainForm == null)
                        {
                            Database.Empty();
                            mainForm = new MainForm();
                            mainForm.Show();
                        }
                        test(mainForm);
                    }
                    catch (Exception e)
                    {
                        // Capture keeps the original stack trace. Set runs after the catch, so the
                        // waiting thread is released whether the test passed or failed.
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        public static T Get<T>(object owner, string name)
        {
            // Only members declared on the owner's runtime type are found, not private members of
            // its base classes.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Runs the action and answers each modal window it opens (a message box or a dialog) with answer; returns their types.
        /// </summary>
        public static List<string> Answering(Action action, Func<Form, DialogResult> answer)
        {
            var opened = new List<string>();
            // Forms that are already open are recorded first, so they are never answered.
            var seen = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The WinForms timer ticks on the UI thread through the message loop that a modal
                // window runs, so it can act while the action is blocked inside a dialog or a
                // message box. Setting DialogResult then closes that modal window.
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Except(seen).Where(f => f.Visible).ToList())
                    {
                        // Adding the form to seen makes sure each window is answered and reported
                        // only once.
                        seen.Add(form);
                        opened.Add(form.GetType().Name);
                        form.DialogResult = answer(form);
                    }
                };
                timer.Start();
                action();
            }
            return opened;
        }
    }
}

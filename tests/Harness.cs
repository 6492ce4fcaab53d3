using System;
using System.Reflection;
using System.Windows.Forms;
using Evolution;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Blizzard.Tests
{
    /// <summary>
    /// Drives a NestingForm as a user would: lists go on the clipboard, the form's own timer and
    /// background worker do the rest while the test pumps its messages.
    /// </summary>
    static class Harness
    {
        public static NestingForm Open()
        {
            // The worker reports to the thread's context, which must be the form's as under
            // Application.Run, not the test runner's.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            NestingForm form = new NestingForm();
            form.Show();
            Pump(0.3);
            return form;
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        public static string Text(NestingForm form, string name)
        {
            object item = Get<object>(form, name);
            return (string)item.GetType().GetProperty("Text").GetValue(item);
        }

        public static void Set(NestingForm form, string box, string text)
        {
            Get<TextBox>(form, box).Text = text;
        }

        /// <summary>
        /// Pumps messages until the condition holds or the seconds run out; gives the condition.
        /// </summary>
        public static bool Pump(double seconds, Func<bool> until = null)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until != null && until())
                {
                    return true;
                }
            }
            return until != null && until();
        }

        public static bool Paste(NestingForm form, string list, int nextState, double seconds = 10)
        {
            Clipboard.SetText(list);
            return Pump(seconds, () => Get<int>(form, "current_state") == nextState);
        }

        /// <summary>
        /// Pastes the pieces, then the stock, and waits for the search to end.
        /// </summary>
        public static bool Nest(NestingForm form, string pieces, string stock, int seconds = 60)
        {
            return Paste(form, pieces, 1) && Paste(form, stock, 2) && Finished(form, seconds);
        }

        public static bool Finished(NestingForm form, int seconds)
        {
            return Pump(seconds, () => Get<Button>(form, "button_repeat").Enabled && !Get<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker_WorkNest").IsBusy);
        }
    }
}

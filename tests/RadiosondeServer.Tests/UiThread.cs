using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RadiosondeServer.Tests
{
    /// <summary>
    /// Runs a window on its own STA thread with a message loop, as Program.Main does, and lets a
    /// test act on it (and on the dialogs it opens) through Invoke.
    /// </summary>
    internal sealed class UiThread : IDisposable
    {
        /// <summary>
        /// One STA thread for every window of the test run: Mono's Windows Forms does not keep
        /// up with a new UI thread for each window.
        /// </summary>
        private static readonly BlockingCollection<Action> windows = new BlockingCollection<Action>();
        private static readonly Thread thread = StartThread();

        private readonly ManualResetEventSlim closed = new ManualResetEventSlim();
        private readonly Form[] formsBefore;
        private volatile Form form;

        private static Thread StartThread()
        {
            Thread uiThread = new Thread(() =>
            {
                foreach (Action runWindow in windows.GetConsumingEnumerable()) runWindow();
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            return uiThread;
        }

        public UiThread(Func<Form> create)
        {
            Exception failure = null;
            formsBefore = Application.OpenForms.Cast<Form>().ToArray();
            windows.Add(() =>
            {
                try
                {
                    form = create();
                    Application.Run(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                closed.Set();
            });
            Assert.True(WaitUntil(() => failure != null || (form != null && form.IsHandleCreated)), "the window did not open");
            Assert.Null(failure);
        }

        public Form Form { get { return form; } }

        /// <summary>Runs the action on the window's thread; a window that no longer answers fails the test.</summary>
        public T Do<T>(Func<T> action)
        {
            IAsyncResult result = form.BeginInvoke(action);
            if (!result.AsyncWaitHandle.WaitOne(30000)) throw new TimeoutException("the window's thread did not answer");
            return (T)form.EndInvoke(result);
        }

        public void Do(Action action)
        {
            Do(() => { action(); return true; });
        }

        /// <summary>Waits for a window (a dialog too) opened since this one that matches.</summary>
        public Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            Assert.True(WaitUntil(() => (found = Do(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => !formsBefore.Contains(form) && match(form)))) != null), "no such window opened");
            return found;
        }

        /// <summary>Answers the dialog that matches, on the window's thread.</summary>
        public void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            Form dialog = WaitForForm(match);
            Do(() => answer(dialog));
        }

        public bool Closed()
        {
            return closed.Wait(30000);
        }

        public void Dispose()
        {
            if (!closed.IsSet)
            {
                try { Do(() => form.Close()); } catch (Exception) { }
                closed.Wait(30000);
            }
        }

        public static bool WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Raises a control's event as the user's action does (OnDoubleClick, OnMouseWheel...).</summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }
    }
}

// Stand-in for Xamarin.Forms (not served here): the host's side. It runs the main thread, where
// the pages' code and the continuations of their awaits run, takes the alerts, and acts as the
// user's hands and eyes: it finds controls by AutomationId or x:Name, taps, types and focuses.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Host
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        // What the main thread threw and nobody caught, as in an async void method.
        public static readonly List<Exception> Errors = new List<Exception>();

        // Each alert shown, as "title: message"; a two-button alert is answered with AlertAnswer.
        public static readonly List<string> Alerts = new List<string>();
        public static bool AlertAnswer;

        static readonly Thread main = StartMainThread();

        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));
            public override void Send(SendOrPostCallback callback, object state) => Invoke(() => callback(state));
        }

        static Thread StartMainThread()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new MainContext());
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // On a device an exception left uncaught on the UI thread ends the app;
                        // here it is recorded and the loop takes the next action.
                        Errors.Add(e);
                    }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
            return thread;
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (Thread.CurrentThread == main)
                return func();
            var result = new TaskCompletionSource<T>();
            queue.Add(() =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        public static void Invoke(Action action) => Invoke(() => { action(); return true; });

        // Waits until the condition holds on the main thread, or the time limit runs out.
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!Invoke(condition))
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        internal static bool Alert(string title, string message)
        {
            Alerts.Add(title + ": " + message);
            return AlertAnswer;
        }

        public static Page CurrentPage => Invoke(() => (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage);

        public static IEnumerable<Element> Descendants(Element element)
        {
            return element.LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        public static T Find<T>(Element within, string automationIdOrName) where T : Element
        {
            return Invoke(() => within.FindByName<T>(automationIdOrName)
                ?? Descendants(within).OfType<T>().FirstOrDefault(e => e.AutomationId == automationIdOrName)
                ?? throw new InvalidOperationException("No " + typeof(T).Name + " " + automationIdOrName));
        }

        public static IList<string> Texts(Element within)
        {
            return Invoke(() => Descendants(within).OfType<Label>().Select(label => label.Text).ToList());
        }

        public static void Tap(Element element)
        {
            Invoke(() =>
            {
                if (element is ToolbarItem item)
                    item.Activate();
                else
                    ((Button)element).SendClicked();
            });
        }

        public static void Type(Entry entry, string text)
        {
            Invoke(() =>
            {
                entry.Focus();
                entry.Text = text;
            });
        }
    }
}

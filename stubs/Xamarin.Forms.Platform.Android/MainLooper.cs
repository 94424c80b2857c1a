// Stand-in for the phone's main thread (Android's main looper): a loop that runs what is posted to
// it in order. It is the SynchronizationContext of that thread, so an await there resumes there.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The main loop. Loop runs it on the calling thread until Quit.
    /// </summary>
    public sealed class MainLooper : SynchronizationContext
    {
        private static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private static readonly Action _quit = () => { };
        private static Thread _thread;

        public static new MainLooper Current { get; } = new MainLooper();

        public static bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// Runs the loop on this thread, which becomes the main thread, until Quit. An exception
        /// thrown by a posted call ends the loop and comes out here, as a crash ends an app.
        /// </summary>
        public static void Loop()
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(Current);
            for (var action = _queue.Take(); action != _quit; action = _queue.Take())
            {
                action();
            }
        }

        public static void Quit() => _queue.Add(_quit);

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}

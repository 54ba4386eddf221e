// Stand-in for the phone's main (UI) thread: Android's main Looper and its MessageQueue. One
// dedicated thread runs queued work in order of due time; a SynchronizationContext installed on it
// brings `await` continuations of UI code back to it, as Xamarin.Android does.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.StandIn
{
    /// <summary>
    /// The UI thread and its queue of work.
    /// </summary>
    internal sealed class UiLoop
    {
        private sealed class Item
        {
            public long Due;
            public long Seq;
            public Action Work;
            public object Owner;
            public object Token;
        }

        private readonly object gate = new object();
        private readonly List<Item> queue = new List<Item>();
        private readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        private readonly Thread thread;
        private long seq;
        private bool running;
        private long lastActivity;

        /// <summary>
        /// Starts the UI thread.
        /// </summary>
        public UiLoop()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        /// <summary>
        /// The UI thread.
        /// </summary>
        public Thread Thread => thread;

        /// <summary>
        /// Milliseconds since the loop started (the uptime clock of Handler.PostAtTime).
        /// </summary>
        public long Now => clock.ElapsedMilliseconds;

        /// <summary>
        /// Queues work to run after delayMillis; owner and token let RemoveCallbacks find it.
        /// </summary>
        public void Post(Action work, long delayMillis = 0, object owner = null, object token = null)
        {
            lock (gate)
            {
                var item = new Item { Due = Now + Math.Max(0, delayMillis), Seq = seq++, Work = work, Owner = owner, Token = token };
                int i = queue.Count;
                while (i > 0 && (queue[i - 1].Due > item.Due))
                {
                    i--;
                }
                queue.Insert(i, item);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Queues work ahead of everything else.
        /// </summary>
        public void PostAtFront(Action work, object owner = null)
        {
            lock (gate)
            {
                queue.Insert(0, new Item { Due = 0, Seq = seq++, Work = work, Owner = owner });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Drops queued work of the given owner matching the predicate.
        /// </summary>
        public void Remove(object owner, Func<Action, object, bool> match)
        {
            lock (gate)
            {
                queue.RemoveAll(it => ReferenceEquals(it.Owner, owner) && match(it.Work, it.Token));
            }
        }

        /// <summary>
        /// Drops all queued work.
        /// </summary>
        public void Clear()
        {
            lock (gate)
            {
                queue.Clear();
            }
        }

        /// <summary>
        /// Whether work of the given owner matching the predicate is queued.
        /// </summary>
        public bool Has(object owner, Func<Action, object, bool> match)
        {
            lock (gate)
            {
                return queue.Exists(it => ReferenceEquals(it.Owner, owner) && match(it.Work, it.Token));
            }
        }

        /// <summary>
        /// Whether the loop is running nothing and nothing is due within horizonMillis.
        /// </summary>
        public bool IsQuiet(long horizonMillis)
        {
            lock (gate)
            {
                return !running && (queue.Count == 0 || queue[0].Due > Now + horizonMillis);
            }
        }

        /// <summary>
        /// Milliseconds since the loop last ran or received work.
        /// </summary>
        public long SinceActivity
        {
            get
            {
                lock (gate)
                {
                    return Now - lastActivity;
                }
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            while (true)
            {
                Item next;
                lock (gate)
                {
                    while (true)
                    {
                        if (queue.Count > 0)
                        {
                            long wait = queue[0].Due - Now;
                            if (wait <= 0)
                            {
                                break;
                            }
                            Monitor.Wait(gate, (int)Math.Min(wait, int.MaxValue));
                        }
                        else
                        {
                            Monitor.Wait(gate);
                        }
                    }
                    next = queue[0];
                    queue.RemoveAt(0);
                    running = true;
                    lastActivity = Now;
                }
                try
                {
                    next.Work();
                }
                catch (Exception e)
                {
                    HostState.ReportCrash(e);
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        lastActivity = Now;
                        Monitor.PulseAll(gate);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends `await` continuations and Post/Send calls made on the UI thread back to it.
    /// </summary>
    internal sealed class UiSynchronizationContext : SynchronizationContext
    {
        private readonly UiLoop loop;

        /// <summary>
        /// Creates the context of the given loop.
        /// </summary>
        public UiSynchronizationContext(UiLoop loop)
        {
            this.loop = loop;
        }

        /// <inheritdoc/>
        public override void Post(SendOrPostCallback d, object state)
        {
            loop.Post(() => d(state));
        }

        /// <inheritdoc/>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == loop.Thread)
            {
                d(state);
            }
            else
            {
                HostState.Run(() => d(state));
            }
        }

        /// <inheritdoc/>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}

/*
 * Pulls log lines from a px player and passes those whose level matches a chosen filter to
 * subscribed callbacks. A LogRoutine coroutine, started on the supplied MonoBehaviour, reads one
 * line at a time from the player into logQueue and dispatches queued entries. When both the player
 * and the queue are empty, it yields a frame and then repeats. Entries pushed directly with mui or
 * blpg go through the same queue and filter. Listeners share one multicast delegate field, updated
 * with compare-and-swap loops. Starting again clears the queue and replaces any running routine,
 * while stopping flushes whatever is still queued on the caller's thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class ps
{
    /// <summary>
    /// Log entry that pairs a pr level with its text. The private setters are only called from the
    /// constructor, so neither value changes after construction.
    /// </summary>
    public class a
    {
        public a(pr level, string message)
        {
            this.AssignMessage(message);
            this.AssignLevel(level);
        }

        /// <summary>
        /// Returns the same level field that muc reads; blou and mua likewise both return the
        /// message.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public pr blow()
        {
            return this.muc();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string blou()
        {
            return this.mua();
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void AssignMessage(string value)
        {
            this.SetMessage(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void AssignLevel(pr value)
        {
            this.SetLevel(value);
        }

        private string message;

        private pr level;

        [System.Runtime.CompilerServices.SpecialName]
        public pr muc()
        {
            return this.level;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string mua()
        {
            return this.message;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetMessage(string value)
        {
            this.message = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetLevel(pr value)
        {
            this.level = value;
        }
    }

    /// <summary>
    /// Hand-built iterator that drives the log pump as a Unity coroutine. State 0 is the initial
    /// value, 1 means suspended after a yield, and -1 means finished or cancelled.
    /// </summary>
    private sealed class LogRoutine : IEnumerator, IDisposable, IEnumerator<object>
    {
        object IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return this.current;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public LogRoutine()
        {
        }

        public bool MoveNext()
        {
            // The state drops to -1 before any work, so if the loop throws, the iterator stays
            // finished; only a yield puts it back to 1.
            int previous = this.state;
            this.state = -1;
            switch (previous)
            {
                default:
                    return false;
                case 0:
                case 1:
                    break;
            }

            // Each pass reads at most one new line and then dispatches one queued entry, so a
            // burst is drained within a single frame. Example: with two lines pending and an empty
            // queue, pass one enqueues and dispatches line one, pass two does the same for line
            // two, and pass three reads null with an empty queue and yields.
            while (true)
            {
                this.entry = owner.ReadPlayerLog();
                if (this.entry != null)
                {
                    owner.logQueue.Enqueue(this.entry);
                }

                if (owner.logQueue.Count <= 0)
                {
                    // Yielding null makes Unity wait for the next frame. State 1 lets the next
                    // MoveNext resume, unless Dispose or Cancel ran first, in which case the state
                    // stays -1 and the next call returns false.
                    this.current = null;
                    if (!this.disposing)
                    {
                        this.state = 1;
                    }

                    break;
                }

                owner.ProcessNextEntry();
            }

            return true;
        }

        /// <summary>
        /// Repeats MoveNext's logic and state handling step for step. It is not an IEnumerator
        /// member, so Unity's coroutine scheduler calls MoveNext rather than this.
        /// </summary>
        public bool Advance()
        {
            int previous = this.state;
            this.state = -1;
            if (previous != 0 && previous != 1)
            {
                return false;
            }

            for (;;)
            {
                this.entry = this.owner.ReadPlayerLog();
                if (this.entry != null)
                {
                    this.owner.logQueue.Enqueue(this.entry);
                }

                if (this.owner.logQueue.Count > 0)
                {
                    this.owner.ProcessNextEntry();
                    continue;
                }

                this.current = null;
                if (!this.disposing)
                {
                    this.state = 1;
                }

                return true;
            }
        }

        /// <summary>
        /// Like Dispose, marks the routine as disposing and sets state to -1, so the next MoveNext
        /// returns false without reading the player.
        /// </summary>
        public void Cancel()
        {
            this.disposing = true;
            this.state = -1;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            // Rewinding is not supported; blph and muj create a new instance instead.
            throw new System.NotSupportedException();
        }

        public void Restart()
        {
            throw new System.NotSupportedException();
        }

        [System.Runtime.CompilerServices.SpecialName]
        private object GetCurrentObject()
        {
            return this.current;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private object GetCurrent()
        {
            return this.current;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose()
        {
            this.disposing = true;
            this.state = -1;
        }

        internal ps.a entry;

        /// <summary>
        /// Must be set before the first MoveNext, which dereferences it; CreateLogRoutine and
        /// NewLogRoutine set it in the object initializer.
        /// </summary>
        internal ps owner;

        internal object current;

        internal bool disposing;

        internal int state;
    }

    /// <summary>
    /// The routine last started on behaviour, kept so blph, muj, blpi and muk can stop it.
    /// </summary>
    private IEnumerator logRoutine;

    private MonoBehaviour behaviour;

    private px player;

    private string logText = string.Empty;

    /// <summary>
    /// Multicast delegate holding every listener. It is null when there are none, which is why
    /// callers check it before invoking or enumerating it.
    /// </summary>
    private System.Action<ps.a> logCallback;

    /// <summary>
    /// Entries waiting to be dispatched, filled by the routine and by mui and blpg. It is a plain
    /// Queue with no locking, unlike the compare-and-swap updates on logCallback.
    /// </summary>
    private Queue<ps.a> logQueue;

    /// <summary>
    /// Filter value: an entry is dispatched only when its level equals this exactly, not when it
    /// ranks above it. Until blpl or mun sets it, it holds default(pr).
    /// </summary>
    private pr logLevel;

    internal ps(MonoBehaviour behaviour, px player)
    {
        this.behaviour = behaviour;
        this.player = player;
        this.logQueue = new Queue<ps.a>();
    }

    /// <summary>
    /// Dequeues one entry and passes it on only if it is non-null and its level equals logLevel;
    /// any other entry is dropped, not requeued. Queue.Dequeue throws InvalidOperationException on
    /// an empty queue, so every caller checks Count first.
    /// </summary>
    private void ProcessNextEntry()
    {
        ps.a entry = this.logQueue.Dequeue();
        if (entry == null || entry.muc() != this.logLevel)
        {
            return;
        }

        if (this.logCallback != null)
        {
            this.logCallback(entry);
        }
    }

    /// <summary>
    /// Restarts the pump. Clearing first discards entries queued before the restart, and stopping
    /// the old routine before starting the new one keeps two routines from polling the player at
    /// once.
    /// </summary>
    public void blph()
    {
        this.logQueue.Clear();
        if (this.logRoutine != null)
        {
            this.behaviour.StopCoroutine(this.logRoutine);
        }

        this.logRoutine = this.CreateLogRoutine();
        this.behaviour.StartCoroutine(this.logRoutine);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blpq(System.Action<ps.a> listener)
    {
        if (this.logCallback != null)
        {
            this.RemoveLogListener(listener);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void AddLogListener(System.Action<ps.a> listener)
    {
        // Lock-free add: combine onto a snapshot and publish the result only if the field still
        // holds that snapshot. If another thread swapped it in between, CompareExchange returns
        // the newer value and the loop retries with it.
        System.Action<ps.a> current = this.logCallback;
        while (true)
        {
            System.Action<ps.a> expected = current;
            System.Action<ps.a> combined = (System.Action<ps.a>)Delegate.Combine(expected, listener);
            current = Interlocked.CompareExchange(ref this.logCallback, combined, expected);
            if (ReferenceEquals(current, expected))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Does the same as blph: clears the queue, stops any old routine and starts a fresh one.
    /// </summary>
    public void muj()
    {
        this.logQueue.Clear();
        if (this.logRoutine != null)
        {
            this.behaviour.StopCoroutine(this.logRoutine);
        }

        this.logRoutine = this.CreateLogRoutine();
        this.behaviour.StartCoroutine(this.logRoutine);
    }

    /// <summary>
    /// mur makes the same call; both go through the compare-and-swap add.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void blpp(System.Action<ps.a> listener)
    {
        this.AddLogListener(listener);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public pr mum()
    {
        return this.logLevel;
    }

    /// <summary>
    /// Applies the same null check and exact-level filter as ProcessNextEntry, using an explicit
    /// flag.
    /// </summary>
    private void DispatchNextEntry()
    {
        ps.a entry = this.logQueue.Dequeue();
        if (entry != null)
        {
            bool matchesLevel = entry.muc() == this.logLevel;
            if (matchesLevel && this.logCallback != null)
            {
                this.logCallback(entry);
            }
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blpl(pr level)
    {
        this.logLevel = level;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string muo()
    {
        return this.logText;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string blpm()
    {
        return this.logText;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mun(pr level)
    {
        this.logLevel = level;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mur(System.Action<ps.a> listener)
    {
        this.AddLogListener(listener);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mus(System.Action<ps.a> listener)
    {
        if (this.logCallback != null)
        {
            this.RemoveLogListener(listener);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    private ps.a FetchPlayerLog()
    {
        // Same mapping as ReadPlayerLog: null or empty text from mwj yields null, and otherwise
        // the text is wrapped with a level derived from mwk.
        string text = this.player.mwj();
        bool hasText = !string.IsNullOrEmpty(text);
        if (hasText)
        {
            int nativeLevel = this.player.mwk();
            pr level = pr.Debug;
            switch (nativeLevel)
            {
                case 3:
                    level = pr.Error;
                    break;
                case 4:
                    level = pr.Warning;
                    break;
            }

            return new ps.a(level, text);
        }

        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public pr blpk()
    {
        return this.logLevel;
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void DetachLogListener(System.Action<ps.a> listener)
    {
        System.Action<ps.a> action = this.logCallback;
        System.Action<ps.a> expected;
        do
        {
            expected = action;
            // Same compare-and-swap retry as RemoveLogListener, written as a do-while loop.
            action = Interlocked.CompareExchange(ref this.logCallback, (System.Action<ps.a>)Delegate.Remove(expected, listener), expected);
        }
        while (!ReferenceEquals(action, expected));
    }

    [System.Diagnostics.DebuggerHiddenAttribute]
    private IEnumerator CreateLogRoutine()
    {
        return new ps.LogRoutine()
        {
            owner = this
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    private ps.a ReadPlayerLog()
    {
        // Polls the player once. Null or empty text means nothing new, and the resulting null is
        // what lets the routine decide to yield.
        string text = this.player.mwj();
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        pr level;
        // A value of 3 maps to pr.Error, 4 maps to pr.Warning, and any other value maps to
        // pr.Debug. For example, 4 with text "x" gives an entry with pr.Warning and "x".
        switch (this.player.mwk())
        {
            case 3:
                level = pr.Error;
                break;
            case 4:
                level = pr.Warning;
                break;
            default:
                level = pr.Debug;
                break;
        }

        return new ps.a(level, text);
    }

    /// <summary>
    /// Walks a snapshot of the invocation list and removes each listener through the
    /// compare-and-swap loop, so the field ends null unless another thread adds a listener
    /// meanwhile.
    /// </summary>
    public void mul()
    {
        if (this.logCallback != null)
        {
            foreach (System.Action<ps.a> listener in this.logCallback.GetInvocationList())
            {
                this.RemoveLogListener(listener);
            }
        }
    }

    /// <summary>
    /// Queues an entry without touching the player. It is dispatched, subject to the level filter,
    /// the next time the routine runs or blpi or muk flush the queue; a restart through blph or muj
    /// discards it first. blpg does the same.
    /// </summary>
    internal void mui(pr level, string message)
    {
        this.logQueue.Enqueue(new ps.a(level, message));
    }

    internal void blpg(pr level, string message)
    {
        this.logQueue.Enqueue(new ps.a(level, message));
    }

    /// <summary>
    /// Stops the routine, then dispatches everything still queued on the caller's thread. Lines
    /// still pending in the player are not read.
    /// </summary>
    public void blpi()
    {
        if (this.logRoutine != null)
        {
            this.behaviour.StopCoroutine(this.logRoutine);
        }

        while (this.logQueue.Count > 0)
        {
            this.ProcessNextEntry();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void CombineLogListener(System.Action<ps.a> listener)
    {
        System.Action<ps.a> action = this.logCallback;
        System.Action<ps.a> expected;
        do
        {
            expected = action;
            action = Interlocked.CompareExchange(ref this.logCallback, (System.Action<ps.a>)Delegate.Combine(expected, listener), expected);
        }
        while (!ReferenceEquals(action, expected));
    }

    private IEnumerator NewLogRoutine()
    {
        return new ps.LogRoutine()
        {
            owner = this
        };
    }

    /// <summary>
    /// Does the same as mul, with an index loop over the invocation-list snapshot and an explicit
    /// cast per element.
    /// </summary>
    public void blpj()
    {
        bool hasListeners = this.logCallback != null;
        if (hasListeners)
        {
            System.Delegate[] array = this.logCallback.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                this.RemoveLogListener((System.Action<ps.a>)array[i]);
            }
        }
    }

    /// <summary>
    /// Does the same as blpi: stops the routine, then flushes the queue through the level filter.
    /// </summary>
    public void muk()
    {
        bool isRunning = this.logRoutine != null;
        if (isRunning)
        {
            this.behaviour.StopCoroutine(this.logRoutine);
        }

        while (this.logQueue.Count > 0)
        {
            this.ProcessNextEntry();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    private void RemoveLogListener(System.Action<ps.a> listener)
    {
        // Delegate.Remove takes out the last occurrence of the listener, so a listener added twice
        // needs two removals. The retry loop works as in AddLogListener.
        System.Action<ps.a> current = this.logCallback;
        while (true)
        {
            System.Action<ps.a> expected = current;
            System.Action<ps.a> remaining = (System.Action<ps.a>)Delegate.Remove(expected, listener);
            current = Interlocked.CompareExchange(ref this.logCallback, remaining, expected);
            if (ReferenceEquals(current, expected))
            {
                break;
            }
        }
    }
}

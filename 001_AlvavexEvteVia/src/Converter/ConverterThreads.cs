namespace Alvavex.EvteVia.Converter
{
    using global::System;
    using System.Collections.Generic;
    using global::System.Text;
    using global::System.Runtime.InteropServices;
    using global::System.Threading;

    internal class ThreadEventArgs : EventArgs
    {
        internal ThreadKind _threadKind;
        internal Thread _thread;

        internal ThreadEventArgs(Thread thread, ThreadKind threadKind)
        {
            this._threadKind = threadKind;
            this._thread = thread;
        }

        internal Thread Thread { get { return this._thread; } }
    }

    /// <summary>
    /// One queued or running conversion job; the lock in FileConverterThread guards State and the
    /// list it sits in.
    /// </summary>
    internal class ThreadConverter
    {
        internal Thread Thread; // the thread
        internal IFileConverter Converter; // the job executed in this thread
        internal IDocument Document;    // the document for this this
        internal int Prio;              // the prio: 1000: direecty after finishing loading, 105: During pre reading, 100: older jobs (printing, export etc)
        internal ConverterState State = ConverterState.NotStarted; // the state of the job
    }

    internal class FileConverterThread
    {
        #region local events
        /// <summary>
        /// The event raised when the state of conversion is changed <see cref="ConverterState"/>
        /// </summary>
        internal event ThreadEventHandler ThreadStarted;

        /// <summary>
        /// The event raised when the conversion is finished or aborted <see cref="ConverterState"/>
        /// </summary>
        internal event ThreadEventHandler ThreadStopped;
        #endregion

        /// <summary>
        /// Waiting jobs are kept sorted by Prio, highest first; jobs with equal Prio keep the order
        /// in which they were added.
        /// </summary>
        List<ThreadConverter> _threadConvertersWaiting = new List<ThreadConverter>(); // jobs that has to be executed
        object _lockRunning = new object(); // object for locked access
        /// <summary>
        /// Thread limit for normal jobs; jobs with Prio above 100 may start a thread beyond this
        /// limit.
        /// </summary>
        int _maxThreads = 1;            // number of available processors
        List<ThreadConverter> _threadConvertersRunning = new List<ThreadConverter>(); // jobs that are in execution
        List<Thread> _runningThreads = new List<Thread>(); // array of available threads
        /// <summary>
        /// Starting value of today's midnight makes the first time check in Add show a long gap.
        /// </summary>
        DateTime _timeLastStart = DateTime.Today;       // store last time for checking if the last start is more than 1/3 sec ago
        System.Threading.Timer _timer = null;           // time for scheduling next start after 300 ms

        /// <summary>
        /// standard constructor
        /// </summary>
        internal FileConverterThread()
        {
        }

        /// <summary>
        /// desctructor, for setting threads free.
        /// </summary>
        ~FileConverterThread()
        {
            // Flags running jobs to stop, then waits for each thread to end, so the finalizer can
            // block until the current conversions return.
            this.Stop(null);
            for (int i = 0; i < this._runningThreads.Count; i++)
            {
                if (this._runningThreads[i] != null)
                {
                    this._runningThreads[i].Join();
                    this._runningThreads.RemoveAt(i); i--;
                }
            }
            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
        }

        /// <summary>
        /// Thread.Suspend is obsolete and pauses threads wherever they are; holding _lockRunning
        /// meanwhile keeps any of them from being paused while it holds that lock.
        /// </summary>
        internal bool Suspend()
        {
            lock (this._lockRunning)
            {
                for (int i = 0; i < this._runningThreads.Count; i++)
                {
                    if (this._runningThreads[i].IsAlive)
                        this._runningThreads[i].Suspend();
                }
            }
            return true;
        }

        /// <summary>
        /// add a new job for execution. Jobs with higer prio than 100 (for example loading direct of first page) will be executed parallel, other jobs sequenciall.
        /// </summary>
        /// <param name="nextJob">job interface</param>
        /// <param name="doc">the document for the job</param>
        /// <param name="prio">the prio (1000: directly after loading, 105: when pre-loading</param>
        public void Add(IFileConverter nextJob, IDocument doc, int prio)
        {
            int countStarted = 0;
            lock (this._lockRunning)
            {
                ThreadConverter nextJob2 = new ThreadConverter();
                nextJob2.Converter = nextJob;
                nextJob2.Document = doc;
                nextJob2.State = ConverterState.NotStarted;
                nextJob2.Thread = null;
                nextJob2.Prio = prio;
                if (this._threadConvertersWaiting.Count > 0)
                {
                    int i;
                    // Searches from the end for the last job with equal or higher Prio and inserts
                    // after it; if there is none, the job goes to the front.
                    for (i = this._threadConvertersWaiting.Count - 1; i >= 0; i--)
                    {
                        if (this._threadConvertersWaiting[i].Prio >= prio)
                        {
                            this._threadConvertersWaiting.Insert(i + 1, nextJob2);
                            break;
                        }
                    }
                    if (i == -1)
                        this._threadConvertersWaiting.Insert(0, nextJob2);
                }
                else
                    this._threadConvertersWaiting.Add(nextJob2);
                countStarted = this._threadConvertersRunning.Count;
            }
            // With fewer than three running jobs, a thread is started at once.
            if (countStarted < 3)   // no load; perform directly
                this.Start();
            else        // load; plan timer
            {
                System.DateTime timeNow = System.DateTime.Now;
                System.TimeSpan span = timeNow - this._timeLastStart;
                // TimeSpan.Milliseconds is only the 0-999 part of the span, not the total, so a
                // gap of 1.1 s reads as 100.
                if (span.Milliseconds > 300)    // normal plan
                    this.Start();
                else
                {
                    if (this._timer != null)
                    {
                        this._timer.Dispose();
                        this._timer = null;
                    }
                    // Timer that fires every 100 ms; Start disposes it on the first tick, so it
                    // calls Start about once.
                    this._timer = new System.Threading.Timer(new TimerCallback(timer_Elapsed),
                            this, // send this as the state object
                            100, 100);
                }
            }
            // Start is called again no matter which branch ran, so a thread can be started even
            // while the timer is pending.
            this.Start();
        }

        // The Timer objec calls the EventHandler at regular intervals.
        static void timer_Elapsed(object conv)
        {
            ((FileConverterThread)conv).Start();
        }

        /// <summary>
        /// Start the converter
        /// </summary>
        private bool Start()
        {
            // Records the start time and stops any pending timer before threads are started.
            this._timeLastStart = System.DateTime.Now;
            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
            lock (this._lockRunning)
            {
                // Finished threads are joined and removed so their count no longer takes up the
                // thread limit.
                for (int i = 0; i < this._runningThreads.Count; i++)
                {
                    if (this._runningThreads[i].IsAlive == false)
                    {
                        this._runningThreads[i].Join();
                        this._runningThreads.RemoveAt(i); i--;
                    }
                }
                if (this._threadConvertersWaiting.Count > 0)
                {
                    // A high-priority job at the head gets its own extra thread even when the
                    // limit is reached.
                    if (this._runningThreads.Count < this._maxThreads || this._threadConvertersWaiting[0].Prio > 100)
                    {
                        Thread nextThread = new Thread(new ThreadStart(this.DoConvert));
                        this._runningThreads.Add(nextThread);
                        nextThread.IsBackground = true;
                        nextThread.Start();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// all operations in this class will be aborted when the value turns from false to true
        /// </summary>
        private void SetIsStopped(bool value, IDocument doc)
        {
            // Only jobs that are running and have a thread and a converter get the flag; waiting
            // jobs are not touched, so StopAll removes them separately.
            lock (this._lockRunning)
            {
                for (int i = 0; i < this._threadConvertersRunning.Count; i++)
                {
                    if (this._threadConvertersRunning[i].Thread != null &&
                        this._threadConvertersRunning[i].Converter != null &&
                        this._threadConvertersRunning[i].State == ConverterState.Running)
                    {
                        // A null doc applies the flag to every running job.
                        if (doc == null || this._threadConvertersRunning[i].Document == doc)
                            this._threadConvertersRunning[i].Converter.IsStopped = value;
                    }
                }
            }
        }

        /// <summary> abort all operations
        /// </summary>
        public bool Stop(IDocument doc)
        {
            // set the flag
            this.SetIsStopped(true, doc);
            return true;
        }

        /// <summary> abort all operations
        /// </summary>
        internal bool StopAll(IDocument doc)
        {
            // remove jobs from list
            lock (this._lockRunning)
            {
                // Waiting jobs of this document are removed first, so no new thread picks them up
                // before the running ones are flagged.
                for (int i = 0; i < this._threadConvertersWaiting.Count; i++)
                {
                    if (this._threadConvertersWaiting[i].Document == doc)
                    {
                        this._threadConvertersWaiting.RemoveAt(i);
                        i--;
                    }
                }
            }
            this.Stop(doc);
            return true;
        }

        /// <summary>
        /// the main function of the thread, gets a job and executes it. This is done as long as jobs are available
        /// </summary>
        private void DoConvert()
        {
            Thread threadCurrent = Thread.CurrentThread;
            while (true)
            {
                ThreadConverter nextJob = null; // de pending job
                // get next job
                lock (this._lockRunning)
                {
                    if (this._threadConvertersWaiting.Count > 0)
                    {
                        nextJob = this._threadConvertersWaiting[0];
                        this._threadConvertersWaiting.RemoveAt(0);
                        nextJob.Thread = threadCurrent;
                        // Jobs above Prio 100 run at BelowNormal; all others run at Lowest.
                        if (nextJob.Prio > 100)
                            threadCurrent.Priority = ThreadPriority.BelowNormal;
                        else
                            threadCurrent.Priority = ThreadPriority.Lowest;
                        this._threadConvertersRunning.Add(nextJob);
                        nextJob.State = ConverterState.Running;
                    }
                    else
                        break;
                }
                // execute the job
                try
                {
                    if (!nextJob.Converter.Convert())
                        Logger.GetNativeLogger().Error("FileConverterThread.StartConvert: " +
                            string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, nextJob.Converter.ComodErrNr,
                            nextJob.Converter.ComodErrText, nextJob.Converter.SourceFileName));
                }
                catch (System.IO.FileNotFoundException)
                {
                    Logger.GetNativeLogger().Error("Comod.net not found");
                }
                catch (System.Exception ex)
                {
                    Logger.GetNativeLogger().Error("FileConverterThread.StartConvert: " + ex.ToString());
                }
                // remove from running list
                lock (this._lockRunning)
                {
                    this._threadConvertersRunning.Remove(nextJob);
                    nextJob.State = ConverterState.Finished;
                }
            }
        }

        /// <summary>
        /// false for single processor operation
        /// </summary>
        public bool MulticoreUsage
        {
            set
            {
                if (value)
                {
                    // One core is left free for the UI; on a single-core machine the limit is
                    // still 1.
                    this._maxThreads = System.Environment.ProcessorCount - 1;
                    if (this._maxThreads < 1)
                        this._maxThreads = 1;
                }
                else
                    this._maxThreads = 1;
            }
        }
    }
}

/*
 * Runs the crawl on thread-pool workers. RunWork creates up to NumberThread workers. Each DoWork
 * pass takes a link index from ScanV2.TotalScan, marks that link checked and passes its address to
 * ScanV2.Scan. When a pass ends, whether it succeeded or failed, its completion event reaches
 * worker_OnWorkComplete, which either retires the worker or queues it again. A static
 * ManualResetEvent shared by all workers gates every pass, so Pause holds new passes and Resume
 * releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

class SOLNOTIAMultiThread
{
    public class MultiThread
    {
        public event WorkCompleteHandler OnWorkComplete;
        public delegate void WorkCompleteHandler(MultiThread worker);
        /// <summary>
        /// Created signaled so workers run at once. Because it is static, one Pause or Resume
        /// affects every worker, and DoWork waits on it only once, before it claims a link.
        /// </summary>
        public static ManualResetEvent trigger = new ManualResetEvent(true);
        private int id;
        public int idThread { get; set; }
        public int idScan { get; set; }

        public MultiThread(int idThread)
        {
            this.idThread = idThread;
        }

        private void DoWork(object state)
        {
            string ParseHref = "-";

            try
            {
                trigger.WaitOne();
                // A reused pool thread keeps the name an earlier pass gave it, and a name can be set
                // only once.
                try { Thread.CurrentThread.Name = "Thread.Name-" + state; } catch (InvalidOperationException) { }
                lock (state)
                {
                    Thread.Sleep(2);
                }

                id = ScanV2.TotalScan(state);

                // Setting checker marks the link at index id as taken before it is scanned, and
                // its href is the address Scan receives.
                ScanV2.itemLink[id].checker = true;
                ParseHref = ScanV2.itemLink[id].href;
                idThread = (int)state;

                ScanV2.TotalIdScan = id;
                ScanV2.Scan(idThread, id, ParseHref);
            }
            catch (Exception ex)
            {
                idThread = (int)state;
                Console.WriteLine("------Exception-DoWork: " + idThread + " --- " + ex.Message);
            }

            // Fired on both the success path and the exception path, so the controller always gets
            // to retire or restart this worker.
            if (OnWorkComplete != null)
            {
                OnWorkComplete(this);
            }
        }
        public void Start(object idThread)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(DoWork), idThread);
        }

        public static void Pause()
        {
            trigger.Reset();
        }

        public static void Resume()
        {
            trigger.Set();
        }
    }

    public static List<SOLNOTIAMultiThread.MultiThread> itemThread = new List<SOLNOTIAMultiThread.MultiThread>();
    public static bool workerFinish { get; set; }

    public void RunWork()
    {
        // Only indices below TotalLink get a worker, so NumberThread 5 with 2 known links creates
        // workers 0 and 1 only. All workers are added to the shared list before any of them
        // starts.
        for (int i = 0; i < ScanV2.NumberThread; i++)
        {
            if (i < ScanV2.TotalLink)
            {
                MultiThread worker = new MultiThread(i);
                worker.OnWorkComplete += worker_OnWorkComplete;
                itemThread.Add(worker);
            }
        }

        foreach (MultiThread worker in itemThread)
        {
            worker.Start(worker.idThread);
        }
    }
    private static int count { get; set; }
    /// <summary>
    /// Runs on the finished worker's pool thread. If ScanFinish reports the end for this id, the
    /// worker leaves itemThread, and workerFinish is set once the list is empty. Otherwise the same
    /// worker is queued again while TotalScan differs from TotalLink; when they are equal, it stays
    /// listed without restarting.
    /// </summary>
    private void worker_OnWorkComplete(MultiThread worker)
    {
        try
        {
            if (ScanV2.ScanFinish(worker.idThread))
            {
                // Workers finish on several pool threads at once.
                lock (itemThread)
                    for (int i = 0; i < itemThread.Count; i++)
                    {
                        itemThread.Remove(worker);
                        if (itemThread.Count <= 0)
                        {
                            workerFinish = true;
                        }
                    }
            }
            else
            if (ScanV2.TotalScan(worker.idThread) != ScanV2.TotalLink)
            {
                worker.Start(worker.idThread);
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938397999277425", ex);
        }
    }
}

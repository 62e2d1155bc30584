/*
 * Runs a background thread that keeps checking whether the given named pipe exists and publishes
 * the result in PipeOk. Each pass also counts processes for the application name and logs the
 * count or the pipe status only when it changes from the previous pass. Errors in a pass are
 * logged and the loop goes on. Abort stops the thread and waits up to one interval for it to end.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace TALRITIX.eHealth.IK.DigSig.PinCaching
{
    [ComVisible(false)]
    internal sealed class PipeCheckThread
    {
        private const string _threadName = "PinManagerPipeCheckThread";
        private static readonly log4net.ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private int _interval;
        private string _appName;
        private string _pipeName;

        private Thread _pipeCheckThread;
        /// <summary>
        /// Written only by the polling thread and read by other threads; the lock in PipeOk adds to
        /// the volatile field.
        /// </summary>
        private volatile bool _pipeOk;
        // Use a private lock object.
        private object _pipeOkLock = new object();

        public PipeCheckThread(int interval, string appName, string pipeName, bool start)
        {
            _interval = interval;
            _appName = appName;
            _pipeName = pipeName;
            _pipeCheckThread = new Thread(Run);
            _pipeCheckThread.Name = _threadName;
            _pipeCheckThread.IsBackground = true;

            // When start is false the thread is created but not started, and Running stays false.
            if (start) _pipeCheckThread.Start();
        }


        internal bool Running
        {
            get { return _pipeCheckThread != null && _pipeCheckThread.IsAlive; }
        }

        internal bool PipeOk
        {
            get
            {
                lock (_pipeOkLock)
                {
                    return _pipeOk;
                }
            }
            set
            {
                lock (_pipeOkLock)
                {
                    _pipeOk = value;
                }
            }
        }


        private void Run()
        {
            try
            {
                Log.DebugFormat("Starting {0}", _threadName);

                // -1 cannot be a real count, so the first count is always logged.
                int lastPmProcessCount = -1;
                string lastPipeStatusMessage = null;

                while (true)
                {
                    try
                    {
                        int processCount = PinManagerPinCacher.ProcessCount(_appName);
                        if (lastPmProcessCount != processCount)
                        {
                            Log.WarnFormat("PinManager process count: {0}", processCount);
                            lastPmProcessCount = processCount;
                        }

                        bool pinManagerPipeExists = PinManagerPinCacher.PipeExists(_pipeName);

                        string pmps = (pinManagerPipeExists) ? ("PinManager pipe exists.") : ("PinManager pipe does not exist.");
                        // lastPipeStatusMessage starts as null, so the first status always differs
                        // from it and is logged.
                        if (String.Compare(lastPipeStatusMessage, pmps) != 0)
                        {
                            Log.Warn(pmps);
                            lastPipeStatusMessage = pmps;
                        }

                        bool pmAccessStatus = true;

                        PipeOk = pinManagerPipeExists && pmAccessStatus;

                        // The interval is split into 20 sleeps, for example 1000 ms gives 20
                        // sleeps of 50 ms. Integer division rounds down, so an interval under 20
                        // gives Sleep(0).
                        for (int i = 0; i < 20; i++)Thread.Sleep(_interval / 20);
                    }
                    catch (ThreadAbortException)
                    {
                        // rethrow the ThreadAbortException
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(String.Format("Exception in {0}:", _threadName), ex);
                    }
                }
            }
            catch (ThreadAbortException abortException)
            {
                // ExceptionState holds the object passed to Thread.Abort(object); Abort below
                // passes none, so it is null here.
                Log.DebugFormat("Aborting {0}: {1}", _threadName, abortException.ExceptionState);
            }

            // Clearing the reference makes Running false after the loop ends.
            _pipeCheckThread = null;
        }

        internal bool Abort()
        {
            Thread pipeCheckThread = _pipeCheckThread;
            // Aborting is only attempted on a thread that has been started; an unstarted thread
            // counts as already stopped.
            if (pipeCheckThread != null && (pipeCheckThread.ThreadState & ThreadState.Unstarted) == 0)
            {
                pipeCheckThread.Abort();
                // Waits at most one interval; the result reports whether the thread actually ended
                // in that time.
                pipeCheckThread.Join(_interval);
                return (!pipeCheckThread.IsAlive);
            }
            // no running thread
            return true;
        }
    }
}

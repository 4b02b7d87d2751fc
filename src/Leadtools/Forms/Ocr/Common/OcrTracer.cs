#define TRACE
using System;
using System.Diagnostics;
namespace Leadtools.Forms.Ocr.Common
{
    /// <summary>
    /// This class is used to print messages to the Trace listeners.
    /// </summary>
    internal class OcrTracer
    {
        /// <summary>
        /// Off by default; every WriteLine call returns at once while this is false.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Enabled or Disable message printing
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        /// <summary>
        /// The constructor 
        /// Initializes a new instance of the Tracer class
        /// </summary>
        public OcrTracer()
        {
            _enabled = false;
        }
        /// <summary>
        /// The trace category.
        /// </summary>
        public enum TraceCategory
        {
            Info,
            Warning,
            Error,
        }
        /// <summary>
        /// Indexed by the TraceCategory value, so the order here must match the enum order: Info,
        /// Warning, Error.
        /// </summary>
        private static readonly string[] _categoryNames;
        static OcrTracer()
        {
            string[] categoryNames =
            {
                "Info",
                "Warning",
                "Error"
            };
            _categoryNames = categoryNames;
        }
        private static object _lockObject = new object();
        /// <summary>
        /// Prints the messages after each time checks if the printing option is enabled or disabled
        /// </summary>
        /// <param name="jobName">Job name to set as category</param>
        /// <param name="category">category</param>
        /// <param name="showThreadId">Show the thread ID or not</param>
        /// <param name="message">The trace message</param>
        public void WriteLine(string jobName, TraceCategory category, bool showThreadId, string message)
        {
            // Checked on every call without locking, so a change to Enabled from another thread
            // may not be seen by a call already under way.
            if (_enabled) {
                if (showThreadId) {
                    // The lock keeps Indent, WriteLine and Unindent together, so lines from
                    // concurrent jobs do not take each other's indent level.
                    System.Threading.Monitor.Enter(_lockObject);
                    try {
                        Trace.Indent();
                        // The thread is identified by its hash code, which is unique per live
                        // Thread object.
                        Trace.WriteLine(String.Format("Job: {0} Thread: {1} - {2}", jobName, System.Threading.Thread.CurrentThread.GetHashCode(), message), _categoryNames[(int) category]);
                        Trace.Unindent();
                    }
                    finally {
                        System.Threading.Monitor.Exit(_lockObject);
                    }
                }
                else {
                    // This path takes no lock and no indent, so lines from several threads may
                    // interleave.
                    Trace.WriteLine(String.Format("Job: {0} {1}", jobName, message), _categoryNames[(int) category]);
                }
            }
        }
        /// <summary>
        /// A null exception still writes a bare "Error" line rather than nothing.
        /// </summary>
        public void WriteLine(string jobName, bool showThreadId, Exception ex)
        {
            if (_enabled) {
                if (ex != null)
                    WriteLine(jobName, TraceCategory.Error, showThreadId, "Error: " + ex.Message);
                else
                    WriteLine(jobName, TraceCategory.Error, showThreadId, "Error");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr.Common;
namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// This class implements the OCR Auto Recognition Manager interface.
   /// </summary>
   public class OcrAutoRecognizeManager : MarshalByRefObject, IOcrAutoRecognizeManager
   {
      #region Public Methods

      /// <summary>
      /// Runs a job synchronously.
      /// </summary>
      /// <param name="imageFileName">Input image file name.</param>
      /// <param name="documentFileName">The document file to produce.</param>
      /// <param name="format">The document format.</param>
      /// <param name="zonesFileName">Input zones file name.</param>
      /// <param name="callback">
      /// An application callback function for job progress reports. 
      /// Can be <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).
      /// </param>
      public virtual void Run(string imageFileName, string documentFileName, DocumentFormat format, string zonesFileName, OcrProgressCallback callback)
      {
         DoRun(imageFileName, 1, -1, documentFileName, zonesFileName, null, format, callback);
      }

      /// <summary>
      /// Runs a job synchronously.
      /// </summary>
      /// <param name="imageFileName">Input image file name.</param>
      /// <param name="documentFileName">The document file to produce.</param>
      /// <param name="zoneFileNames">List of zone files to use.</param>
      /// <param name="format">The document format.</param>
      /// <param name="callback">
      /// An application callback function for job progress reports. 
      /// Can be <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).
      /// </param>
      public virtual void Run(string imageFileName, string documentFileName, IList<string> zoneFileNames, DocumentFormat format, OcrProgressCallback callback)
      {
         DoRun(imageFileName, 1, -1, documentFileName, null, zoneFileNames, format, callback);
      }

      /// <summary>
      /// Creates a job from its data.
      /// </summary>
      /// <param name="jobData"><see cref="OcrAutoRecognizeJobData">OcrAutoRecognizeJobData</see> to use to create the new job.</param>
      /// <returns>
      /// The newly created job.
      /// </returns>
      public virtual IOcrAutoRecognizeJob CreateJob(OcrAutoRecognizeJobData jobData)
      {
         return CreateJob(jobData, null);
      }

      /// <summary>
      /// Runs a job synchronously.
      /// </summary>
      /// <param name="job">Input job.</param>
      /// <returns>
      /// <see cref="OcrAutoRecognizeManagerJobStatus">OcrAutoRecognizeManagerJobStatus</see> job final status.
      /// </returns>
      public virtual OcrAutoRecognizeManagerJobStatus RunJob(IOcrAutoRecognizeJob job)
      {
         if (job == null)
            throw new ArgumentNullException("job");

         CheckIfOk();

         OcrProgressCallback callback = null;
         // A progress callback is fetched only when at least one JobProgress handler is attached;
         // with none, the job runs with a null callback.
         if (_jobProgressInUse > 0)
            callback = (job as OcrAutoRecognizeJob)?.GetProgressCallback();
         return RunJob(job, callback);
      }

      /// <summary>
      /// Runs a job asynchronously.
      /// The user must implement the <see cref="JobCompleted">JobCompleted</see> event.
      /// </summary>
      /// <param name="job">Input job.</param>
      public virtual void RunJobAsync(IOcrAutoRecognizeJob job)
      {
         // Starting any async job clears a pending AbortAllJobs, so an abort requested earlier
         // does not cancel jobs started after it.
         Monitor.Enter(_abortAllJobsLockObject);
         try
         {
            _abortAllJobs = false;
         }
         finally
         {
            Monitor.Exit(_abortAllJobsLockObject);
         }

         if (job == null)
            throw new ArgumentNullException("job");

         CheckIfOk();

         OcrAutoRecognizeJob jobImpl = job as OcrAutoRecognizeJob;
         // Jobs from another IOcrAutoRecognizeJob implementation are rejected, because only
         // OcrAutoRecognizeJob can run itself.
         if (jobImpl == null)
            throw new ArgumentNullException("job");


         RunJobAsyncData data = new RunJobAsyncData();
         data.Job = jobImpl;

         OcrProgressCallback callback = null;
         if (_jobProgressInUse > 0)
            callback = (job as OcrAutoRecognizeJob).GetProgressCallback();

         data.Callback = callback;
         // Each async job gets its own new thread; no pool or thread limit is applied here.
         Thread t = new Thread(new ParameterizedThreadStart(RunAsyncThreadProc));
         t.Start(data);
      }

      /// <summary>
      /// Aborts all the jobs that are currently running asynchronously.
      /// </summary>
      public virtual void AbortAllJobs()
      {
         CheckIfOk();

         Monitor.Enter(_abortAllJobsLockObject);
         try
         {
            // Only sets the flag; running jobs stop only when they next call IsAllJobsAborted.
            _abortAllJobs = true;
         }
         finally
         {
            Monitor.Exit(_abortAllJobsLockObject);
         }
      }

      #endregion

      #region Constructor and Initialization

      /// <summary>
      /// Initializes a new instance of the <see cref="OcrAutoRecognizeManager">OcrAutoRecognizeManager</see> class.
      /// </summary>
      /// <param name="engine">Input engine.</param>
      internal OcrAutoRecognizeManager(OcrEngine engine)
      {
         _engine = engine;
      }

      /// <summary>
      /// This constructor does not do anything. Use the overloaded one instead.
      /// </summary>
      private OcrAutoRecognizeManager()
      {
      }

      /// <summary>
      /// Sets the defaults: tracing off, 8 pages, thread count 0, all preprocessing commands, abort
      /// on error, and no event handlers counted.
      /// </summary>
      internal void Initialize()
      {
         _tracer = new OcrTracer();
         _tracer.Enabled = false;
         // Stays at 8 until changed; the setter accepts any value of 0 or more.
         _maximumPagesBeforeLtd = 8;
         _maximumThreadsPerJob = 0;
         _preprocessPageCommands = new List<OcrAutoPreprocessPageCommand>();
         // Starts with the single All command; callers may edit this same list through
         // PreprocessPageCommands.
         _preprocessPageCommands.Add(OcrAutoPreprocessPageCommand.All);
         _jobErrorMode = OcrAutoRecognizeManagerJobErrorMode.Abort; 
         _jobProgressInUse = 0;
         _jobStartedInUse = 0;
         _jobCompletedInUse = 0;
         _jobOperationInUse = 0;
         // Lock objects are made here, not at declaration, so the locking methods fail before
         // Initialize runs.
         _engineOperationLockObject = new object();
         _eventsLockObject = new object();
         _abortAllJobs = false;
         _abortAllJobsLockObject = new object();
      }

      internal void DeInitialize()
      {
      }
      #endregion

      /// <summary>
      /// Gets or sets the maximum number of pages that can be sent to the recognition engine. 
      /// </summary>
      public virtual int MaximumPagesBeforeLtd
      {
          get
          {
              _engine.CheckStarted(false);
              return _maximumPagesBeforeLtd;
          }
          set
          {
              _engine.CheckStarted(false);
              if (value < 0)
                  throw new ArgumentOutOfRangeException("MaximumPagesBeforeLtd", value, "Must be a value equals to or greater than 0.");

              _maximumPagesBeforeLtd = value;
          }

      }

      /// <summary>
      /// Gets or sets the property that is used to turn on and off tracing.
      /// </summary>
      public virtual bool EnableTrace
      {
          get
          {
              _engine.CheckStarted(false);
              return _tracer.Enabled;
          }
          set
          {
              _engine.CheckStarted(false);
              _tracer.Enabled = value;
          }

      }


      /// <summary>
      /// Checks if the engine allows running multiple threads in one process.
      /// </summary>
      public virtual bool IsMultiThreadedSupported
      {
          get
          {

              _engine.CheckStarted(false);

              // Only the Arabic and Professional engine types report multithreading support.
              return (Engine.EngineType == OcrEngineType.Arabic || Engine.EngineType == OcrEngineType.Professional);

          }
      }

      /// <summary>
      /// Gets or sets the number of threads that can be run by a job.
      /// <para>
      /// <b>IMPORTANT NOTE</b>:
      /// <br />This method has no effect 
      /// if <see cref="IsMultiThreadedSupported">IsMultiThreadedSupported</see> property is <see langword="false"/> (<see langword="False"/> in Visual Basic).
      /// </para>
      /// </summary>
      public virtual int MaximumThreadsPerJob
      {
          get
          {
              _engine.CheckStarted(false);
              return _maximumThreadsPerJob;
          }
          set
          {
              _engine.CheckStarted(false);
              if (value < 0)
                  throw new ArgumentOutOfRangeException("MaximumThreadsPerJob", value, "Must be a value equals to or greater than 0.");

              _maximumThreadsPerJob = value;
          }

      }

      /// <summary>
      /// Gets or sets the engine's behavior on errors.
      /// </summary>
      public virtual OcrAutoRecognizeManagerJobErrorMode JobErrorMode
      {
         get
         {
             _engine.CheckStarted(false);
             return _jobErrorMode; 
         }
         set 
         {
             _engine.CheckStarted(false);
             _jobErrorMode = value; 
         }
      }

      internal void DoJobProgress(IOcrAutoRecognizeJob job, IOcrProgressData data)
      {
         if (_jobProgressInUse > 0)
            raise_JobProgress(this, new OcrAutoRecognizeJobProgressEventArgs(job, data));
      }

      /// <summary>
      /// Occurs during job execution.
      /// </summary>
      public virtual event EventHandler<OcrAutoRecognizeJobProgressEventArgs> JobProgress
      {
         add
         {
            _jobProgress += value;
            // The counter is raised even when the added handler is null or a duplicate, so it
            // counts add calls, not handlers actually stored.
            _jobProgressInUse++;
         }
         remove
         {
            _jobProgress -= value;
            // Removing a handler that was never added still lowers the count and can take it below
            // zero, which turns the callers' "> 0" checks off.
            _jobProgressInUse--;
         }
      }

      event EventHandler<OcrAutoRecognizeJobProgressEventArgs> _jobProgress;

      /// <summary>
      /// Raises the event.
      /// </summary>
      /// <param name="sender">Event's sender.</param>
      /// <param name="e"><see cref="OcrAutoRecognizeJobProgressEventArgs">OcrAutoRecognizeJobProgressEventArgs</see> event data.</param>
      public virtual void raise_JobProgress(object sender, OcrAutoRecognizeJobProgressEventArgs e)
      {
         raise__jobProgress(sender, e);
      }

      /// <summary>
      /// The delegate is copied first, so a handler removed on another thread between the null
      /// check and the call does not cause a null dereference.
      /// </summary>
      protected void raise__jobProgress(object sender, OcrAutoRecognizeJobProgressEventArgs e)
      {
         EventHandler<OcrAutoRecognizeJobProgressEventArgs> handler = _jobProgress;
         if (handler != null)
            handler(sender, e);
      }

      /// <summary>
      /// Raises the JobStarted event before a job execution has started.
      /// </summary>
      internal OcrAutoRecognizeManagerJobStatus DoJobStarted(IOcrAutoRecognizeJob job, OcrAutoRecognizeManagerJobStatus status)
      {
         // With no JobStarted handlers, the default status is returned and the status passed in is
         // ignored.
         if (_jobStartedInUse > 0)
         {
            // One shared lock covers the started, completed and operation events, so handlers
            // never run at the same time, even for different jobs.
            Monitor.Enter(_eventsLockObject);
            try
            {
               OcrAutoRecognizeRunJobEventArgs e = new OcrAutoRecognizeRunJobEventArgs(job);
               e.Status = status;
               raise_JobStarted(this, e);
               // A handler may change e.Status; the changed value is what goes back to the job.
               return e.Status;
            }
            finally
            {
               Monitor.Exit(_eventsLockObject);
            }
         }
         else
         {
            // Returns the enum's zero value, not the status passed in.
            return default(OcrAutoRecognizeManagerJobStatus);
         }
      }

      /// <summary>
      /// Occurs before a job execution has started.
      /// </summary>
      public virtual event EventHandler<OcrAutoRecognizeRunJobEventArgs> JobStarted
      {
         add
         {
            _jobStarted += value;
            _jobStartedInUse++;
         }
         remove
         {
            _jobStarted -= value;
            _jobStartedInUse--;
         }
      }

      event EventHandler<OcrAutoRecognizeRunJobEventArgs> _jobStarted;

      /// <summary>
      /// Raises the event.
      /// </summary>
      /// <param name="sender">Event's sender.</param>
      /// <param name="e"><see cref="OcrAutoRecognizeRunJobEventArgs">OcrAutoRecognizeRunJobEventArgs</see> event data.</param>
      public virtual void raise_JobStarted(object sender, OcrAutoRecognizeRunJobEventArgs e)
      {
         raise__jobStarted(sender, e);
      }

      protected void raise__jobStarted(object sender, OcrAutoRecognizeRunJobEventArgs e)
      {
         EventHandler<OcrAutoRecognizeRunJobEventArgs> handler = _jobStarted;
         if (handler != null)
            handler(sender, e);
      }

      /// <summary>
      /// Raises the JobCompleted event when a job execution has finished.
      /// </summary>
      internal OcrAutoRecognizeManagerJobStatus DoJobCompleted(IOcrAutoRecognizeJob job, OcrAutoRecognizeManagerJobStatus status)
      {
         // Same pattern as DoJobStarted: without handlers the default status is returned.
         if (_jobCompletedInUse > 0)
         {
            Monitor.Enter(_eventsLockObject);
            try
            {
               OcrAutoRecognizeRunJobEventArgs e = new OcrAutoRecognizeRunJobEventArgs(job);
               e.Status = status;
               raise_JobCompleted(this, e);
               return e.Status;
            }
            finally
            {
               Monitor.Exit(_eventsLockObject);
            }
         }
         else
         {
            return default(OcrAutoRecognizeManagerJobStatus);
         }
      }

      /// <summary>
      /// Occurs when a job execution has finished.
      /// </summary>
      public virtual event EventHandler<OcrAutoRecognizeRunJobEventArgs> JobCompleted
      {
         add
         {
            _jobCompleted += value;
            _jobCompletedInUse++;
         }
         remove
         {
            _jobCompleted -= value;
            _jobCompletedInUse--;
         }
      }

      event EventHandler<OcrAutoRecognizeRunJobEventArgs> _jobCompleted;

      /// <summary>
      /// Raises the event.
      /// </summary>
      /// <param name="sender">Event's sender.</param>
      /// <param name="e"><see cref="OcrAutoRecognizeRunJobEventArgs">OcrAutoRecognizeRunJobEventArgs</see> event data.</param>
      public virtual void raise_JobCompleted(object sender, OcrAutoRecognizeRunJobEventArgs e)
      {
         raise__jobCompleted(sender, e);
      }

      protected void raise__jobCompleted(object sender, OcrAutoRecognizeRunJobEventArgs e)
      {
         EventHandler<OcrAutoRecognizeRunJobEventArgs> handler = _jobCompleted;
         if (handler != null)
            handler(sender, e);
      }

      internal OcrAutoRecognizeManagerJobStatus DoJobOperation(OcrAutoRecognizeJobOperationEventArgs e, OcrAutoRecognizeManagerJobStatus status)
      {
         // The caller's event args are reused; their Status is overwritten with the status passed
         // in before the handlers run.
         if (_jobOperationInUse > 0)
         {
            Monitor.Enter(_eventsLockObject);
            try
            {
               e.Status = status;
               raise_JobOperation(this, e);
               return e.Status;
            }
            finally
            {
               Monitor.Exit(_eventsLockObject);
            }
         }
         else
         {
            return default(OcrAutoRecognizeManagerJobStatus);
         }
      }

      /// <summary>
      /// Occurs during a job operation.
      /// </summary>
      public virtual event EventHandler<OcrAutoRecognizeJobOperationEventArgs> JobOperation
      {
         add
         {
            _jobOperation += value;
            _jobOperationInUse++;
         }
         remove
         {
            _jobOperation -= value;
            _jobOperationInUse--;
         }
      }

      event EventHandler<OcrAutoRecognizeJobOperationEventArgs> _jobOperation;

      /// <summary>
      /// Raises the event.
      /// </summary>
      /// <param name="sender">Event's sender.</param>
      /// <param name="e"><see cref="OcrAutoRecognizeJobOperationEventArgs">OcrAutoRecognizeJobOperationEventArgs</see> event data.</param>
      public virtual void raise_JobOperation(object sender, OcrAutoRecognizeJobOperationEventArgs e)
      {
         raise__jobOperation(sender, e);
      }

      protected void raise__jobOperation(object sender, OcrAutoRecognizeJobOperationEventArgs e)
      {
         EventHandler<OcrAutoRecognizeJobOperationEventArgs> handler = _jobOperation;
         if (handler != null)
            handler(sender, e);
      }

      /// <summary>
      /// Gets the list of preprocessing commands to be applied to each page. 
      /// </summary>
      public virtual IList<OcrAutoPreprocessPageCommand> PreprocessPageCommands
      {
          get 
          {
              _engine.CheckStarted(false);
              return _preprocessPageCommands; 
          }
      }

      /// <summary>
      /// The zone file list may be null, as it is when one zones file name is used.
      /// </summary>
      private IOcrAutoRecognizeJob CreateJob(OcrAutoRecognizeJobData jobData, IList<string> zoneFileNames)
      {
         CheckIfOk();
         return new OcrAutoRecognizeJob(this, jobData, zoneFileNames);
      }

      private OcrAutoRecognizeManagerJobStatus RunJob(IOcrAutoRecognizeJob job, OcrProgressCallback callback)
      {
         if (job == null)
            throw new ArgumentNullException("job");

         CheckIfOk();

         OcrAutoRecognizeJob jobImpl = job as OcrAutoRecognizeJob;
         if (jobImpl == null)
            throw new ArgumentNullException("job");

         return jobImpl.DoRunJob(callback);
      }

      private void RunAsyncThreadProc(object state)
      {
         RunJobAsyncData data = state as RunJobAsyncData;
         // Runs on the worker thread and uses the callback chosen on the calling thread when the
         // job was started. An error the job throws has no caller here: it is traced and the job
         // completes with the Abort status.
         try
         {
            data.Job.DoRunJob(data.Callback);
         }
         catch (Exception err)
         {
            Tracer.WriteLine(data.Job.JobData.JobName, true, err);
            DoJobCompleted(data.Job, OcrAutoRecognizeManagerJobStatus.Abort);
         }
      }

      /// <summary>
      /// zonesFileNames is a single file name, while zoneFileNames is a list; each caller fills one
      /// and passes null for the other.
      /// </summary>
      private void DoRun(string imageFileName, int firstPageNumber, int lastPageNumber, string documentFileName, string zonesFileNames, IList<string> zoneFileNames, DocumentFormat format, OcrProgressCallback callback)
      {
         OcrAutoRecognizeJobData jobData = new OcrAutoRecognizeJobData();
         jobData.ImageFileName = imageFileName;
         // Pages run from 1 to -1; -1 is passed as the last page for the job to interpret.
         jobData.FirstPageNumber = firstPageNumber;
         jobData.LastPageNumber = lastPageNumber;
         jobData.DocumentFileName = documentFileName;
         jobData.Format = format;
         jobData.ZonesFileName = zonesFileNames;
         jobData.UserData = null;
         IOcrAutoRecognizeJob job = CreateJob(jobData, zoneFileNames);

         RunJob(job, callback);
      }

      private void CheckIfOk()
      {
         // Passing true here and false in the property accessors gives two different checks; the
         // jobs use the true form.
         _engine.CheckStarted(true);
      }

      private OcrEngine _engine;

      private int _maximumPagesBeforeLtd;

      private IList<OcrAutoPreprocessPageCommand> _preprocessPageCommands;

      /// <summary>
      /// Tracing state lives in _tracer.Enabled; this field is never read or written.
      /// </summary>
      private bool _enableTrace;

      private OcrTracer _tracer;

      private int _maximumThreadsPerJob;

      private OcrAutoRecognizeManagerJobErrorMode _jobErrorMode;

      private int _jobProgressInUse;

      private int _jobStartedInUse;

      private int _jobCompletedInUse;

      private int _jobOperationInUse;

      private object _engineOperationLockObject;

      private object _eventsLockObject;

      #region Internal Routines
      internal IOcrEngine Engine
      {
         get
         {
            return _engine;
         }
      }

      internal static void GetImageFormatAndPageCount(RasterCodecs codecs, string imageFileName, ref RasterImageFormat imageFormat, ref int imagePageCount)
      {
         imageFormat = RasterImageFormat.Unknown;
         imagePageCount = 0;

         // The info object is disposed before the format is checked, so an unknown format still
         // releases it before throwing.
         CodecsImageInfo info = codecs.GetInformation(imageFileName, true);
         imageFormat = info.Format;
         imagePageCount = info.TotalPages;
         Dispose(info);

         if (imageFormat == RasterImageFormat.Unknown)
            throw new RasterException(RasterExceptionCode.InvalidFormat);
      }

      internal static Leadtools.RasterImage MyLoadImage(RasterCodecs codecs, string fileName, int pageNumber, RasterImageFormat imageFormat)
      {
         // Loads only the one given page, with bits per pixel 0; imageFormat is not used.
         return codecs.Load(fileName, 0, CodecsLoadByteOrder.BgrOrGray, pageNumber, pageNumber);
      }

      internal static void DeleteFile(string fileName)
      {
         if (fileName != null && System.IO.File.Exists(fileName))
         {
            try
            {
               // A file deleted by another thread after the Exists check raises no exception.
               System.IO.File.Delete(fileName);
            }
            catch (System.IO.IOException) // ignore file in use exception
            {
            }
         }

      }

      internal static void Dispose(IDisposable disposable)
      {
         if (disposable != null)
            disposable.Dispose();
      }

      internal string GetTemporaryFileName(string extension)
      {
         Monitor.Enter(_engineOperationLockObject);
         try
         {
            // A GUID with the dashes removed gives 32 hex characters, such as "3f2a…9c.tif", so
            // names never collide in the work directory.
            string fileName = Guid.NewGuid().ToString().Replace("-", null) + "." + extension;

            fileName = System.IO.Path.Combine(_engine.WorkDirectory, fileName);
            return fileName;
         }
         finally
         {
            Monitor.Exit(_engineOperationLockObject);
         }
      }

      internal IOcrDocument MyCreateDocument()
      {
         IOcrDocument document = null;

         Monitor.Enter(_engineOperationLockObject);
         try
         {
            // Document creation goes through the shared engine lock so that concurrent job threads
            // do not call the document manager at the same time.
            document = _engine.DocumentManager.CreateDocument();
         }
         finally
         {
            Monitor.Exit(_engineOperationLockObject);
         }

         return document;
      }
      #endregion

      internal OcrTracer Tracer
      {
          get { return _tracer; }
      }

      /// <summary>
      /// Gets a value determining if all jobs are aborted.
      /// </summary>
      /// <returns>
      /// <see langword="true"/> (<see langword="True"/> in Visual Basic) if all jobs are aborted, otherwise <see langword="false"/> (<see langword="False"/> in Visual Basic).
      /// </returns>
      internal bool IsAllJobsAborted()
      {
         bool result = false;

         // Read under the same lock as its writers, so a job polling here sees the latest
         // AbortAllJobs or RunJobAsync write.
         Monitor.Enter(_abortAllJobsLockObject);
         try
         {
            result = _abortAllJobs;
         }
         finally
         {
            Monitor.Exit(_abortAllJobsLockObject);
         }

         return result;
      }

      private bool _abortAllJobs;

      private object _abortAllJobsLockObject;
   }
}

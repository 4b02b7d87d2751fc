/*
 * Runs one OCR auto-recognize job, which turns a range of pages from an image file into a document
 * and reports each step to the owning manager as a pre and a post event whose status can stop the
 * job. The internal DoRunJob(callback) raises the job-started event, forces two recognition
 * settings, makes private RasterCodecs and DocumentWriter copies and then calls the private
 * DoRunJob overload. That overload sizes the worker slots, creates one OCR document per slot and
 * hands pages to the slots in batches. It gathers their errors, then either saves the single
 * document directly or collects pages in an LTD file that is converted at the end. The
 * New*EventArgs factories build the arguments each step reports, and MySaveDocument and
 * MyConvertDocument wrap the final write with their own events.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr.Arabic.Internal;
using Leadtools.Forms.Ocr.Common;
using Leadtools.ImageProcessing;
using Leadtools.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// Implements the <see cref="IOcrAutoRecognizeJob"/> interface.
   /// Class represents a OCR auto recognize job.
   /// </summary>
   /// <see cref="OcrAutoRecognizeManager"/>
   /// <see cref="IOcrAutoRecognizeJob"/>
   /// <see cref="OcrAutoRecognizeJobData"/>
   /// <see cref="OcrAutoRecognizeManagerJobError"/>
   public class OcrAutoRecognizeJob : MarshalByRefObject, IOcrAutoRecognizeJob
   {
      /// <summary>
      /// Manager that created the job; its engine, tracer, settings and event methods
      /// (DoJobOperation, DoJobStarted, DoJobCompleted) drive every step here.
      /// </summary>
      private OcrAutoRecognizeManager _owner;
      /// <summary>
      /// Errors copied from every worker slot during a run, plus one entry for a top-level
      /// exception when the error mode is Continue; cleared at the start of each run.
      /// </summary>
      private IList<OcrAutoRecognizeManagerJobError> _errors;
      /// <summary>
      /// Job settings read throughout the run; the constructor fills in a default JobName and
      /// DoRunJob writes the resolved last page back into LastPageNumber.
      /// </summary>
      private OcrAutoRecognizeJobData _jobData;
      /// <summary>
      /// Zone file list handed unchanged to each worker slot; when it is null the trace reports
      /// ZonesFileName instead.
      /// </summary>
      private IList<string> _zoneFileNames;

      /// <summary>
      ///  Gets the auto-recognize manager associated with this job.
      /// </summary>
      public virtual IOcrAutoRecognizeManager AutoRecognizeManager
      {
         get
         {
            // Each public getter first calls CheckIfOk(false), so reading job state goes through
            // the engine's CheckStarted call without updating settings.
            CheckIfOk(false);
            return _owner;
         }
      }

      /// <summary>
      /// Gets the data used to run the job.
      /// </summary>
      public virtual OcrAutoRecognizeJobData JobData
      {
         get
         {
            CheckIfOk(false);
            return _jobData;
         }
      }

      /// <summary>
      ///  Gets the errors that occurred during the job execution.
      /// </summary>
      public virtual IList<OcrAutoRecognizeManagerJobError> Errors
      {
         get
         {
            CheckIfOk(false);
            return _errors;
         }
      }

      /// <summary>
      /// Validates the job data before storing anything, so a constructed job has an image file
      /// that existed at construction time, a first page of at least 1, and a last page of -1 or
      /// not before the first. Example: FirstPageNumber 3 with LastPageNumber 2 throws, while 3
      /// with -1 is accepted and -1 is later resolved to the image's page count.
      /// </summary>
      internal OcrAutoRecognizeJob(OcrAutoRecognizeManager owner, OcrAutoRecognizeJobData jobData, IList<string> zoneFileNames)
      {
         if (jobData.ImageFileName == null)
            throw new ArgumentNullException("jobData.ImageFileName");

         if (jobData.FirstPageNumber < 1)
            throw new ArgumentOutOfRangeException("jobData.FirstPageNumber", jobData.FirstPageNumber, "Must be a value equals to or greater than 1.");

         if ((jobData.LastPageNumber != -1) && (jobData.LastPageNumber < jobData.FirstPageNumber))
            throw new ArgumentOutOfRangeException("jobData.LastPageNumber", jobData.LastPageNumber,
               string.Format("Must be -1 a value equals to or greater than firstPageNumber ({0}).", jobData.FirstPageNumber));

         if (jobData.Format == DocumentFormat.User)
            throw new ArgumentException("DocumentFormat.User is not supported in this context", "jobData.Format");

         // Only the file's existence is checked here; its pages are read when the job runs.
         if (!File.Exists(jobData.ImageFileName))
            throw new RasterException(RasterExceptionCode.FileOpen);

         _owner = owner;
         _zoneFileNames = zoneFileNames;
         _jobData = jobData;

         // A null or empty name becomes "[Untitled]" so every trace line written under the job
         // name has a label.
         if (string.IsNullOrEmpty(_jobData.JobName))
            _jobData.JobName = "[Untitled]";

         _errors = new List<OcrAutoRecognizeManagerJobError>();
      }

      /// <summary>
      /// Shared by the getters, the event-argument factories (through the JobData getter) and the
      /// start of a run; the cast expects the owner's engine to be an OcrEngine.
      /// </summary>
      private void CheckIfOk([MarshalAs(UnmanagedType.U1)]bool updateSettings)
      {
         (_owner.Engine as OcrEngine).CheckStarted(updateSettings);
      }

      /// <summary>
      /// Each factory below packs one step of the job into event arguments for
      /// _owner.DoJobOperation: the operation kind, whether it is the pre (false) or post (true)
      /// call, the document and page, the source page number, an LTD file name, the format and the
      /// target file. Status starts as Success, so a handler that changes nothing lets the step
      /// proceed. Document-level steps pass no page and page number 0, and the writer is taken from
      /// the document when one exists.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewCreateDocumentEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.CreateDocument,
            postOperation,
            ocrDocument,
            null,
            0,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Raised when a slot's document is first readied and, in the unthreaded LTD path, around
      /// clearing the document's pages after each flush to the LTD file.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewPrepareDocumentEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.PrepareDocument,
            postOperation,
            ocrDocument,
            null,
            0,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Page-level factories carry the OCR page and its 1-based page number in the image file,
      /// together with the job's final format and document file name.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewLoadPageEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.LoadPage,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      internal OcrAutoRecognizeJobOperationEventArgs NewPreprocessPageEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.PreprocessPage,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      internal OcrAutoRecognizeJobOperationEventArgs NewZonePageEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.ZonePage,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      internal OcrAutoRecognizeJobOperationEventArgs NewRecognizePageEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.RecognizePage,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            null,
            JobData.Format,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Reports Ltd as the format and ltdFileName as the file being written, while the document
      /// file name stays the job's final target.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewSavePageEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber, string ltdFileName)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.SaveLtdPage,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            ltdFileName,
            DocumentFormat.Ltd,
            JobData.DocumentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Describes copying one slot's LTD file (ltdFileName) onto the combined LTD
      /// (documentFileName); DoRunJob raises it before and after each DocumentWriter.AppendLtd
      /// call.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewAppendLtdEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, IOcrPage ocrPage, int imagePageNumber, string ltdFileName, string documentFileName)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.AppendLtdToTemporaryLtd,
            postOperation,
            ocrDocument,
            ocrPage,
            imagePageNumber,
            ltdFileName,
            DocumentFormat.Ltd,
            documentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Format and file name are parameters rather than JobData values because the same save
      /// serves both the final document and each flush of pages into the LTD file.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewSaveDocumentEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, IOcrDocument ocrDocument, DocumentFormat format, string documentFileName)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.SaveDocument,
            postOperation,
            ocrDocument,
            null,
            0,
            null,
            format,
            documentFileName,
            ocrDocument != null ? ocrDocument.DocumentWriterInstance : null);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// At conversion time there is only the LTD file on disk and no OCR document, so the writer
      /// is passed in directly and the document and page are null.
      /// </summary>
      internal OcrAutoRecognizeJobOperationEventArgs NewConvertDocumentEventArgs([MarshalAs(UnmanagedType.U1)]bool postOperation, DocumentWriter documentWriterInstance, string ltdFileName, string documentFileName, DocumentFormat format)
      {
         OcrAutoRecognizeJobOperationEventArgs args = new OcrAutoRecognizeJobOperationEventArgs(
            this,
            OcrAutoRecognizeManagerJobOperation.ConvertDocument,
            postOperation,
            null,
            null,
            0,
            ltdFileName,
            format,
            documentFileName,
            documentWriterInstance);

         args.Status = OcrAutoRecognizeManagerJobStatus.Success;
         return args;
      }

      /// <summary>
      /// Returns Success, or Abort when a handler stops the job without an exception; it throws
      /// when an abort carries a stored exception or when the resolved page range is empty. Control
      /// goes: resolve the page range, size the slots, create and prepare one document per slot,
      /// loop over page batches, gather errors and merge or flush output, then save or convert the
      /// final file. The finally block disposes every document, deletes temporary LTD files and
      /// closes the events whatever happens.
      /// </summary>
      private OcrAutoRecognizeManagerJobStatus DoRunJob(OcrProgressCallback callback, RasterCodecs rasterCodecsInstance, DocumentWriter documentWriterInstance)
      {
         RasterImageFormat format = default(RasterImageFormat);
         int pageCount = 0;
         // Set by the create, prepare and append handlers and forced to Abort on failure; this
         // value is what the method returns.
         OcrAutoRecognizeManagerJobStatus jobStatus = OcrAutoRecognizeManagerJobStatus.Success;

         // The image's real page count sets the upper bound; format is handed to every slot for
         // loading its pages.
         OcrAutoRecognizeManager.GetImageFormatAndPageCount(rasterCodecsInstance, this._jobData.ImageFileName, ref format, ref pageCount);

         // -1 means "to the end" and anything past the end is clamped. Example: a 10-page file
         // with LastPageNumber -1 or 15 gives LastPageNumber 10, written back into the job data.
         if (_jobData.LastPageNumber == -1 || _jobData.LastPageNumber > pageCount)
            _jobData.LastPageNumber = pageCount;

         // Fails only when the first page lies beyond the file: FirstPageNumber 12 in a 10-page
         // file leaves LastPageNumber 10 below it, and the else branch throws
         // ArgumentOutOfRangeException.
         if (_jobData.LastPageNumber >= _jobData.FirstPageNumber && _jobData.LastPageNumber <= pageCount)
         {
            // Count of the inclusive range, lastPageTotal = Last + 1 - First. Example: pages 3 to
            // 10 give firstPageOne -2 and lastPageTotal 8.
            int firstPageOne = 1 - _jobData.FirstPageNumber;
            int lastPageTotal = (_jobData.LastPageNumber + firstPageOne); // (0 to n)
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Total number of pages to process is " + lastPageTotal);
            if (lastPageTotal < 1)
               return OcrAutoRecognizeManagerJobStatus.Success; // Should never get here

            // Slot count is MaximumThreadsPerJob when the manager supports threads, else 1; 0
            // means one per processor, capped at 64 and at the page count. Example: 8 pages, a
            // setting of 0 and 4 processors give 4 slots; 3 pages with the same setting give 3.
            int maximumJobThreads;
            if (_owner.IsMultiThreadedSupported)
               maximumJobThreads = _owner.MaximumThreadsPerJob;
            else
               maximumJobThreads = 1;

            int maximumProcessors = maximumJobThreads;
            if (maximumJobThreads == 0)
               maximumProcessors = Environment.ProcessorCount;

            if (maximumProcessors > 64)
               maximumProcessors = 64;

            int totalJobThreads = Math.Min(lastPageTotal, maximumProcessors);

            // No threads for user format
            if (_jobData.Format == DocumentFormat.User)
               totalJobThreads = 1;

            if (totalJobThreads > 1)
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Total number of threads is " + totalJobThreads);
            else
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Not using threads");

            // With a single slot, all work runs on this thread and no threads or events are
            // created.
            bool isThreaded = totalJobThreads > 1;

            if (isThreaded)
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Main thread id is " + System.Threading.Thread.CurrentThread.GetHashCode());

            // Figure out if we need to save the pages into a TEMP LTD that will be converted at the end
            bool saveLtdDocument;
            // Pages go through an LTD file when the target is LTD itself, when several slots
            // produce pages in parallel, or when the page count reaches a positive
            // MaximumPagesBeforeLtd. Example: a limit of 50 with 60 pages in one slot gives true,
            // while 40 pages gives false and the document is saved directly at the end.
            if (_jobData.Format == DocumentFormat.Ltd)
               saveLtdDocument = true;
            else if (isThreaded)
               saveLtdDocument = true;
            else if (_owner.MaximumPagesBeforeLtd > 0 && lastPageTotal >= _owner.MaximumPagesBeforeLtd && _jobData.Format != DocumentFormat.User)
               saveLtdDocument = true;
            else
               saveLtdDocument = false;

            string tempLtdFileName = null;
            if (saveLtdDocument)
            {
               // For an LTD target the final file itself collects the pages, which is why the
               // finally block does not delete it.
               if (_jobData.Format == DocumentFormat.Ltd)
                  tempLtdFileName = _jobData.DocumentFileName;
               else
                  tempLtdFileName = _owner.GetTemporaryFileName("ltd");
            }

            // Handles of worker threads end up here when they are done
            AutoResetEvent[] workFinishedEvents = null;
            if (isThreaded)
               workFinishedEvents = new AutoResetEvent[totalJobThreads];

            // One progress helper for all slots; it is only started when running unthreaded with a
            // callback.
            ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
            // One recognize object per slot; each owns its OCR document and error list and, when
            // threaded, its own LTD file name and pair of events.
            AutoRecognizeManager_Recognize[] jobs = new AutoRecognizeManager_Recognize[totalJobThreads];

            // Create the recognize objects
            int x;
            // Stops at the first non-Success status, possibly leaving later entries null or partly
            // set up; the main loop then never runs and the finally block skips the nulls.
            for (x = 0; x < jobs.Length; x++)
            {
               if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
                  break;

               jobs[x] = new AutoRecognizeManager_Recognize(this);

               #region Copy job data to recognize object

               // Copy the name of the job
               jobs[x].JobName = _jobData.JobName;

               // Copy the tracer to the job trace or default trace
               jobs[x].Tracer = _owner.Tracer;

               jobs[x].IsThreaded = isThreaded;

               // Can exit or ignore error
               jobs[x].JobErrorMode = _owner.JobErrorMode;

               #endregion

               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false,
                  string.Format("Creating document {0} of {1}", x + 1, jobs.Length));

               // Create the document
               jobStatus = _owner.DoJobOperation(NewCreateDocumentEventArgs(false, null), OcrAutoRecognizeManagerJobStatus.Success);
               if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
                  break;

               jobs[x].OcrDocument = _owner.MyCreateDocument();

               jobStatus = _owner.DoJobOperation(NewCreateDocumentEventArgs(true, jobs[x].OcrDocument), OcrAutoRecognizeManagerJobStatus.Success);
               if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
                  break;

               // Prepare the document
               jobStatus = _owner.DoJobOperation(NewPrepareDocumentEventArgs(false, jobs[x].OcrDocument), OcrAutoRecognizeManagerJobStatus.Success);
               if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
                  break;

               jobStatus = _owner.DoJobOperation(NewPrepareDocumentEventArgs(true, jobs[x].OcrDocument), OcrAutoRecognizeManagerJobStatus.Success);
               if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
                  break;

               // Start the callback last, just before we start processing images
               if (!isThreaded && callback != null)
               {
                  // Only slot 0's document drives progress, over the zero-based page range;
                  // threaded runs never start this helper.
                  if (x == 0)
                     callbackHelper.Start(this._owner.Engine as OcrEngine, jobs[0].OcrDocument as OcrDocument, callback, _jobData.FirstPageNumber - 1, _jobData.LastPageNumber - 1);
               }

               // All slots hold the same helper object.
               jobs[x].CallbackHelper = callbackHelper;

               // Page preprocessing commands
               jobs[x].PreprocessPageCommands = _owner.PreprocessPageCommands;

               // Load the image
               jobs[x].ImageFileName = _jobData.ImageFileName;
               jobs[x].ImageFormat = format;
               // Page numbers are assigned per batch in the main loop; until then the slot holds
               // the exit value.
               jobs[x].ImagePageNumber = -1; // This tells the thread to exit
               jobs[x].ZonesFileName = _jobData.ZonesFileName;
               jobs[x].ZoneFileNames = _zoneFileNames;

               // Set the LTD file name
               if (isThreaded)
                  jobs[x].LtdFileName = _owner.GetTemporaryFileName("ltd");
               else
                  jobs[x].LtdFileName = null;

               // Each slot collects its own errors; the main loop copies them into the job's list
               // after every batch.
               jobs[x].Errors = new List<OcrAutoRecognizeManagerJobError>();

               // Clear the cancel flag
               jobs[x].IsAborted = false;

               if (isThreaded)
               {
                  // Both events start unsignaled: BeginWorkEvent wakes the worker for new work and
                  // WorkFinishedEvent is what the main thread waits on.
                  workFinishedEvents[x] = new AutoResetEvent(false);

                  // We need name event per thread
                  jobs[x].BeginWorkEvent = new AutoResetEvent(false);
                  jobs[x].WorkFinishedEvent = workFinishedEvents[x];
               }
               else
               {
                  jobs[x].BeginWorkEvent = null;
                  jobs[x].WorkFinishedEvent = null;
               }
            }

            if (jobStatus == OcrAutoRecognizeManagerJobStatus.Abort)
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");

            try
            {

               // Threads start only when every document was created and prepared; each runs the
               // static Recognize with its own slot object.
               if (isThreaded && jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
               {
                  // Start worker threads
                  Thread[] threads = new Thread[totalJobThreads];
                  for (x = 0; x < threads.Length; x++)
                  {
                     threads[x] = new Thread(new ParameterizedThreadStart(AutoRecognizeManager_Recognize.Recognize));
                     threads[x].Start(jobs[x]);
                  }
               }

               bool abortJob;
               // Page number at the start of the current batch; it advances by the slot count each
               // pass.
               int firstPageNumber = _jobData.FirstPageNumber; //from 1 to n;
               // Pages added to the unthreaded document since the last flush to the LTD file.
               int postLtdFileSize = 0;

               abortJob = (jobStatus != OcrAutoRecognizeManagerJobStatus.Success);
               Exception lastError = null;
               // Only when some BeginWorkEvent was set does the shutdown step below signal and
               // wait for threads.
               bool anyJobStarted = false;

               // This is main thread loop, it keeps starting worker threads and watch for errors
               while (firstPageNumber <= _jobData.LastPageNumber && !abortJob)
               {
                  int i;

                  // Clear the worker threads flags
                  for (i = 0; i < totalJobThreads; i++)
                  {
                     jobs[i].Prepare();

                     // Queue the work
                     if (firstPageNumber + i <= _jobData.LastPageNumber)
                     {
                        jobs[i].ImagePageNumber = firstPageNumber + i;
                        _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Queing page " + jobs[i].ImagePageNumber);
                     }
                     else
                        jobs[i].ImagePageNumber = -1; // this will make worker thread exit

                     if (isThreaded)
                     {
                        // Send the job to the thread and return
                        jobs[i].BeginWorkEvent.Set();
                        anyJobStarted = true;
                     }
                     else
                     {
                        // Work is done within our thread
                        AutoRecognizeManager_Recognize.Recognize(jobs[i]);
                        abortJob = jobs[i].IsAborted;
                        if (abortJob)
                           _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
                     }
                  }

                  if (isThreaded)
                  {
                     // Wait until the threads finish
                     _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Main thread waiting for threads");
                     // Results of the batch are read only after this wait on every slot's
                     // WorkFinishedEvent returns.
                     ThreadTools.WaitAll(workFinishedEvents, workFinishedEvents.Length, -1);
                  }

                  // Check any errors
                  for (i = 0; i < totalJobThreads; i++)
                  {
                     // Every slot error is copied into the job's list; the job stops when the
                     // error mode is Exit, or in any mode for load-page, save-document and
                     // prepare-document errors, while errors from other operations let the run go
                     // on unless the mode is Exit.
                     foreach (OcrAutoRecognizeManagerJobError error in jobs[i].Errors)
                     {
                        this.Errors.Add(error);

                        if (_owner.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Exit
                           || error.Operation == OcrAutoRecognizeManagerJobOperation.LoadPage
                           || error.Operation == OcrAutoRecognizeManagerJobOperation.SaveDocument
                           || error.Operation == OcrAutoRecognizeManagerJobOperation.PrepareDocument)
                        {
                           abortJob = true;
                        }
                     }
                  }

                  // After a clean batch, threaded runs merge slot LTDs and unthreaded LTD runs may
                  // flush; a run that saves its document directly does nothing until the end.
                  if (!abortJob)
                  {
                     if (isThreaded)
                     {
                        // Append each thread LTD onto our main LTD
                        try
                        {
                           _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Appending LTDs");

                           // Appending in slot order keeps pages in image order, because slot i
                           // was given page firstPageNumber + i. A failed pre or post handler, or
                           // an exception from AppendLtd, aborts the job.
                           for (i = 0; i < totalJobThreads; i++)
                           {
                              if (abortJob)
                                 break;

                              AutoRecognizeManager_Recognize jb = jobs[i];
                              if (jb.IsPageSaved)
                              {
                                 _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false,
                                    string.Format("Appending {0} to {1}", jobs[i].LtdFileName, tempLtdFileName));

                                 jb = jobs[i];
                                 jobStatus = _owner.DoJobOperation(NewAppendLtdEventArgs(false, jb.OcrDocument, jb.OcrPage, jb.ImagePageNumber, jb.LtdFileName, tempLtdFileName), jobStatus);
                                 if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
                                 {
                                    documentWriterInstance.AppendLtd(jobs[i].LtdFileName, tempLtdFileName);

                                    jb = jobs[i];
                                    jobStatus = _owner.DoJobOperation(NewAppendLtdEventArgs(true, jb.OcrDocument, jb.OcrPage, jb.ImagePageNumber, jb.LtdFileName, tempLtdFileName), OcrAutoRecognizeManagerJobStatus.Success);
                                    if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
                                       continue;
                                 }

                                 // Reached when the pre or post handler returned something other
                                 // than Success; the job aborts without an exception.
                                 abortJob = true;
                              }
                           }
                        }
                        catch (Exception err)
                        {
                           _owner.Tracer.WriteLine(_jobData.JobName, false, err);

                           abortJob = true;
                           lastError = err;
                        }
                     }
                     else if (saveLtdDocument)//IF WE ARE NMOT THREADED BUT WERE SUPPOSED TO SAVE THE BIG DOCUMENT IN BITS
                     {
                        // Flushes every MaximumPagesBeforeLtd pages and at the last page. Example:
                        // a limit of 50 and 120 pages save after the 50th, 100th and 120th page.
                        // For an LTD target with a limit of 0, a count of 1 already reaches it, so
                        // every page is flushed.
                        postLtdFileSize++;
                        if (postLtdFileSize >= _owner.MaximumPagesBeforeLtd || firstPageNumber == _jobData.LastPageNumber)
                        {
                           abortJob = !MySaveDocument(jobs[0].OcrDocument, tempLtdFileName, DocumentFormat.Ltd, callback, ref lastError);

                           // Flush the document
                           if (!abortJob)
                           {
                              _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Preparing document");
                              // The saved pages are removed between the prepare events, so the
                              // next chunk starts from an empty document and earlier pages are not
                              // written to the LTD file again.
                              jobStatus = _owner.DoJobOperation(NewPrepareDocumentEventArgs(false, jobs[0].OcrDocument), jobStatus);
                              if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
                              {
                                 jobs[0].OcrDocument.Pages.Clear();
                                 jobStatus = _owner.DoJobOperation(NewPrepareDocumentEventArgs(true, jobs[0].OcrDocument), OcrAutoRecognizeManagerJobStatus.Success);
                              }

                              abortJob = (jobStatus != OcrAutoRecognizeManagerJobStatus.Success);

                              postLtdFileSize = 0;
                           }
                        }
                     }
                  }

                  // Advances past the whole batch even when some slots were given -1, which ends
                  // the loop after the last page.
                  firstPageNumber += totalJobThreads;
               }

               // Signal the end to worker threads
               if (isThreaded && anyJobStarted)
               {
                  List<AutoResetEvent> events = new List<AutoResetEvent>();
                  for (x = 0; x < totalJobThreads; x++)
                  {
                     AutoRecognizeManager_Recognize jb = jobs[x];
                     if (jb.ImagePageNumber != -1)
                     {
                        jb.ImagePageNumber = -1;
                        jobs[x].BeginWorkEvent.Set();
                        events.Add(jobs[x].WorkFinishedEvent);
                     }
                  }

                  // The list is empty when every slot was already given -1 in the final batch, so
                  // there is nothing left to wait for.
                  if (events.Count > 0)
                  {
                     _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Signaling threads to exit");
                     AutoResetEvent[] handles = events.ToArray();
                     ThreadTools.WaitAll(handles, handles.Length, -1);
                  }
               }

               if (!abortJob)
               {
                  if (callback != null && !isThreaded)
                  {
                     // Stopped before the final save or conversion, which receives the callback
                     // directly.
                     callbackHelper.Stop(this._owner.Engine as OcrEngine, jobs[0].OcrDocument as OcrDocument);
                     callbackHelper = null;
                  }

                  try
                  {
                     // Final write: the LTD file is converted to the target format unless the
                     // target is LTD, whose file was built in place; otherwise slot 0's document
                     // is saved once in the target format.
                     if (isThreaded)
                     {
                        // Convert the LTD to the final format
                        if (_jobData.Format != DocumentFormat.Ltd)
                           abortJob = !MyConvertDocument(documentWriterInstance, tempLtdFileName, _jobData.DocumentFileName, this._jobData.Format, callback, ref lastError);
                     }
                     else if (saveLtdDocument)
                     {
                        if (_jobData.Format != DocumentFormat.Ltd)
                           abortJob = !MyConvertDocument(documentWriterInstance, tempLtdFileName, _jobData.DocumentFileName, this._jobData.Format, callback, ref lastError);
                     }
                     else
                     {
                        // Document is saved in its final format
                        abortJob = !MySaveDocument(jobs[0].OcrDocument, _jobData.DocumentFileName, this._jobData.Format, callback, ref lastError);
                     }
                  }
                  catch (Exception ex)
                  {
                     _owner.Tracer.WriteLine(_jobData.JobName, false, ex);

                     abortJob = true;
                     lastError = ex;
                  }
               }

               // An abort throws when an exception is known: first one caught in a save, append or
               // conversion, otherwise the first collected error's exception; with neither, Abort
               // is returned.
               if (abortJob)
               {
                  jobStatus = OcrAutoRecognizeManagerJobStatus.Abort;

                  if (lastError != null)
                     throw lastError;

                  if (this.Errors.Count > 0 && this.Errors[0].Exception != null)
                     throw this.Errors[0].Exception;
               }
            }
            finally
            {
               // The combined LTD is temporary only for non-LTD targets; for an LTD target it is
               // the output and is kept.
               if (tempLtdFileName != null && _jobData.Format != DocumentFormat.Ltd)
                  OcrAutoRecognizeManager.DeleteFile(tempLtdFileName);

               // Dispose the documents and delete temporary files
               for (x = 0; x < totalJobThreads; x++)
               {
                  if (jobs[x] != null)
                  {
                     if (jobs[x].OcrDocument != null)
                        OcrAutoRecognizeManager.Dispose(jobs[x].OcrDocument);
                  }

                  if (jobs[x] != null && jobs[x].LtdFileName != null)
                     OcrAutoRecognizeManager.DeleteFile(jobs[x].LtdFileName);

                  if (workFinishedEvents != null && workFinishedEvents[x] != null)
                     workFinishedEvents[x].Close();

                  if (jobs[x] != null)
                  {
                     if (jobs[x].BeginWorkEvent != null)
                        jobs[x].BeginWorkEvent.Close();
                  }
               }
            }
         }
         else
         {
            throw new ArgumentOutOfRangeException("jobData.LastPageNumber", _jobData.LastPageNumber,
               string.Format("Must be a value equals to or greater than {0} and equals to or less than {1}", _jobData.FirstPageNumber, pageCount));
         }

         return jobStatus;
      }

      //========================================================================
      // The rest of this code runs on the main thread
      //========================================================================

      internal OcrAutoRecognizeManagerJobStatus DoRunJob(OcrProgressCallback callback)
      {
         #region Pre-job operation

         // Fires JobStarted unless all jobs were already aborted, then runs the job with forced
         // settings and private codec and writer copies. An exception is recorded as a job error
         // in Continue mode and rethrown otherwise; JobCompleted is raised only when nothing is
         // rethrown.
         OcrAutoRecognizeManagerJobStatus jobStatus;

         RasterCodecs rc = null;
         DocumentWriter writer = null;

         Exception err = null;

         // Checked both before and after the JobStarted handler, so an abort requested from inside
         // that handler stops the job too.
         if (_owner.IsAllJobsAborted())
         {
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
            jobStatus = OcrAutoRecognizeManagerJobStatus.Abort;
         }
         else
         {
            jobStatus = _owner.DoJobStarted(this, OcrAutoRecognizeManagerJobStatus.Success);
            if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success && _owner.IsAllJobsAborted())
            {
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
               jobStatus = OcrAutoRecognizeManagerJobStatus.Abort;
            }
         }

         #endregion

         // The support flags double as restore flags: a setting is restored in finally only if it
         // was found supported and overwritten.
         bool shareOriginalImage = false;
         bool modifyProcessingImage = false;
         bool oldShareOriginalImage = false;
         bool oldModifyProcessingImage = false;
         if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
         {
            try
            {
               string tempImageFileName;

               #region Common TRACE

               // Trace-only copies, with "null" written in place of missing names.
               tempImageFileName = _jobData.ImageFileName;
               if (tempImageFileName == null)
                  tempImageFileName = "null";

               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, string.Format("Parameter imageFileName: {0}", tempImageFileName));
               int firstPageNumber = _jobData.FirstPageNumber;
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Parameter firstPageNumber: " + firstPageNumber);
               int lastPageNumber = _jobData.LastPageNumber;
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Parameter lastPageNumber: " + lastPageNumber);
               string tempDocumentFileName;
               if (_jobData.DocumentFileName != null)
                  tempDocumentFileName = _jobData.DocumentFileName;
               else
                  tempDocumentFileName = "null";

               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, string.Format("Parameter documentFileName: {0}", tempDocumentFileName));
               _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, "Parameter format: " + _jobData.Format);
               IList<string> tempZoneFileNames = _zoneFileNames;
               if (tempZoneFileNames != null)
               {
                  _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, string.Format("Parameter zoneFileNames: {0} files", tempZoneFileNames.Count));
               }
               else
               {
                  string tempZonesFileName;
                  if (_jobData.ZonesFileName != null)
                     tempZonesFileName = _jobData.ZonesFileName;
                  else
                     tempZonesFileName = "null";

                  _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false, string.Format("Parameter zonesFileName: {0}", tempZonesFileName));
               }

               #endregion

               // The updating check runs before any work, then errors from an earlier run of this
               // job are discarded.
               CheckIfOk(true);

               _errors.Clear();

               #region Initialize RasterCodecs and DocumentWriter copies of the main one

               // The run uses its own RasterCodecs and DocumentWriter carrying copies of the
               // engine's options rather than the engine's instances.
               rc = new RasterCodecs();
               rc.Options = _owner.Engine.RasterCodecsInstance.Options.Clone();

               writer = new DocumentWriter();

               OcrDocumentWriterHelper.CopyDocumentWriterOptions(_owner.Engine.DocumentWriterInstance, writer);
               #endregion

               IOcrSettingManager settingManager = _owner.Engine.SettingManager;

               // Both recognition settings are forced to true for the run, with the old values
               // kept for the finally block.
               shareOriginalImage = settingManager.IsSettingNameSupported("Recognition.ShareOriginalImage");
               if (shareOriginalImage)
               {
                  oldShareOriginalImage = settingManager.GetBooleanValue("Recognition.ShareOriginalImage");
                  settingManager.SetBooleanValue("Recognition.ShareOriginalImage", true);
               }

               modifyProcessingImage = settingManager.IsSettingNameSupported("Recognition.ModifyProcessingImage");
               if (modifyProcessingImage)
               {
                  oldModifyProcessingImage = settingManager.GetBooleanValue("Recognition.ModifyProcessingImage");
                  settingManager.SetBooleanValue("Recognition.ModifyProcessingImage", true);
               }

               jobStatus = DoRunJob(callback, rc, writer);
            }
            catch (Exception ex1)
            {
               // Any exception, including one thrown by the inner DoRunJob on abort, lands here
               // and turns the status into Abort.
               err = ex1;
               jobStatus = OcrAutoRecognizeManagerJobStatus.Abort;
            }
            finally
            {
               // Restore settings
               if (shareOriginalImage)
                  _owner.Engine.SettingManager.SetBooleanValue("Recognition.ShareOriginalImage", oldShareOriginalImage);

               if (modifyProcessingImage)
                  _owner.Engine.SettingManager.SetBooleanValue("Recognition.ModifyProcessingImage", oldModifyProcessingImage);

               if (rc != null)
                  OcrAutoRecognizeManager.Dispose(rc);
            }
         }

         if (err != null)
         {
            // In Continue mode the exception becomes a job error with operation None and the run
            // still reaches JobCompleted; otherwise it is rethrown and JobCompleted is not raised.
            if (_owner.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Continue)
            {
               OcrAutoRecognizeManagerJobError jobError = new OcrAutoRecognizeManagerJobError(1, OcrAutoRecognizeManagerJobOperation.None, err);
               _errors.Add(jobError);
            }
            else
               throw err;
         }

         // The completion handler's status is returned only for a successful run; a run that ended
         // as Abort keeps Abort whatever the handler returns.
         OcrAutoRecognizeManagerJobStatus status = _owner.DoJobCompleted(this, jobStatus);

         // User can only retry or abort
         if (jobStatus != OcrAutoRecognizeManagerJobStatus.Success)
            return jobStatus;

         return status;
      }

      /// <summary>
      /// Returns false when all jobs were aborted, when the save is canceled, when any exception is
      /// thrown (stored in error), or when a save handler's status is not Success.
      /// </summary>
      private bool MySaveDocument(IOcrDocument ocrDocument, string documentFileName, DocumentFormat format, OcrProgressCallback callback, ref Exception error)
      {
         OcrAutoRecognizeManagerJobStatus jobStatus = OcrAutoRecognizeManagerJobStatus.Success;

         // Checked again here, so a flush or final save started after all jobs were aborted writes
         // nothing.
         if (_owner.IsAllJobsAborted())
         {
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
            return false;
         }

         try
         {
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false,
               string.Format("Saving document with {0} pages to {1} file {2}",
                  ocrDocument.Pages.Count,
                  format,
                  documentFileName));

            // Before operation
            jobStatus = _owner.DoJobOperation(NewSaveDocumentEventArgs(false, ocrDocument, format, documentFileName), OcrAutoRecognizeManagerJobStatus.Success);
            // A pre-save handler that returns anything but Success skips both the save and the
            // post event, and the method returns false through the final comparison.
            if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
            {
               // Do the save
               bool abortJob = !(ocrDocument as OcrDocument).InternalSave(documentFileName, format, callback);
               if (abortJob)
               {
                  _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
                  return false;
               }

               // After the save
               jobStatus = _owner.DoJobOperation(NewSaveDocumentEventArgs(true, ocrDocument, format, documentFileName), OcrAutoRecognizeManagerJobStatus.Success);
            }
         }
         catch (Exception err)
         {
            _owner.Tracer.WriteLine(_jobData.JobName, false, err);
            error = err;
            return false;
         }
         return (jobStatus == OcrAutoRecognizeManagerJobStatus.Success);
      }

      /// <summary>
      /// Mirrors MySaveDocument for the LTD-to-format step: false on an abort of all jobs, on a
      /// non-Success pre or post handler, or on an exception from a handler or
      /// DocumentWriter.Convert, which is stored in error for DoRunJob to throw.
      /// </summary>
      private bool MyConvertDocument(DocumentWriter docWriter, string ltdFileName, string documentFileName, DocumentFormat format, OcrProgressCallback callback, ref Exception error)
      {
         if (_owner.IsAllJobsAborted())
         {
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Warning, false, "Aborting");
            return false;
         }

         OcrAutoRecognizeManagerJobStatus jobStatus;
         try
         {
            _owner.Tracer.WriteLine(_jobData.JobName, OcrTracer.TraceCategory.Info, false,
               string.Format("Converting {0} to {1} file {2}",
                  ltdFileName,
                  format,
                  documentFileName));

            // Before operation
            jobStatus = _owner.DoJobOperation(NewConvertDocumentEventArgs(false, docWriter, ltdFileName, documentFileName, format), OcrAutoRecognizeManagerJobStatus.Success);
            if (jobStatus == OcrAutoRecognizeManagerJobStatus.Success)
            {
               // Do the save
               docWriter.Convert(ltdFileName, documentFileName, format);

               // After the save
               jobStatus = _owner.DoJobOperation(NewConvertDocumentEventArgs(true, docWriter, ltdFileName, documentFileName, format), OcrAutoRecognizeManagerJobStatus.Success);
            }
         }
         catch (Exception err)
         {
            _owner.Tracer.WriteLine(_jobData.JobName, false, err);
            error = err;
            return false;
         }
         return (jobStatus == OcrAutoRecognizeManagerJobStatus.Success);
      }

      /// <summary>
      /// Wraps the job's progress handler in a delegate; each report goes to the manager's
      /// DoJobProgress together with this job.
      /// </summary>
      internal OcrProgressCallback GetProgressCallback()
      {
         return new OcrProgressCallback(MyOcrProgressCallback);
      }

      private void MyOcrProgressCallback(IOcrProgressData data)
      {
         _owner.DoJobProgress(this, data);
      }
   }
}

/*
 * Runs one auto-recognize job page by page through a fixed pipeline: prepare document, load,
 * preprocess, zone, recognize and save. Each step raises a before and an after job operation
 * through DoJobOperation, and the engine-wide all-jobs-aborted flag is checked between steps.
 * AutoRecognizeManager_Recognize holds the per-worker state. The caller sets ImagePageNumber and,
 * in threaded mode, signals BeginWorkEvent and then waits on WorkFinishedEvent. A page number of
 * -1 tells the worker to exit. Exceptions are recorded in Errors, and any failed step sets
 * IsAborted for this job alone. RunJobAsyncData carries a job and its progress callback to another
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;

namespace Leadtools.Forms.Ocr.Common 
{
   // This class is used to store recognition information and threads
   class AutoRecognizeManager_Recognize
   {
      // Current job being recognized
      public OcrAutoRecognizeJob Job;
      public string JobName;
      public OcrTracer Tracer;
      /// <summary>
      /// When true, Recognize loops and waits on BeginWorkEvent for each page. When false, it does
      /// exactly one pass and signals no event.
      /// </summary>
      public bool IsThreaded;
      public OcrAutoRecognizeManagerJobErrorMode JobErrorMode;

      //Document and page information
      public IOcrDocument OcrDocument;
      public Leadtools.Forms.Ocr.Arabic.Internal.ProgressCallbackHelper CallbackHelper;
      public IOcrPage OcrPage;
      public IList<OcrAutoPreprocessPageCommand> PreprocessPageCommands;
      public string ImageFileName;
      public RasterImageFormat ImageFormat;
      /// <summary>
      /// Page numbers start at 1, which is why ZonePage subtracts 1 to index ZoneFileNames. The
      /// value -1 is the exit request read by Recognize.
      /// </summary>
      public int ImagePageNumber;
      /// <summary>
      /// When this is non-empty, page n loads its zones from page n of this one file. It takes
      /// precedence over ZoneFileNames.
      /// </summary>
      public string ZonesFileName;
      public IList<string> ZoneFileNames;
      /// <summary>
      /// When null, PrepareDocument does nothing and SavePage writes nothing. Both then return
      /// true.
      /// </summary>
      public string LtdFileName;
      /// <summary>
      /// Set by ZonePage. RecognizePage reads it to decide whether to add a whole-page graphic
      /// zone.
      /// </summary>
      public bool IsPageZoned;
      public bool IsPageSaved;

      // Thread signaling events and list
      public AutoResetEvent BeginWorkEvent;
      public AutoResetEvent WorkFinishedEvent;
      /// <summary>
      /// This must already be a list before Prepare is called, because Prepare clears it rather
      /// than creating it.
      /// </summary>
      public IList<OcrAutoRecognizeManagerJobError> Errors;
      public bool IsAborted;

      /// <summary>
      /// Only Job is set here. The events, tracer, document, Errors and page fields must all be
      /// assigned by the caller before Recognize runs.
      /// </summary>
      public AutoRecognizeManager_Recognize(OcrAutoRecognizeJob job)
      {
         this.Job = job;
      }

      AutoRecognizeManager_Recognize()
      {
      }

      /// <summary>
      /// Resets the per-page flags so this object can be reused for the next page. OcrPage is set
      /// to null so a stale page is not seen by LoadPage's finally block or by later steps.
      /// </summary>
      public void Prepare()
      {
         this.Errors.Clear();
         this.IsAborted = false;
         this.IsPageZoned = false;
         this.IsPageSaved = false;

         this.OcrPage = null;
      }

      /// <summary>
      /// Worker entry point, usable as a thread start routine. Each pass handles the one page named
      /// by ImagePageNumber.
      /// </summary>
      public static void Recognize(object state)
      {
         AutoRecognizeManager_Recognize recognizeData = state as AutoRecognizeManager_Recognize;

         int pageNumber;
         bool result = true;

         // In threaded mode this loop serves one page per BeginWorkEvent signal until it receives
         // page -1. In single-threaded mode it leaves after one pass.
         while (true)
         {
            if (recognizeData.IsThreaded)
            {
               // Wait for signal
               recognizeData.BeginWorkEvent.WaitOne();
            }

            pageNumber = recognizeData.ImagePageNumber;
            if (pageNumber != -1)
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded,
                  "Working on page " + pageNumber.ToString());

               bool succeeded = false;

               // Each step runs only if the previous one returned true and no job has been
               // aborted. A false result or an abort at any point skips every later step, and the
               // page is marked as failed below.
               if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
               {
                  if (PrepareDocument(recognizeData))
                  {
                     if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
                     {
                        if (LoadPage(recognizeData))
                        {
                           if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
                           {
                              if (PreprocessPage(recognizeData))
                              {
                                 if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
                                 {
                                    if (ZonePage(recognizeData))
                                    {
                                       if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
                                       {
                                          if (RecognizePage(recognizeData))
                                          {
                                             if (!((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted())
                                             {
                                                if (SavePage(recognizeData))
                                                {
                                                   // Success
                                                   succeeded = true;
                                                }
                                             }
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }

               // Abort this single job only
               if (!succeeded)
                  recognizeData.IsAborted = true;
            }
            else
            {
               // Finished with no errors
               recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Finished and exiting");
               // Setting this to false ends the loop, but only after WorkFinishedEvent is set.
               // That way the thread waiting for this exit request is still released.
               result = false;
            }

            if (!recognizeData.IsThreaded)
               break;

            // This is signalled after every page, whether it succeeded or not. The caller can then
            // read IsAborted and Errors for that page.
            recognizeData.WorkFinishedEvent.Set();

            if (!result)
               break;
         }
      }

      /// <summary>
      /// Runs only when an LTD output file is set. It raises the before operation, clears all pages
      /// from the document, then raises the after operation. Because the pages are cleared, the
      /// document saved later by SavePage holds only the page loaded for this pass. An exception is
      /// recorded and returns false whatever JobErrorMode is.
      /// </summary>
      private static bool PrepareDocument(AutoRecognizeManager_Recognize recognizeData)
      {
         if (recognizeData.LtdFileName != null)
         {
            try
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Preparing document");

               if (((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewPrepareDocumentEventArgs(false, recognizeData.OcrDocument), OcrAutoRecognizeManagerJobStatus.Success) == OcrAutoRecognizeManagerJobStatus.Success)
               {
                  recognizeData.OcrDocument.Pages.Clear();

                  if (((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewPrepareDocumentEventArgs(true, recognizeData.OcrDocument), OcrAutoRecognizeManagerJobStatus.Success) == OcrAutoRecognizeManagerJobStatus.Success)
                  {
                     return true;
                  }
               }
               return false;
            }
            catch (Exception e)
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

               OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.PrepareDocument, e);
               recognizeData.Errors.Add(error);
            }
            return false;
         }
         return true;
      }

      private static bool LoadPage(AutoRecognizeManager_Recognize recognizeData)
      {
         OcrAutoRecognizeManagerJobStatus status = OcrAutoRecognizeManagerJobStatus.Success;
         RasterImage image = null;

         // Should we share the original image
         bool shareOriginalImage;
         IOcrSettingManager settingManager = recognizeData.OcrDocument.Engine.SettingManager;
         // An engine that does not know the setting is treated as not sharing. The loaded image is
         // then always disposed in the finally block.
         if (settingManager.IsSettingNameSupported("Recognition.ShareOriginalImage"))
            shareOriginalImage = settingManager.GetBooleanValue("Recognition.ShareOriginalImage");
         else
            shareOriginalImage = false;

         try
         {
            // Prepare RasterCodecs even if we don't have to load the image. Load Page event after us might do so
            ((OcrDocument)recognizeData.OcrDocument).PrepareRasterCodecs();

            recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Loading page " + recognizeData.ImagePageNumber.ToString());
            status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewLoadPageEventArgs(false, recognizeData.OcrDocument, null, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
            if (status == OcrAutoRecognizeManagerJobStatus.Success)
            {
               // The image is loaded only when the before-load operation reports Success. If it
               // does not, image stays null and the method returns false at the status check
               // below.
               image = OcrAutoRecognizeManager.MyLoadImage(recognizeData.OcrDocument.RasterCodecsInstance, recognizeData.ImageFileName, recognizeData.ImagePageNumber, recognizeData.ImageFormat);
               
               // Make sure the page will be added at page index 1 ONLY, the callback helper ensures progress reports go to page 1
               recognizeData.CallbackHelper.SetPageIndex(recognizeData.ImagePageNumber - 2);

               // The new page goes at the current end of the page list. When PrepareDocument has
               // just cleared the list, this index is 0.
               int newPageIndex = recognizeData.OcrDocument.Pages.Count;
               IOcrPage page = ((OcrPageCollection)recognizeData.OcrDocument.Pages).InternalAddPage(image, 1, newPageIndex, recognizeData.CallbackHelper);
               // OcrPage is assigned before the null check. The finally block relies on it to
               // decide whether the page took over the image.
               recognizeData.OcrPage = page;

               // Returning here still runs the finally block. Since OcrPage is null, the loaded
               // image is disposed.
               if (page == null)
                  return false;

               status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewLoadPageEventArgs(true, recognizeData.OcrDocument, page, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
            }
            
            return status == OcrAutoRecognizeManagerJobStatus.Success;
         }
         catch (Exception e)
         {
            recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

            OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.LoadPage, e);
            recognizeData.Errors.Add(error);
         }
         finally
         {
            // The page keeps using the image only when the engine shares the original image and
            // the page was added. Otherwise the loaded copy is disposed here on every path.
            if (image != null && (!shareOriginalImage || recognizeData.OcrPage == null))
            {
               OcrAutoRecognizeManager.Dispose(image);
            }
         }

         // Reached only after an exception. The error is recorded and the job step fails whatever
         // JobErrorMode is.
         return false;   
      }

      /// <summary>
      /// Runs the preprocess commands in list order between the before and after operations. A
      /// command that returns false ends the step at once, without the after operation.
      /// </summary>
      private static bool PreprocessPage(AutoRecognizeManager_Recognize recognizeData)
      {
         OcrAutoRecognizeManagerJobStatus status = OcrAutoRecognizeManagerJobStatus.Success;

         try
         {
            recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Preprocessing page " + recognizeData.ImagePageNumber.ToString());
            status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewPreprocessPageEventArgs(false, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
            if (status == OcrAutoRecognizeManagerJobStatus.Success)
            {
               foreach (OcrAutoPreprocessPageCommand preprocessPageCommand in recognizeData.PreprocessPageCommands)
               {
                  // Make sure the page will be preprocessed at page index 1 ONLY, the callback helper ensures progress reports go to page 1
                  recognizeData.CallbackHelper.SetPageIndex(recognizeData.ImagePageNumber - 2);

                  if (!((OcrPage)recognizeData.OcrPage).InternalAutoPreprocess(preprocessPageCommand, recognizeData.CallbackHelper, true))
                     return false;
               }
            }
            // The before-operation status is passed on to the after operation. That means the
            // after operation is raised even when the before operation did not report Success.
            status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewPreprocessPageEventArgs(true, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), status);
         }
         catch (Exception e)
         {
            recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

            OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.PreprocessPage, e);
            recognizeData.Errors.Add(error);
            // In modes other than Abort the error is only recorded, and the method returns the
            // last status. For example, if a command throws after the before operation returned
            // Success, status is still Success, so the method returns true and the pipeline goes
            // on.
            if (recognizeData.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Abort)
               return false;
         }

         return status == OcrAutoRecognizeManagerJobStatus.Success;
      }

      /// <summary>
      /// Zones come from the first source that applies. First come zones already on the page, for
      /// example ones added during the before operation. Next is the single ZonesFileName, then the
      /// per-page ZoneFileNames entry, and last auto-zoning. The after operation is raised once at
      /// the end of whichever path is taken.
      /// </summary>
      private static bool ZonePage(AutoRecognizeManager_Recognize recognizeData)
      {
         recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Zoning page " + recognizeData.ImagePageNumber.ToString());
         OcrAutoRecognizeManagerJobStatus status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewZonePageEventArgs(false, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
         if (status != OcrAutoRecognizeManagerJobStatus.Success)
            return false;

         // The page already has zones, so no file is loaded and no auto-zoning is done.
         if (recognizeData.OcrPage.Zones.Count > 0)
         {
            recognizeData.IsPageZoned = true;
            return ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewZonePageEventArgs(true, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success) == OcrAutoRecognizeManagerJobStatus.Success;
         }

         string fileName = null;
         int fromPage = -1;

         if (!string.IsNullOrEmpty(recognizeData.ZonesFileName))
         {
            fileName = recognizeData.ZonesFileName;
            fromPage = recognizeData.ImagePageNumber;
         }
         else if (recognizeData.ZoneFileNames != null)
         {
            // Example: for page 3 the index is 2. If the list has only 2 entries, no file is
            // chosen and the page falls through to auto-zoning.
            int index = recognizeData.ImagePageNumber - 1; // recognizeData.ZoneFileNames are zero based
            if (index < recognizeData.ZoneFileNames.Count)
            {
               fileName = recognizeData.ZoneFileNames[index];
               fromPage = -1;
            }
         }

         // Load from file?
         if (!string.IsNullOrEmpty(fileName))
         {
            try
            {
               // fromPage is not -1 only in the single-file case. Each per-page file is loaded
               // whole.
               if (fromPage != -1)
               {
                  recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, String.Format("Loading page {0} zones from page {1} in {2}", recognizeData.ImagePageNumber, fromPage, fileName));
                  recognizeData.OcrPage.LoadZones(fileName, fromPage);
               }
               else
               {
                  recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, String.Format("Loading page {0} zones from page {1}", recognizeData.ImagePageNumber, fileName));
                  recognizeData.OcrPage.LoadZones(fileName);
               }

               // The page counts as zoned once LoadZones returns, even if the file holds no zones
               // for this page.
               recognizeData.IsPageZoned = true;
            }
            catch (Exception e)
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

               OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.ZonePage, e);
               recognizeData.Errors.Add(error);
               if (recognizeData.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Abort)
                  return false;
            }
         }

         // Auto-zoning runs when no zone file applied, or when loading one threw while
         // JobErrorMode was not Abort.
         if (!recognizeData.IsPageZoned)
         {
            // Finally, try to auto-zone the page
            try
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Auto-zoning page " + recognizeData.ImagePageNumber.ToString());

               // Make sure the page will be zoned at page index 1 ONLY, the callback helper ensures progress reports go to page 1
               recognizeData.CallbackHelper.SetPageIndex(recognizeData.ImagePageNumber - 2);

               // A false result ends the step without raising the after operation.
               if (!((OcrPage)recognizeData.OcrPage).InternalAutoZone(recognizeData.CallbackHelper))
                  return false;

               recognizeData.IsPageZoned = true;
            }
            catch (Exception e)
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

               OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.ZonePage, e);
               recognizeData.Errors.Add(error);
               if (recognizeData.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Abort)
                  return false;
            }
         }

         // status is always Success here, because any other before-operation result returned early
         // above.
         return ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewZonePageEventArgs(true, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), status) == OcrAutoRecognizeManagerJobStatus.Success;
      }

      /// <summary>
      /// IsPageZoned is still false here only when auto-zoning threw and the job did not abort. In
      /// that case the whole page is added as a single graphic zone so recognition still has a zone
      /// to work on.
      /// </summary>
      private static bool RecognizePage(AutoRecognizeManager_Recognize recognizeData)
      {
         OcrAutoRecognizeManagerJobStatus status = OcrAutoRecognizeManagerJobStatus.Success;
         try
         {
            // Do we have no zones on the page?
            if (!recognizeData.IsPageZoned)
            {
               recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Adding graphics zone to page " + recognizeData.ImagePageNumber.ToString());

               // Add the entire image as a graphics zone
               OcrZone graphicZone = new OcrZone();
               graphicZone.ZoneType = OcrZoneType.Graphic;
               // The bounds run from the origin to the page's full width and height, in pixels.
               LogicalRectangle rc = new LogicalRectangle(0, 0, recognizeData.OcrPage.Width, recognizeData.OcrPage.Height, LogicalUnit.Pixel);
               graphicZone.Bounds = rc;
               recognizeData.OcrPage.Zones.Add(graphicZone);
            }

            recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, "Recognizing page " + recognizeData.ImagePageNumber.ToString());

            status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewRecognizePageEventArgs(false, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
            if (status == OcrAutoRecognizeManagerJobStatus.Success)
            {
               // Make sure the page will be recognized at page index 1 ONLY, the callback helper ensures progress reports go to page 1
               recognizeData.CallbackHelper.SetPageIndex(recognizeData.ImagePageNumber - 2);

               // A false result returns without the after operation and without recording an
               // error.
               if (!((OcrPage)recognizeData.OcrPage).InternalRecognize(recognizeData.CallbackHelper))
                  return false;
               
               status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewRecognizePageEventArgs(true, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber), OcrAutoRecognizeManagerJobStatus.Success);
            }
         }
         catch (Exception e)
         {
            recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

            OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.RecognizePage, e);
            recognizeData.Errors.Add(error);
            // When the job does not abort, the exception is recorded and the last status is
            // returned. If the before operation succeeded, that status is Success.
            if (recognizeData.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Abort)
               return false;
         }

         return status == OcrAutoRecognizeManagerJobStatus.Success;
      }

      /// <summary>
      /// Any existing LTD file is deleted first. A page that was not recognized therefore leaves no
      /// file, yet still returns true, because status stays Success. The saved document holds only
      /// this page, since PrepareDocument cleared the others.
      /// </summary>
      private static bool SavePage(AutoRecognizeManager_Recognize recognizeData)
      {
         OcrAutoRecognizeManagerJobStatus status = OcrAutoRecognizeManagerJobStatus.Success;
         if (recognizeData.LtdFileName != null)
         {
            OcrAutoRecognizeManager.DeleteFile(recognizeData.LtdFileName);

            if (recognizeData.OcrPage.IsRecognized)
            {
               try
               {
                  recognizeData.Tracer.WriteLine(recognizeData.JobName, OcrTracer.TraceCategory.Info, recognizeData.IsThreaded, String.Format("Saving page {0} to {1}", recognizeData.ImagePageNumber, recognizeData.LtdFileName));
                  status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewSavePageEventArgs(false, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber, recognizeData.LtdFileName), OcrAutoRecognizeManagerJobStatus.Success);
                  if (status == OcrAutoRecognizeManagerJobStatus.Success)
                  {
                     // The whole document is written, not just OcrPage. This gives a one-page file
                     // only because PrepareDocument cleared the page list.
                     recognizeData.OcrDocument.Save(recognizeData.LtdFileName, Leadtools.Forms.DocumentWriters.DocumentFormat.Ltd, null);

                     status = ((OcrAutoRecognizeManager)recognizeData.Job.AutoRecognizeManager).DoJobOperation(recognizeData.Job.NewSavePageEventArgs(true, recognizeData.OcrDocument, recognizeData.OcrPage, recognizeData.ImagePageNumber, recognizeData.LtdFileName), OcrAutoRecognizeManagerJobStatus.Success);
                     // IsPageSaved is set only when both the save and the after operation succeed.
                     if (status == OcrAutoRecognizeManagerJobStatus.Success)
                        recognizeData.IsPageSaved = true;
                  }
               }
               catch (Exception e)
               {
                  recognizeData.Tracer.WriteLine(recognizeData.JobName, recognizeData.IsThreaded, e);

                  OcrAutoRecognizeManagerJobError error = new OcrAutoRecognizeManagerJobError(recognizeData.ImagePageNumber, OcrAutoRecognizeManagerJobOperation.SavePage, e);
                  recognizeData.Errors.Add(error);
                  if (recognizeData.JobErrorMode == OcrAutoRecognizeManagerJobErrorMode.Abort)
                     return false;
               }
            }
            
            return status == OcrAutoRecognizeManagerJobStatus.Success;
         }
         return true;
      }

      /// <summary>
      /// Returns true while jobs may continue, which is the opposite of IsAllJobsAborted.
      /// </summary>
      private static bool CheckAbort(AutoRecognizeManager_Recognize recognizeData)
      {
         return !((OcrAutoRecognizeManager)recognizeData.OcrDocument.Engine.AutoRecognizeManager).IsAllJobsAborted();
      }
   }
}

namespace Leadtools.Forms.Ocr.Arabic
{
   // Used to pass data from one thread to another
   class RunJobAsyncData
   {
      /// <summary>
      /// The job to be run on the receiving thread.
      /// </summary>
      public OcrAutoRecognizeJob Job;
      /// <summary>
      /// The progress callback for that job. The sending thread sets it together with Job.
      /// </summary>
      public OcrProgressCallback Callback;

      /// <summary>
      /// The constructor leaves both fields unset. The sender assigns them before passing the
      /// object to another thread.
      /// </summary>
      public RunJobAsyncData()
      {
      }
   }
}

/*
 * Tests the engine's auto-recognize manager on sample images. Each test starts its own engine and
 * takes the manager from it. It then runs jobs synchronously or asynchronously and checks the
 * written PDF's text, the events and statuses reported, and the exceptions thrown or collected.
 * Handlers attached to the manager's events record progress and operations, or abort jobs. The
 * error mode decides whether a failure is thrown from RunJob or kept in the job's Errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class AutoRecognizeTests : IDisposable
   {
      /// <summary>
      /// xUnit builds a new class instance for each test, so each test starts its own engine here,
      /// and the manager below is read from that engine.
      /// </summary>
      private readonly StartedEngine _started = new StartedEngine();
      private readonly IOcrAutoRecognizeManager _manager;

      public AutoRecognizeTests()
      {
         _manager = _started.Engine.AutoRecognizeManager;
      }

      /// <summary>
      /// xUnit calls this after each test, releasing the engine that test started.
      /// </summary>
      public void Dispose()
      {
         _started.Dispose();
      }

      /// <summary>
      /// Every job built here writes a PDF under the job name test, which the expected event list
      /// in RunsAJobWithItsEvents matches as started test.
      /// </summary>
      private OcrAutoRecognizeJobData JobData(string image, string document)
      {
         OcrAutoRecognizeJobData data = new OcrAutoRecognizeJobData();
         data.ImageFileName = image;
         data.DocumentFileName = document;
         data.Format = DocumentFormat.Pdf;
         data.JobName = "test";
         return data;
      }

      [Fact]
      public void ConvertsAnImageToAPdfInOneCall()
      {
         string pdf = _started.TempFile("pdf");
         List<int> percentages = new List<int>();
         // The callback collects every progress percentage it receives; the test only requires
         // that 100 appears among them.
         _manager.Run(Data.Path("skewed.png"), pdf, DocumentFormat.Pdf, null, data => percentages.Add(data.Percentage));
         string text = Data.PdfText(pdf);
         Assert.Contains("السلام", text);
         Assert.Contains("مرحبا", text);
         Assert.Contains(100, percentages);

         // With zone files the given zones are recognized instead of the ones found.
         IOcrDocument document = _started.NewDocument("arabic.png");
         OcrZone zone = new OcrZone();
         // The asserts below expect this zone to hold the word مرحبا of arabic.png and to leave
         // out السلام.
         zone.Bounds = new LogicalRectangle(600, 560, 560, 160, LogicalUnit.Pixel);
         document.Pages[0].Zones.Add(zone);
         string zones = _started.TempFile("xml");
         document.Pages[0].SaveZones(zones);
         // The run with zone files is checked with no preprocess command in place.
         _manager.PreprocessPageCommands.Clear();
         _manager.Run(Data.Path("arabic.png"), pdf, new[] { zones }, DocumentFormat.Pdf, null);
         text = Data.PdfText(pdf);
         Assert.Contains("مرحبا", text);
         Assert.DoesNotContain("السلام", text);
      }

      [Fact]
      public void RunsAJobWithItsEvents()
      {
         // The exact event sequence asserted below is checked with the job limited to one thread.
         _manager.MaximumThreadsPerJob = 1;
         _manager.EnableTrace = true;
         List<string> events = new List<string>();
         _manager.JobStarted += (sender, e) => events.Add("started " + e.Job.JobData.JobName);
         // Only pre-operation events are recorded, so each operation appears once; document-level
         // operations report page 0 in the expected list.
         _manager.JobOperation += (sender, e) => { if (!e.PostOperation) events.Add(e.Operation + " " + e.ImagePageNumber); };
         // Progress is recorded once, at its first report, which the expected list places right
         // after LoadPage 2.
         _manager.JobProgress += (sender, e) => { if (!events.Contains("progress")) events.Add("progress"); };
         _manager.JobCompleted += (sender, e) => events.Add("completed " + e.Status);

         string pdf = _started.TempFile("pdf");
         OcrAutoRecognizeJobData data = JobData(Data.Path("pages.tif"), pdf);
         // With FirstPageNumber 2 and no last page set, the job recognizes pages 2 and 3 and
         // reports LastPageNumber as 3 afterwards.
         data.FirstPageNumber = 2;
         IOcrAutoRecognizeJob job = _manager.CreateJob(data);
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Success, _manager.RunJob(job));
         Assert.Equal(3, job.JobData.LastPageNumber);
         Assert.Empty(job.Errors);
         Assert.Equal(new[] { "started test", "CreateDocument 0", "PrepareDocument 0", "LoadPage 2", "progress", "PreprocessPage 2",
            "ZonePage 2", "RecognizePage 2", "LoadPage 3", "PreprocessPage 3", "ZonePage 3", "RecognizePage 3", "SaveDocument 0",
            "completed Success" }, events);
         // Splitting on form feeds gives one more part than there are form feeds; the assert
         // expects exactly two, one for each recognized page.
         Assert.Equal(2, Data.PdfText(pdf).Split('\f').Length - 1);
      }

      [Fact]
      public void StopsWhenAHandlerAborts()
      {
         string pdf = _started.TempFile("pdf");
         // Setting Abort on the SaveDocument progress stops the job, so RunJob returns Abort and
         // no PDF is left behind.
         _manager.JobProgress += (sender, e) => { if (e.Data.Operation == OcrProgressOperation.SaveDocument) e.Data.Status = OcrProgressStatus.Abort; };
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, _manager.RunJob(_manager.CreateJob(JobData(Data.Path("marks.png"), pdf))));
         Assert.False(File.Exists(pdf));

         // This handler is added alongside the progress one; aborting in JobStarted also makes
         // RunJob return Abort without writing the PDF.
         _manager.JobStarted += (sender, e) => e.Status = OcrAutoRecognizeManagerJobStatus.Abort;
         IOcrAutoRecognizeJob job = _manager.CreateJob(JobData(Data.Path("pages.tif"), pdf));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, _manager.RunJob(job));
         Assert.False(File.Exists(pdf));
      }

      [Fact]
      public void AbortsAllJobsRunningAsynchronously()
      {
         OcrAutoRecognizeManagerJobStatus status = OcrAutoRecognizeManagerJobStatus.Success;
         ManualResetEvent completed = new ManualResetEvent(false);
         _manager.JobCompleted += (sender, e) => { status = e.Status; completed.Set(); };
         string pdf = _started.TempFile("pdf");
         _manager.RunJobAsync(_manager.CreateJob(JobData(Data.Path("arabic.png"), pdf)));
         // AbortAllJobs is called right after RunJobAsync returns, and JobCompleted must still
         // fire, with the Abort status.
         _manager.AbortAllJobs();
         // WaitOne returns false after 60 seconds, so a job that never completes fails the test
         // instead of hanging it.
         Assert.True(completed.WaitOne(60000));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, status);
         Assert.False(File.Exists(pdf));

         // The next asynchronous job runs to its end.
         completed.Reset();
         _manager.RunJobAsync(_manager.CreateJob(JobData(Data.Path("marks.png"), pdf)));
         Assert.True(completed.WaitOne(60000));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Success, status);

         // A job that fails completes with the Abort status.
         completed.Reset();
         string notAnImage = _started.TempFile("png");
         File.WriteAllText(notAnImage, "not an image");
         _manager.RunJobAsync(_manager.CreateJob(JobData(notAnImage, pdf)));
         Assert.True(completed.WaitOne(60000));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, status);
      }

      [Fact]
      public void ReportsErrorsAsTheErrorModeSays()
      {
         string notAnImage = _started.TempFile("png");
         File.WriteAllText(notAnImage, "not an image");
         string pdf = _started.TempFile("pdf");
         foreach (OcrAutoRecognizeManagerJobErrorMode mode in new[] { OcrAutoRecognizeManagerJobErrorMode.Abort, OcrAutoRecognizeManagerJobErrorMode.Continue })
         {
            _manager.JobErrorMode = mode;
            // The fresh TempFile name is passed without writing to it; CreateJob throws
            // RasterException in both modes, so the error mode does not govern this failure.
            Assert.Throws<RasterException>(() => _manager.CreateJob(JobData(_started.TempFile("png"), pdf)));
         }

         _manager.JobErrorMode = OcrAutoRecognizeManagerJobErrorMode.Abort;
         // In Abort mode, a failure while the job runs is thrown out of RunJob. This holds both
         // for an unreadable image and for a first page beyond the image's pages.
         Assert.Throws<RasterException>(() => _manager.RunJob(_manager.CreateJob(JobData(notAnImage, pdf))));
         OcrAutoRecognizeJobData pastTheEnd = JobData(Data.Path("arabic.png"), pdf);
         pastTheEnd.FirstPageNumber = 2;
         Assert.Throws<ArgumentOutOfRangeException>(() => _manager.RunJob(_manager.CreateJob(pastTheEnd)));

         _manager.JobErrorMode = OcrAutoRecognizeManagerJobErrorMode.Continue;
         // In Continue mode the same failure is not thrown: RunJob returns Abort and keeps the
         // exception as the single entry of Errors.
         IOcrAutoRecognizeJob job = _manager.CreateJob(JobData(notAnImage, pdf));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, _manager.RunJob(job));
         Assert.IsType<RasterException>(Assert.Single(job.Errors).Exception);

         // Negative values for either limit are rejected when set.
         Assert.Throws<ArgumentOutOfRangeException>(() => _manager.MaximumPagesBeforeLtd = -1);
         Assert.Throws<ArgumentOutOfRangeException>(() => _manager.MaximumThreadsPerJob = -1);
      }

      [Fact]
      public void TakesTheLtdPathThatTheLicenceRefuses()
      {
         // With a one-page limit and the multi-page TIFF, the run takes the path the licence
         // refuses, and Run throws OcrSupportLockedException.
         _manager.MaximumPagesBeforeLtd = 1;
         _manager.MaximumThreadsPerJob = 1;
         string pdf = _started.TempFile("pdf");
         Assert.Throws<OcrSupportLockedException>(() => _manager.Run(Data.Path("pages.tif"), pdf, DocumentFormat.Pdf, null, null));

         // In Continue mode the licence refusal is kept in Errors instead, the status is Abort,
         // and no PDF is written.
         _manager.JobErrorMode = OcrAutoRecognizeManagerJobErrorMode.Continue;
         IOcrAutoRecognizeJob job = _manager.CreateJob(JobData(Data.Path("pages.tif"), pdf));
         Assert.Equal(OcrAutoRecognizeManagerJobStatus.Abort, _manager.RunJob(job));
         Assert.IsType<OcrSupportLockedException>(Assert.Single(job.Errors).Exception);
         Assert.False(File.Exists(pdf));
      }
   }
}

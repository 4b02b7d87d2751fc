using System;
using System.Threading;

namespace Leadtools.Forms.Ocr.Common
{
   internal static class ThreadTools
   {
      /// <summary>
      /// Waits for the first count handles to be signaled; timeout in milliseconds, -1 for no
      /// limit. False when the time ran out.
      /// </summary>
      public static bool WaitAll(WaitHandle[] handles, int count, int timeout)
      {
         WaitHandle[] waited = new WaitHandle[count];
         Array.Copy(handles, waited, count);
         return WaitHandle.WaitAll(waited, timeout);
      }
   }
}

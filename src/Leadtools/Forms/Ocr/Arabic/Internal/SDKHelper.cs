using System;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
   /// <summary>
   /// The engine's session with the native recognition engine: allocated with
   /// Module1.AllocateMemory when the engine starts and freed with Module1.DestroySDKHelper.
   /// </summary>
   internal struct SDKHelper
   {
      public IntPtr OcrHandle;
   }
}

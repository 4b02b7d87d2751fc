// Stand-in for the host's native system kernel: the memory copy and fill that the engine uses for
// real, and the common failure of every other export of the three kernel stand-ins.
using System;
using System.Runtime.CompilerServices;

namespace Leadtools.Internal
{
   public static unsafe partial class LtSystemExports
   {
      public static void* L_MemoryCopy(void* dest, void* src, uint count)
      {
         Buffer.MemoryCopy(src, dest, count, count);
         return dest;
      }

      public static void L_MemorySet(void* dest, int c, uint count)
      {
         Unsafe.InitBlockUnaligned(dest, (byte)c, count);
      }

      static Exception Missing() => Kernel.Missing();
   }

   public static partial class LtKrnExports
   {
      static Exception Missing() => Kernel.Missing();
   }

   public static partial class LtDisExports
   {
      static Exception Missing() => Kernel.Missing();
   }

   static class Kernel
   {
      internal static Exception Missing() => new NotSupportedException("The native imaging kernel is not part of this build");
   }
}

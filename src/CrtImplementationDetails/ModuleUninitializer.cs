using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace CrtImplementationDetails
{
   // The singleton class that we will push onto the stack.  It pushes a handler onto the
   // stack and uses it to dispatch.
   internal class ModuleUninitializer : Stack
   {
      /// <summary>
      /// Registers a handler to run when the domain unloads or the process exits; may be called
      /// from any thread.
      /// </summary>
      [SecuritySafeCritical]
      internal void AddHandler(EventHandler handler)
      {
         bool lockTaken = false;
         // Prepare a constrained execution region to make sure that Push will succeed
         // and the lock will be released.  ie, async exceptions (like thread abort or
         // out of memory) must not interrupt this sequence of instructions.
         RuntimeHelpers.PrepareConstrainedRegions();
         // The outer prepared try keeps the finally from being skipped, so the lock is released
         // even if Push fails.
         try
         {
            RuntimeHelpers.PrepareConstrainedRegions();
            Monitor.Enter(@lock, ref lockTaken);
            // Prepares the handler ahead of time so it can be called during unload without needing
            // further preparation.
            RuntimeHelpers.PrepareDelegate(handler);
            this.Push(handler);
         }
         finally
         {
            if (lockTaken) Monitor.Exit(@lock);
         }
      }
      [SecurityCritical]
      static ModuleUninitializer()
      {
         @lock = new object();
         // The single instance subscribes to the unload events in its constructor, so making it
         // here registers the dispatcher exactly once.
         _ModuleUninitializer = new ModuleUninitializer();
      }
      static object @lock;
      internal static ModuleUninitializer _ModuleUninitializer;
      [SecuritySafeCritical]
      ModuleUninitializer()
      {
         EventHandler eventHandler = new EventHandler(SingletonDomainUnload);
         AppDomain.CurrentDomain.DomainUnload += eventHandler;
         // Both events use one handler, so whichever event comes first runs every registered
         // handler.
         AppDomain.CurrentDomain.ProcessExit += eventHandler;
      }
      [PrePrepareMethod]
      [SecurityCritical]
      private void SingletonDomainUnload(Object source, EventArgs arguments)
      {
         bool lockTaken = false;
         // Prepare a constrained execution region to make sure that
         // we always call all the handlers that are registered, and we always try to acquire
         // and release the lock.  ie, async exceptions (like thread abort or
         // out of memory) must not interrupt this sequence of instructions.
         RuntimeHelpers.PrepareConstrainedRegions();
         try
         {
            RuntimeHelpers.PrepareConstrainedRegions();
            Monitor.Enter(@lock, ref lockTaken);
            IEnumerator enumerator = GetEnumerator();
            // Stack enumeration goes newest first, so handlers run in reverse order of
            // registration.
            while (enumerator.MoveNext())
            {
               EventHandler handler = (EventHandler)enumerator.Current;
               // One handler that throws stops the rest from running; the lock is still released
               // in the finally block.
               handler(source, arguments);
            }
         }
         finally
         {
            if (lockTaken) Monitor.Exit(@lock);
         }
      }
   }
}

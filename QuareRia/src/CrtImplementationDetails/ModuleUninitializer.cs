/*
 * Holds a process-wide stack of cleanup handlers and runs them when the application domain unloads
 * or the process exits. The static constructor builds the lock first and then the single instance.
 * That instance's constructor subscribes one callback to both exit events. AddHandler pushes
 * handlers while holding the lock, and the callback walks the stack under that same lock. Both
 * methods take the lock inside a constrained region with a finally block, so a lock that was taken
 * is always released.
 */
using System;
using System.Collections;
using System.Threading;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Synchronizes the stack between all threads in
        /// the enclosing application domain.
        /// </summary>
        private static object @lock;

        /// <summary>
        /// The single instance whose handlers run when the application
        /// domain unloads or the process exits.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        /// <summary>
        /// Adds an event handler to the uninitialization list.
        /// </summary>
        /// <param name="handler"></param>
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter sets this flag only once the lock is held, so the finally block never
            // exits a lock that was never taken.
            bool lockAcquired = false;

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                Monitor.Enter(@lock, ref lockAcquired);

                // Prepares the delegate ahead of time, so calling it later from the unload
                // callback does not need that preparation work at that point.
                RuntimeHelpers.PrepareDelegate(handler);

                this.Push(handler);
            }
            finally
            {
                if (lockAcquired)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the instance, so it already exists when AddHandler or the
            // callback uses it.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {

            EventHandler singletonDomainUnload = new EventHandler(
                this.SingletonDomainUnload
                );

            AppDomain.CurrentDomain.DomainUnload += singletonDomainUnload;
            // The same callback is attached to both events, so each event that fires walks the
            // whole stack.
            AppDomain.CurrentDomain.ProcessExit += singletonDomainUnload;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockAcquired = false;

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                Monitor.Enter(@lock, ref lockAcquired);

                // A Stack enumerates from the top down: handlers added as A, B, C run as C, B, A.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockAcquired)
				{
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}

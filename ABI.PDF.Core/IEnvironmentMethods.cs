/*
 * Lazily builds and caches, for each managed object, the event sources for two events of a native
 * interface, each tied to the add and remove entries in that object's vtable. Each event has a
 * property that reads a volatile static table and, on first use, creates it and publishes it once
 * with an atomic compare-exchange. The matching getter then asks that table for the source tied to
 * the caller's object, and builds one only when none is stored yet.
 */
#pragma warning disable

namespace ABI.PDF.Core
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.Specialized;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.CompilerServices;
    using global::System.Windows.Input;
    using global::WinRT;
    using global::WinRT.Interop;

    internal static class IEnvironmentMethods
    {
        /// <summary>
        /// Null until first access; volatile so a table published by one thread is seen by every
        /// other thread without a lock. The started-event field below uses the same lazy pattern.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EventProcessingEnded_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EventProcessingStarted_;

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeEventProcessingEndedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            // If two threads race here, CompareExchange stores only the first table and the other
            // new instance is dropped, so the field read on the next line is the single shared
            // table either way.
            _ = global::System.Threading.Interlocked.CompareExchange(ref _EventProcessingEnded_, new(), null);
            return _EventProcessingEnded_;
        }

        /// <summary>
        /// The null check makes later reads skip the initialization call and the allocation
        /// entirely.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EventProcessingEnded => _EventProcessingEnded_ ?? MakeEventProcessingEndedTable();

        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_EventProcessingEnded2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            // The table holds its key weakly, so the source lives only as long as _thisObj and is
            // built once per object. A later call with the same _thisObj but a different _obj gets
            // the first cached source back, and the lambda's key parameter is unused.
            return _EventProcessingEnded.GetValue(_thisObj, (key) =>
            {
                var _objRef_temp3 = _obj.ThisPtr;
                // ThisPtr points at the native object, whose first field is its vtable pointer.
                // Dereferencing it gives the vtable, and slots 12 and 13 are read as the add
                // function (this, handler, out token) and the remove function (this, token), both
                // returning an HRESULT.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj, (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)_objRef_temp3)[12], (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)_objRef_temp3)[13], 0);
            });
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeEventProcessingStartedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = global::System.Threading.Interlocked.CompareExchange(ref _EventProcessingStarted_, new(), null);
            return _EventProcessingStarted_;
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EventProcessingStarted => _EventProcessingStarted_ ?? MakeEventProcessingStartedTable();

        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_EventProcessingStarted2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _EventProcessingStarted.GetValue(_thisObj, (key) =>
            {
                var _objRef_temp4 = _obj.ThisPtr;
                // Built the same way as the ended event, but it reads vtable slots 10 and 11 and
                // passes 1 as the last argument.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj, (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)_objRef_temp4)[10], (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)_objRef_temp4)[11], 1);
            });
        }
    }
}

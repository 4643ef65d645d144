/*
 * Lazily builds and caches, for each managed object, the event sources for three events raised by
 * a native dictionary interface whose handlers take name-dictionary event arguments. Each event
 * pairs a volatile static table, created and published once with an atomic compare-exchange, with
 * a getter that returns the source stored for the caller's object or builds one on first request.
 * Each source is bound to the add and remove function pointers read from fixed slots in the native
 * object's vtable.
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

    internal static class INameDictionaryMethods
    {
        /// <summary>
        /// All three fields start null and are filled on first access; volatile makes a table
        /// published by one thread visible to the others.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemInserted_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemModified_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemRemoved_;

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> MakeItemInsertedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_NameDictionaryEventArgs.EnsureInitialized();
            // When two threads race here, only the first table is kept and the other is discarded,
            // so every caller gets the same table.
            _ = global::System.Threading.Interlocked.CompareExchange(ref _ItemInserted_, new(), null);
            return _ItemInserted_;
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemInserted => _ItemInserted_ ?? MakeItemInsertedTable();

        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>> Get_ItemInserted2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            // Keyed weakly on _thisObj, so one source is built per object and dropped along with
            // it. Later calls for the same object return that source even if a different _obj is
            // passed.
            return _ItemInserted.GetValue(_thisObj, (key) =>
            {
                var _objRef_temp3 = _obj.ThisPtr;
                // The native object's first field is its vtable pointer. Slots 12 and 13 are read
                // as the add function (this, handler, out token) and the remove function (this,
                // token), both returning an HRESULT.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.NameDictionaryEventArgs>(_obj, (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)_objRef_temp3)[12], (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)_objRef_temp3)[13], 0);
            });
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> MakeItemModifiedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_NameDictionaryEventArgs.EnsureInitialized();
            _ = global::System.Threading.Interlocked.CompareExchange(ref _ItemModified_, new(), null);
            return _ItemModified_;
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemModified => _ItemModified_ ?? MakeItemModifiedTable();

        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>> Get_ItemModified2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _ItemModified.GetValue(_thisObj, (key) =>
            {
                var _objRef_temp4 = _obj.ThisPtr;
                // The inserted event uses slots 12 and 13, while this one reads 16 and 17 and
                // passes 1 as the last argument.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.NameDictionaryEventArgs>(_obj, (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)_objRef_temp4)[16], (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)_objRef_temp4)[17], 1);
            });
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> MakeItemRemovedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_NameDictionaryEventArgs.EnsureInitialized();
            _ = global::System.Threading.Interlocked.CompareExchange(ref _ItemRemoved_, new(), null);
            return _ItemRemoved_;
        }

        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>>> _ItemRemoved => _ItemRemoved_ ?? MakeItemRemovedTable();

        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.NameDictionaryEventArgs>> Get_ItemRemoved2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _ItemRemoved.GetValue(_thisObj, (key) =>
            {
                var _objRef_temp5 = _obj.ThisPtr;
                // The removed event reads slots 14 and 15, which sit between the inserted and
                // modified pairs, and passes 2 as the last argument.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.NameDictionaryEventArgs>(_obj, (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)_objRef_temp5)[14], (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)_objRef_temp5)[15], 2);
            });
        }
    }
}

/*
 * Exposes eleven document events of a native object as managed event sources, keyed by the managed
 * object that wraps it. Each event has a lazily created weak table, a property that creates the
 * table on first read, and a getter that looks up or builds the event source for one wrapper.
 * Building a source reads two function pointers from the native object's function table: one to
 * add a handler and one to remove it. The getters share only the static tables. A caller gets the
 * same source back for the same wrapper object for as long as that object stays alive.
 */
#pragma warning disable 0169 // The field '...' is never used
#pragma warning disable 0414 // The field '...' is assigned but its value is never used
#pragma warning disable 0649 // Field '...' is never assigned to, and will always have its default value 'null'
#pragma warning disable 1720 // Cannot convert type 'void*' to 'xxx' via a reference conversion, boxing conversion, unboxing conversion, wrapping conversion, or null type conversion
#pragma warning disable 8305 // Type 'xxx' is for evaluation purposes only and is subject to change or removal in future updates.
namespace ABI.PDF.Core
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.InteropServices;
    using global::System.Threading;
    using global::WinRT;
    using global::WinRT.Interop;

    /// <summary>
    /// Holds no instance state; callers pass both the native reference and the managed wrapper
    /// object to each getter, so one static table per event serves all documents.
    /// </summary>
    internal static class IDocumentMethods
    {
        /// <summary>
        /// Each table stays null until its event is first used, so unused events never allocate a
        /// table; volatile makes a table published by one thread visible to readers on other
        /// threads.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _Closed_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _DocumentInfoChanged_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EffectivePermissionsChanged_;
        /// <summary>
        /// The page-range events use a different handler argument type from the plain object
        /// events, so their table and source types differ from the others only in the generic
        /// argument.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> _PageLabelsChanged_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> _PagesInserted_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _PagesReloaded_;
        /// <summary>
        /// The pages-removed event alone carries range-with-ids arguments and the pages-restored
        /// event alone carries restored-pages arguments; their tables are typed to match.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeIdsEventArgs>>> _PagesRemoved_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PagesRestoredEventArgs>>> _PagesRestored_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _RotationChanged_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SaveChanges_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SignaturesChanged_;

        /// <summary>
        /// Builds the table on first access; every other Make method follows the same three steps
        /// with its own field and handler instantiation.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeClosedTable()
        {
            // Makes sure the handler type instantiation for object arguments is set up before any
            // source that marshals such handlers can exist; the return value is not needed.
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            // Only stores the new table if the field is still null, so when two threads race, the
            // first table wins and the loser's table is dropped unused.
            _ = Interlocked.CompareExchange(ref _Closed_, new(), null);
            // Reads the field again rather than returning the freshly created table, so every
            // racing caller gets the one table that was actually stored.
            return _Closed_;
        }
        /// <summary>
        /// Skips the creation call once the field is set; on the first read it goes through
        /// MakeClosedTable.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _Closed => _Closed_ ?? MakeClosedTable();
        /// <summary>
        /// Returns the event source for the given wrapper. The first call for a wrapper creates it,
        /// and later calls with the same wrapper get the same instance, so handlers added and
        /// removed through it stay paired.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_Closed2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            // The table holds the wrapper key weakly, so caching a source does not keep the
            // wrapper alive; once the wrapper is collected its entry can go too, and only one
            // created value is stored per key.
            return _Closed.GetValue(_thisObj, key =>
            {
                // The factory ignores its key argument and captures _obj, so the native pointer
                // comes from the reference passed to this call.
                nint thisPtr = _obj.ThisPtr;
                // Dereferencing thisPtr yields the object's function table, and entries 111 and
                // 112 are taken as the add and remove functions; add takes the object, a handler
                // pointer and an out token, remove takes the object and that token, and both
                // return an int status.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[111],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[112],
                    0);
            });
        }

        /// <summary>
        /// Same lazy publication as the other tables, for the document-info-changed event.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeDocumentInfoChangedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _DocumentInfoChanged_, new(), null);
            return _DocumentInfoChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _DocumentInfoChanged => _DocumentInfoChanged_ ?? MakeDocumentInfoChangedTable();
        /// <summary>
        /// Returns one cached source per wrapper for the document-info-changed event; works like
        /// the Closed getter.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_DocumentInfoChanged2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _DocumentInfoChanged.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Uses the adjacent pair 113 for add and 114 for remove, and passes 1 where the
                // Closed source passes 0.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[113],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[114],
                    1);
            });
        }

        /// <summary>
        /// Creates the effective-permissions table once; a losing racer's table is discarded by the
        /// compare-exchange.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeEffectivePermissionsChangedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _EffectivePermissionsChanged_, new(), null);
            return _EffectivePermissionsChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _EffectivePermissionsChanged => _EffectivePermissionsChanged_ ?? MakeEffectivePermissionsChangedTable();
        /// <summary>
        /// Returns the cached effective-permissions source for the wrapper, creating it on first
        /// request.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_EffectivePermissionsChanged2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _EffectivePermissionsChanged.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Reads add from entry 121 and remove from entry 122; the trailing argument is 2.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[121],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[122],
                    2);
            });
        }

        /// <summary>
        /// Initializes the page-range handler instantiation instead of the object one, because this
        /// event's handlers take page-range arguments.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> MakePageLabelsChangedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_PageRangeEventArgs.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _PageLabelsChanged_, new(), null);
            return _PageLabelsChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> _PageLabelsChanged => _PageLabelsChanged_ ?? MakePageLabelsChangedTable();
        /// <summary>
        /// Returns the page-labels source for the wrapper; its handlers receive page-range
        /// arguments.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>> Get_PageLabelsChanged2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _PageLabelsChanged.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Uses entries 129 and 130, the highest pair used in this class, and passes 3.
                return new ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.PageRangeEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[129],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[130],
                    3);
            });
        }

        /// <summary>
        /// Also initializes the page-range handler instantiation, shared with the page-labels
        /// event.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> MakePagesInsertedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_PageRangeEventArgs.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _PagesInserted_, new(), null);
            return _PagesInserted_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>>> _PagesInserted => _PagesInserted_ ?? MakePagesInsertedTable();
        /// <summary>
        /// Returns the pages-inserted source for the wrapper, created once per live wrapper.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeEventArgs>> Get_PagesInserted2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _PagesInserted.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Takes add from entry 125 and remove from entry 126, and passes 4.
                return new ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.PageRangeEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[125],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[126],
                    4);
            });
        }

        /// <summary>
        /// Lazily creates the pages-reloaded table using the object handler instantiation.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakePagesReloadedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _PagesReloaded_, new(), null);
            return _PagesReloaded_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _PagesReloaded => _PagesReloaded_ ?? MakePagesReloadedTable();
        /// <summary>
        /// Returns the cached pages-reloaded source for the wrapper.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_PagesReloaded2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _PagesReloaded.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Entry 117 adds and entry 118 removes a handler; the trailing argument is 5.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[117],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[118],
                    5);
            });
        }

        /// <summary>
        /// Initializes the range-with-ids handler instantiation, which no other event here uses.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeIdsEventArgs>>> MakePagesRemovedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_PageRangeIdsEventArgs.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _PagesRemoved_, new(), null);
            return _PagesRemoved_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeIdsEventArgs>>> _PagesRemoved => _PagesRemoved_ ?? MakePagesRemovedTable();
        /// <summary>
        /// Returns the pages-removed source for the wrapper; handlers get range-with-ids arguments.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageRangeIdsEventArgs>> Get_PagesRemoved2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _PagesRemoved.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Reads entries 123 and 124, and passes 6.
                return new ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.PageRangeIdsEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[123],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[124],
                    6);
            });
        }

        /// <summary>
        /// Initializes the restored-pages handler instantiation before creating this table.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PagesRestoredEventArgs>>> MakePagesRestoredTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_PagesRestoredEventArgs.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _PagesRestored_, new(), null);
            return _PagesRestored_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PagesRestoredEventArgs>>> _PagesRestored => _PagesRestored_ ?? MakePagesRestoredTable();
        /// <summary>
        /// Returns the pages-restored source for the wrapper, building it on first use.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PagesRestoredEventArgs>> Get_PagesRestored2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _PagesRestored.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Uses entries 127 for add and 128 for remove, and passes 7.
                return new ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.PagesRestoredEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[127],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[128],
                    7);
            });
        }

        /// <summary>
        /// Creates the rotation-changed table once, with the object handler instantiation.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeRotationChangedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _RotationChanged_, new(), null);
            return _RotationChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _RotationChanged => _RotationChanged_ ?? MakeRotationChangedTable();
        /// <summary>
        /// Returns the cached rotation-changed source for the wrapper.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_RotationChanged2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _RotationChanged.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Entries 115 and 116 give the add and remove functions; the trailing argument is
                // 8.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[115],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[116],
                    8);
            });
        }

        /// <summary>
        /// Lazily creates the save-changes table using the same publication steps as the others.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeSaveChangesTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _SaveChanges_, new(), null);
            return _SaveChanges_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SaveChanges => _SaveChanges_ ?? MakeSaveChangesTable();
        /// <summary>
        /// Returns the save-changes source for the wrapper; repeated calls with one wrapper share a
        /// source.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_SaveChanges2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _SaveChanges.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Uses entries 109 and 110, the lowest pair here, and passes 9. Together the
                // eleven events use the contiguous entries 109 to 130, each add directly followed
                // by its remove, though the fields are not declared in entry order.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[109],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[110],
                    9);
            });
        }

        /// <summary>
        /// Creates the signatures-changed table on first use, using the object handler
        /// instantiation.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeSignaturesChangedTable()
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            _ = Interlocked.CompareExchange(ref _SignaturesChanged_, new(), null);
            return _SignaturesChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SignaturesChanged => _SignaturesChanged_ ?? MakeSignaturesChangedTable();
        /// <summary>
        /// Returns the signatures-changed source for the wrapper, created once per live wrapper.
        /// </summary>
        internal static unsafe ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_SignaturesChanged2(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            return _SignaturesChanged.GetValue(_thisObj, key =>
            {
                nint thisPtr = _obj.ThisPtr;
                // Reads entries 119 and 120 and passes 10, the last of the values 0 to 10, each
                // passed by exactly one event here.
                return new ABI.WinRT.Interop.EventHandlerEventSource<object>(_obj,
                    (*(delegate* unmanaged[Stdcall]<nint, nint, global::WinRT.EventRegistrationToken*, int>**)thisPtr)[119],
                    (*(delegate* unmanaged[Stdcall]<nint, global::WinRT.EventRegistrationToken, int>**)thisPtr)[120],
                    10);
            });
        }
    }
}
#pragma warning restore 0169
#pragma warning restore 0414
#pragma warning restore 0649
#pragma warning restore 1720
#pragma warning restore 8305

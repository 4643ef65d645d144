/*
 * Connects managed event subscriptions on a page object to the native add and remove functions in
 * its vtable, and converts NameDictionary objects between managed and native form. For each of
 * eight events, a static weak table is created on first use and maps a managed wrapper object to
 * one cached event source. Each event source is built from two function pointers read out of the
 * native object's vtable. The Make methods publish each table once, the properties return it, and
 * the Get methods find or create the entry for one object. The NameDictionary struct wraps the
 * library's marshaling helpers for that type, and the attribute builds a managed NameDictionary
 * from an inspectable reference.
 */
using System;

namespace ABI.PDF.Core
{
    /// <summary>
    /// Has no instance state. All caching lives in the static tables, keyed by the managed object
    /// passed as _thisObj, so each wrapper gets one event source per event. Because
    /// ConditionalWeakTable does not keep its keys alive, an entry goes away once its wrapper is
    /// collected.
    /// </summary>
    internal static class IPageMethods
    {
        /// <summary>
        /// Each table field starts null and is set once by its Make method. Volatile ensures that a
        /// thread reading a non-null value sees a fully built table. The three annotation events
        /// share one handler type, so these three fields have the same type but hold separate
        /// tables.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationChanged_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationInserted_;
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationRemoved_;
        /// <summary>
        /// Runs only on the slow path, when the property below reads a null field. Concurrent first
        /// callers may each allocate a table, but only one of those tables is ever stored.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> MakeAnnotationChangedTable()
        {
            // Runs before the table exists, so the interop setup for
            // EventHandler<AnnotationEventArgs> is done before any event source of that type is
            // built.
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_AnnotationEventArgs.EnsureInitialized();
            // CompareExchange returns the field's previous value. If that value was null, this
            // call stored its new table, and the ?? reads that table back. If it was non-null,
            // another thread won the race and its table is returned, while the new one is dropped.
            return global::System.Threading.Interlocked.CompareExchange(ref _AnnotationChanged_, new(), null) ?? 
            _AnnotationChanged_;
        }
        /// <summary>
        /// The fast path is one volatile read. The Make method is reached only while the field is
        /// still null.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationChanged => 
              _AnnotationChanged_ ?? 
            MakeAnnotationChangedTable();
        /// <summary>
        /// GetValue runs the factory only when _thisObj has no entry yet. Later calls for the same
        /// _thisObj return the cached source whatever _obj they pass, so _obj matters only on the
        /// first lookup. Under a race the factory may run more than once, but only one result is
        /// kept.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>> Get_AnnotationChanged2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _AnnotationChanged.GetValue(_thisObj, (key) =>
            {
                // ThisPtr is read inside the factory, so the native pointer is touched only when a
                // source is first built.
                var ThisPtr = _obj.ThisPtr;
                // ThisPtr is treated as a pointer to a vtable of function pointers, and two
                // adjacent slots are cast. The add slot takes the object, the handler and an out
                // token. The remove slot takes the object and that token. Both return an int
                // status. On a 64-bit process slot 67 lies 67 × 8 = 536 bytes into the table. The
                // last argument is a distinct constant for each event: 0 through 7 in this class.
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.AnnotationEventArgs>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[67],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[68],
                    0);
            });
        /// <summary>
        /// Same publish-once pattern as the AnnotationChanged table, using its own field.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> MakeAnnotationInsertedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_AnnotationEventArgs.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _AnnotationInserted_, new(), null) ?? 
            _AnnotationInserted_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationInserted => 
              _AnnotationInserted_ ?? 
            MakeAnnotationInsertedTable();
        /// <summary>
        /// Uses vtable slots 69 and 70 and constant 1. Otherwise it matches the AnnotationChanged
        /// lookup.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>> Get_AnnotationInserted2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _AnnotationInserted.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.AnnotationEventArgs>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[69],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[70],
                    1);
            });
        /// <summary>
        /// Same publish-once pattern, for the third annotation table.
        /// </summary>
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> MakeAnnotationRemovedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_AnnotationEventArgs.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _AnnotationRemoved_, new(), null) ?? 
            _AnnotationRemoved_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>>> _AnnotationRemoved => 
              _AnnotationRemoved_ ?? 
            MakeAnnotationRemovedTable();
        /// <summary>
        /// Uses slots 71 and 72 and constant 2. The slot pairs used in this class run from 61 to 76
        /// with no overlap.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.AnnotationEventArgs>> Get_AnnotationRemoved2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _AnnotationRemoved.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.AnnotationEventArgs>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[71],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[72],
                    2);
            });
        /// <summary>
        /// Has its own handler type, PageContentChangedEventArgs, so it cannot share the annotation
        /// tables' type.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageContentChangedEventArgs>>> _ContentChanged_;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageContentChangedEventArgs>>> MakeContentChangedTable()
        {
            // Prepares interop for EventHandler<PageContentChangedEventArgs> rather than the
            // annotation handler type.
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_PDF_Core_PageContentChangedEventArgs.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _ContentChanged_, new(), null) ?? 
            _ContentChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageContentChangedEventArgs>>> _ContentChanged => 
              _ContentChanged_ ?? 
            MakeContentChangedTable();
        /// <summary>
        /// Uses slots 63 and 64 and constant 3. Slot numbers do not follow the order of the methods
        /// in this class, so each pair has to be matched to its event one by one.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<global::PDF.Core.PageContentChangedEventArgs>> Get_ContentChanged2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _ContentChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::PDF.Core.PageContentChangedEventArgs>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[63],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[64],
                    3);
            });
        /// <summary>
        /// This and the next three events use EventHandler&lt;object&gt;, so their four tables
        /// share one type but are still kept apart.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _HighlightedAnnotationChanged_;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeHighlightedAnnotationChangedTable()
        {
            // All four object-typed Make methods call the same EnsureInitialized, since they share
            // one handler type.
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _HighlightedAnnotationChanged_, new(), null) ?? 
            _HighlightedAnnotationChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _HighlightedAnnotationChanged => 
              _HighlightedAnnotationChanged_ ?? 
            MakeHighlightedAnnotationChangedTable();
        /// <summary>
        /// Uses slots 73 and 74 and constant 4.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_HighlightedAnnotationChanged2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _HighlightedAnnotationChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[73],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[74],
                    4);
            });
        /// <summary>
        /// Table for LayoutInvalidated, filled on first request like the others.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _LayoutInvalidated_;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeLayoutInvalidatedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _LayoutInvalidated_, new(), null) ?? 
            _LayoutInvalidated_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _LayoutInvalidated => 
              _LayoutInvalidated_ ?? 
            MakeLayoutInvalidatedTable();
        /// <summary>
        /// Uses slots 65 and 66 and constant 5.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_LayoutInvalidated2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _LayoutInvalidated.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[65],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[66],
                    5);
            });
        /// <summary>
        /// Table for OptionalContentVisibilityChanged, following the same publish-once rule.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _OptionalContentVisibilityChanged_;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeOptionalContentVisibilityChangedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _OptionalContentVisibilityChanged_, new(), null) ?? 
            _OptionalContentVisibilityChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _OptionalContentVisibilityChanged => 
              _OptionalContentVisibilityChanged_ ?? 
            MakeOptionalContentVisibilityChangedTable();
        /// <summary>
        /// Uses slots 75 and 76 and constant 6.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_OptionalContentVisibilityChanged2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _OptionalContentVisibilityChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[75],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[76],
                    6);
            });
        /// <summary>
        /// Table for SizeChanged. Its slots are the lowest used in this class.
        /// </summary>
        private static volatile global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SizeChanged_;
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> MakeSizeChangedTable()
        {
            global::WinRT.GenericTypeInstantiations.Windows_Foundation_EventHandler_1_object.EnsureInitialized();
            return global::System.Threading.Interlocked.CompareExchange(ref _SizeChanged_, new(), null) ?? 
            _SizeChanged_;
        }
        private static global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>>> _SizeChanged => 
              _SizeChanged_ ?? 
            MakeSizeChangedTable();
        /// <summary>
        /// Uses slots 61 and 62 and constant 7. On a 64-bit process, slot 61 is 488 bytes into the
        /// vtable.
        /// </summary>
        internal static unsafe global::ABI.WinRT.Interop.EventSource<global::System.EventHandler<object>> Get_SizeChanged2(global::WinRT.IObjectReference _obj, object _thisObj) =>
            _SizeChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<object>(
                    _obj,
                    (delegate* unmanaged[Stdcall]<IntPtr, IntPtr, global::WinRT.EventRegistrationToken*, int>)(*(void***)ThisPtr)[61],
                    (delegate* unmanaged[Stdcall]<IntPtr, global::WinRT.EventRegistrationToken, int>)(*(void***)ThisPtr)[62],
                    7);
            });
    }
    /// <summary>
    /// Hidden from editor completion. Gives the marshaling entry points for NameDictionary: each
    /// member forwards to a library helper, passing the interface IID or a per-element converter.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct NameDictionary
    {
        /// <summary>
        /// Returns null for a null input. Otherwise it builds an object reference through the
        /// interface IID from INameDictionaryMethods.
        /// </summary>
        public static global::WinRT.IObjectReference CreateMarshaler(global::PDF.Core.NameDictionary obj) => obj is not null ? global::WinRT.MarshalInspectable<global::PDF.Core.NameDictionary>.CreateMarshaler<global::WinRT.Interop.IUnknownVftbl>(obj, global::ABI.PDF.Core.INameDictionaryMethods.IID, true) : null;
        /// <summary>
        /// Unlike CreateMarshaler, this has no null check here and passes the input straight to the
        /// helper.
        /// </summary>
        public static global::WinRT.ObjectReferenceValue CreateMarshaler2(global::PDF.Core.NameDictionary obj) => global::WinRT.MarshalInspectable<object>.CreateMarshaler2(obj, global::ABI.PDF.Core.INameDictionaryMethods.IID, true);
        /// <summary>
        /// A null reference maps to IntPtr.Zero rather than to a helper call.
        /// </summary>
        public static IntPtr GetAbi(global::WinRT.IObjectReference value) => value is not null ? global::WinRT.MarshalInterfaceHelper<object>.GetAbi(value) : global::System.IntPtr.Zero;
		/// <summary>
		/// Forwards to the projected class's own FromAbi, so the wrapping rules live there.
		/// </summary>
		public static global::PDF.Core.NameDictionary FromAbi(IntPtr thisPtr) => global::PDF.Core.NameDictionary.FromAbi(thisPtr);
		/// <summary>
		/// Null maps to IntPtr.Zero. Otherwise the value marshaler is detached, so the pointer is
		/// handed to the caller instead of being released with the marshaler.
		/// </summary>
		public static IntPtr FromManaged(global::PDF.Core.NameDictionary obj) => obj is not null ? global::ABI.PDF.Core.NameDictionary.CreateMarshaler2(obj).Detach() : global::System.IntPtr.Zero;
		/// <summary>
		/// Each element goes through CreateMarshaler2, so array elements get the same treatment as
		/// single values.
		/// </summary>
		public static global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.MarshalerArray CreateMarshalerArray(global::PDF.Core.NameDictionary[] array) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.CreateMarshalerArray2(array, (o) => CreateMarshaler2(o));
		public static (int length, IntPtr data) GetAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.GetAbiArray(box);
		/// <summary>
		/// Converts each native element back through FromAbi above.
		/// </summary>
		public static global::PDF.Core.NameDictionary[] FromAbiArray(object box) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.FromAbiArray(box, FromAbi);
		public static void CopyAbiArray(global::PDF.Core.NameDictionary[] array, object box) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.CopyAbiArray(array, box, FromAbi);
		/// <summary>
		/// Each element goes through FromManaged, so a null element becomes IntPtr.Zero in the
		/// native array.
		/// </summary>
		public static (int length, IntPtr data) FromManagedArray(global::PDF.Core.NameDictionary[] array) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.FromManagedArray(array, (o) => FromManaged(o));
		/// <summary>
		/// The dispose members forward to generic object helpers, because release does not depend
		/// on the NameDictionary type.
		/// </summary>
		public static void DisposeMarshaler(global::WinRT.IObjectReference value) => global::WinRT.MarshalInspectable<object>.DisposeMarshaler(value);
		public static void DisposeMarshalerArray(global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.MarshalerArray array) => global::WinRT.MarshalInterfaceHelper<global::PDF.Core.NameDictionary>.DisposeMarshalerArray(array);
		public static void DisposeAbi(IntPtr abi) => global::WinRT.MarshalInspectable<object>.DisposeAbi(abi);
		public static void DisposeAbiArray(object box) => global::WinRT.MarshalInspectable<object>.DisposeAbiArray(box);
    }
    /// <summary>
    /// Hidden from editor completion. Creates the managed object when a native NameDictionary
    /// reference must be wrapped.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class NameDictionaryRcwFactoryAttribute : global::WinRT.WinRTImplementationTypeRcwFactoryAttribute
    {
        /// <summary>
        /// Passes the inspectable's existing object reference to the NameDictionary constructor
        /// rather than creating a new reference.
        /// </summary>
        public override object CreateInstance(global::WinRT.IInspectable inspectable) => new global::PDF.Core.NameDictionary(inspectable.ObjRef);
    }
}

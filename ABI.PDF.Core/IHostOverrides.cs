/*
 * Lets native code call into a managed implementation of the host-overrides interface through a
 * fixed set of stdcall entry points. Each entry point takes the native this pointer, finds the
 * managed object behind it, converts the native arguments into managed values, calls the matching
 * interface member, and converts any return value back into its native form. Every outcome comes
 * back as an HRESULT: zero on success, or the code for the caught exception, whose details are
 * first recorded as error info. Output pointers are cleared before the call, so the caller finds a
 * default value whenever a failure code comes back.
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

    /// <summary>
    /// The Guid attribute gives the interface identifier under which this interface is known to the
    /// native side.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("DBBB25F6-651C-5DF3-8BC4-1C2FFFE89013")]
    interface IHostOverrides : global::PDF.Core.IHostOverrides
    {
        /// <summary>
        /// Static pointer to the vtable that exposes the entry points below to native callers;
        /// IHostOverridesMethods re-exposes it publicly.
        /// </summary>
        public static readonly IntPtr AbiToProjectionVftablePtr;

        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this method directly through a
        /// function pointer, and no managed code may call it.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_Log_0(global::System.IntPtr thisPtr, global::PDF.Core.LogLevel level, global::System.IntPtr message)
        {
            // The try block is required because an exception must not escape a method marked
            // UnmanagedCallersOnly; the runtime ends the process if one does. Every entry point in
            // this interface wraps its body the same way.
            try
            {
                // FindObject maps the native pointer back to the managed object, and the message
                // handle is converted to a managed string before Log runs.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).Log(level, global::WinRT.MarshalString.FromAbi(message));
            }
            catch (global::System.Exception __exception__)
            {
                // SetErrorInfo must run before the HRESULT is returned so that the native caller
                // can read the failure details. The code returned on the next line is what the
                // caller sees in place of 0.
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_Evaluate_1(global::System.IntPtr thisPtr, global::System.IntPtr script, global::System.IntPtr callback, IntPtr* result)
        {
            global::PDF.Core.JS.JSValue __result = default;
            *result = default;
            try
            {
                // The native callback pointer is wrapped as a managed JSCallback, and the JSValue
                // result is converted back to its native form only after Evaluate returns. If that
                // conversion throws, the output keeps its cleared value.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).Evaluate(global::WinRT.MarshalString.FromAbi(script), ABI.PDF.Core.JS.JSCallback.FromAbi(callback));
                *result = ABI.PDF.Core.JS.JSValue.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_PrintLine_2(global::System.IntPtr thisPtr, global::System.IntPtr text)
        {
            try
            {
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).PrintLine(global::WinRT.MarshalString.FromAbi(text));
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_Alert_3(global::System.IntPtr thisPtr, global::System.IntPtr message, global::PDF.Core.AlertIcon icon, global::PDF.Core.AlertType type, global::System.IntPtr title, global::PDF.Core.AlertResult* result)
        {
            global::PDF.Core.AlertResult __result = default;
            *(int*)result = default;
            try
            {
                // Both message and title are converted from native string handles, while icon and
                // type are enums passed through unchanged.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).Alert(global::WinRT.MarshalString.FromAbi(message), icon, type, global::WinRT.MarshalString.FromAbi(title));
                *(int*)result = (int)__result;
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_Beep_4(global::System.IntPtr thisPtr, global::PDF.Core.BeepType type)
        {
            try
            {
                // The beep type enum reaches the managed call without any conversion.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).Beep(type);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_EditWidget_6(global::System.IntPtr thisPtr, int pageNumber, global::PDF.Core.ObjectId widgetId)
        {
            try
            {
                // The page number and widget id arrive by value, so nothing needs converting or
                // cleaning up here.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).EditWidget(pageNumber, widgetId);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_GoToPage_7(global::System.IntPtr thisPtr, int pageNumber)
        {
            try
            {
                // The page number is passed through unchanged; this layer does no range checking.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).GoToPage(pageNumber);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_Print_8(global::System.IntPtr thisPtr, byte printDlgBox, int startPage, int endPage, byte cancelDlgBox, byte fitPage, byte printAsImage, byte reverseOrder, byte printAnnotations)
        {
            try
            {
                // Each byte flag becomes a bool by comparison with zero, so both 1 and 255 mean
                // true and only 0 means false. startPage and endPage pass through untouched.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).Print(printDlgBox != 0, startPage, endPage, cancelDlgBox != 0, fitPage != 0, printAsImage != 0, reverseOrder != 0, printAnnotations != 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_CannotSaveWritable_9(global::System.IntPtr thisPtr)
        {
            try
            {
                // No arguments besides the this pointer, so the HRESULT is the only thing sent
                // back.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).CannotSaveWritable();
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_HandleAction_10(global::System.IntPtr thisPtr, IntPtr action)
        {
            try
            {
                // The native action pointer is turned into a managed Action before HandleAction
                // runs.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).HandleAction(ABI.PDF.Core.Interactive.Action.FromAbi(action));
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_GetTesseractDirectory_11(global::System.IntPtr thisPtr, global::System.IntPtr* result)
        {
            // The string output is cleared first, so a failed call leaves the caller with a
            // default handle.
            string __result = default;
            *result = default;
            try
            {
                // The managed string becomes a native string handle only after
                // GetTesseractDirectory returns without throwing.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).GetTesseractDirectory();
                *result = global::WinRT.MarshalString.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_GetCacheDirectory_12(global::System.IntPtr thisPtr, global::System.IntPtr* result)
        {
            string __result = default;
            *result = default;
            try
            {
                // Same marshalling as the Tesseract directory entry point: the returned string is
                // converted to a native handle only on success.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).GetCacheDirectory();
                *result = global::WinRT.MarshalString.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_GetUserCacheDirectory_13(global::System.IntPtr thisPtr, global::System.IntPtr* result)
        {
            string __result = default;
            *result = default;
            try
            {
                // Follows the same success-only conversion of the returned directory string.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).GetUserCacheDirectory();
                *result = global::WinRT.MarshalString.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int Do_Abi_OnFindSystemFont_14(global::System.IntPtr thisPtr, global::System.IntPtr descriptor, global::System.IntPtr cidFontCollection, int fallbackLevel, global::System.IntPtr style, global::System.IntPtr* result)
        {
            global::PDF.Core.SystemFont __result = default;
            *result = default;
            try
            {
                // Three native pointers are converted, as a font descriptor, a string and a rich
                // text style, and fallbackLevel passes straight through. The SystemFont result is
                // converted to its native form only if OnFindSystemFont returns normally.
                __result = global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).OnFindSystemFont(global::ABI.PDF.Core.FontDescriptor.FromAbi(descriptor), global::WinRT.MarshalString.FromAbi(cidFontCollection), fallbackLevel, global::ABI.PDF.Core.RichTextStyle.FromAbi(style));
                *result = global::ABI.PDF.Core.SystemFont.FromManaged(__result);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static int Do_Abi_RequestCloseDocument_15(global::System.IntPtr thisPtr, byte noSave)
        {
            try
            {
                // noSave follows the same byte-to-bool rule as the print flags: any nonzero value
                // means true.
                global::WinRT.ComWrappersSupport.FindObject<global::PDF.Core.IHostOverrides>(thisPtr).RequestCloseDocument(noSave != 0);
            }
            catch (global::System.Exception __exception__)
            {
                global::WinRT.ExceptionHelpers.SetErrorInfo(__exception__);
                return global::WinRT.ExceptionHelpers.GetHRForException(__exception__);
            }
            return 0;
        }
    }

    /// <summary>
    /// Public static access to the interface's vtable pointer, which reads the field on the
    /// interface each time it is called.
    /// </summary>
    public static class IHostOverridesMethods
    {
        public static IntPtr AbiToProjectionVftablePtr => global::ABI.PDF.Core.IHostOverrides.AbiToProjectionVftablePtr;

    }
}

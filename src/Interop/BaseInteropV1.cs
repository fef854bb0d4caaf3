/*
 * Binds managed code to the native BaseSDK library. It declares the Cdecl entry points, mirrors
 * the native structs with sequential Pack = 4 layouts, and supplies the static functions that
 * native code calls back into. Outgoing parameters are built with ToNative, passed by ref and
 * released with Dispose. Incoming structs are copied with Marshal.PtrToStructure and turned into
 * managed values with ToExtern. When native code invokes a callback delegate, the handler reads
 * the CallbackId from the result struct's userData field and looks up the wrapper in the shared
 * BaseCommon.ICallbackObject.callbackContainer. It then either drops the wrapper while
 * discardingCallbacks is set, or converts the data and invokes the managed callback.
 */
using System;
using System.Runtime.InteropServices;

using static Caldafen.PCSDK.Base;

namespace Caldafen.PCSDK.Interop
{
    internal static class BaseInteropV1
    {
        #region Platform_INTEROP
        /// <summary>
        /// Fixed string capacities that double from 32 to 4096. None of the declarations in this
        /// class references them, so the value passed to any length or size parameter is up to the
        /// caller.
        /// </summary>
        public const int BASE_DEFAULT_STR_LEN_32 = 32;
        public const int BASE_DEFAULT_STR_LEN_64 = 64;
        public const int BASE_DEFAULT_STR_LEN_128 = 128;
        public const int BASE_DEFAULT_STR_LEN_256 = 256;
        public const int BASE_DEFAULT_STR_LEN_512 = 512;
        public const int BASE_DEFAULT_STR_LEN_1024 = 1024;
        public const int BASE_DEFAULT_STR_LEN_2048 = 2048;
        public const int BASE_DEFAULT_STR_LEN_4096 = 4096;
        #endregion

        #region Platform_INTEROP_FUNCTION_VARIABLE
        // Simple delegatees
        internal static readonly OnRestartAppIfNecessaryAsyncNative s_onRestartAppIfNecessaryAsyncNative = OnRestartAppIfNecessaryAsyncNativeImpl;
        /// <summary>
        /// These static readonly fields each hold one delegate bound to a handler below. Passing
        /// these cached instances to native calls, instead of a fresh delegate per call, keeps
        /// every delegate reachable for the life of the process. That way the function pointer
        /// handed to native code is not invalidated by garbage collection while native code still
        /// holds it.
        /// </summary>
        internal static readonly OnBaseInitializeNative s_onBaseInitializeNative = OnBaseInitializeNativeImpl;
        internal static readonly OnRenewTokenNative s_onRenewTokenNative = OnRenewTokenNativeImpl;
        internal static readonly OnOverImmersionNotifyNative s_onOverImmersionNotifyNative = OnOverImmersionNotifyNativeImpl;
        internal static readonly OnShutdownNotifyNative s_onShutdownNotifyNative = OnShutdownNotifyNativeImpl;
        internal static readonly OnOpenExternalUrlNative s_onOpenExternalUrlNative = OnOpenExternalUrlNativeImpl;
        internal static readonly OnVietnamAgeRatingNotifyNative s_onVietnamAgeRatingNotifyNative = OnVietnamAgeRatingNotifyNativeImpl;
        internal static readonly OnVietnamOverimmersionNotifyNative s_onVietnamOverimmersionNotifyNative = OnVietnamOverimmersionNotifyNativeImpl;
        #endregion
        #region Platform_INTEROP_FUNCTION_DECLARATION
        /// <summary>
        /// The I1 return makes the marshaller read a one-byte native bool instead of the four-byte
        /// BOOL it assumes for bool by default. initParam goes by ref, so the string pointers
        /// inside it must stay allocated until this call returns.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CaldafenAPI_RestartAppIfNecessary(ref CaldafenInitializeParamNative initParam);

        /// <summary>
        /// This is the asynchronous form, and the result arrives through onFinished. The matching
        /// handler finds its wrapper by the id held in the result struct's userData field, not by
        /// any argument of its own.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_RestartAppIfNecessaryAsync(ref CaldafenInitializeParamNative initParam, [MarshalAs(UnmanagedType.U4)] uint waitTimeMillisec, [MarshalAs(UnmanagedType.FunctionPtr)] OnRestartAppIfNecessaryAsyncNative onFinished, IntPtr userData);

        /// <summary>
        /// Same as CaldafenAPI_RestartAppIfNecessaryAsync, with an extra launchLauncher flag
        /// marshalled as a one-byte bool.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_RestartAppIfNecessaryAsyncEx(ref CaldafenInitializeParamNative initParam, [MarshalAs(UnmanagedType.U4)] uint waitTimeMillisec, [MarshalAs(UnmanagedType.I1)] bool launchLauncher, [MarshalAs(UnmanagedType.FunctionPtr)] OnRestartAppIfNecessaryAsyncNative onFinished, IntPtr userData);

        /// <summary>
        /// Takes the wait time and launchLauncher inside CaldafenInitializeParamEx2Native instead
        /// of as separate arguments, together with platformName and five reserved 64-bit values.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_RestartAppIfNecessaryAsyncEx2(ref CaldafenInitializeParamEx2Native initParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnRestartAppIfNecessaryAsyncNative onFinished, IntPtr userData);

        /// <summary>
        /// Completion is reported through OnBaseInitializeNative, whose handler disposes the
        /// wrapper after invoking it.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_BaseInitialize(ref CaldafenInitializeParamNative initParam, [MarshalAs(UnmanagedType.FunctionPtr)] OnBaseInitializeNative onFinished, IntPtr userData);

        /// <summary>
        /// Variant without an initialization struct. It uses the same OnBaseInitializeNative
        /// delegate type and therefore the same handler and the same disposal rule.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_BaseInitializeEx([MarshalAs(UnmanagedType.FunctionPtr)] OnBaseInitializeNative onFinished, IntPtr userData);

        /// <summary>
        /// The result struct comes back by value; calling ToExtern on it gives a Result whose
        /// exceptionMessage is empty.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_BaseUnInitialize();

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_RunCallback();

        /// <summary>
        /// Runs pending SDK callbacks on the calling thread, so every handler above executes on
        /// whichever thread calls this or CaldafenAPI_RunCallback.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_RunCallbackWithTimeout([MarshalAs(UnmanagedType.U4)] uint timeoutMillisec);

        /// <summary>
        /// The caller owns the buffer behind accessToken and passes its capacity in length. Nothing
        /// in this class allocates or frees that buffer.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetAccessToken(IntPtr accessToken, uint length);

        /// <summary>
        /// OnRenewTokenNativeImpl does not dispose its wrapper after a delivery, so a registration
        /// made here is not released by a renewal arriving.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_AccessTokenRenewed([MarshalAs(UnmanagedType.FunctionPtr)] OnRenewTokenNative onFinished, IntPtr userData);

        /// <summary>
        /// The pointer is untyped. Nothing in this declaration checks that the memory behind it is
        /// large enough for whatever the SDK writes there.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetUser(IntPtr user);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetGds(IntPtr gds);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetSignin(IntPtr signin);

        /// <summary>
        /// The enum travels as a four-byte signed integer (I4), so its numeric values must match
        /// the native enumeration.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_SetLanguage([MarshalAs(UnmanagedType.I4)] CaldafenLanguage language);

        /// <summary>
        /// LPWStr passes a null-terminated UTF-16 copy of the string that is valid only for the
        /// duration of the call.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_SetLanguageEx([MarshalAs(UnmanagedType.LPWStr)] string language);

        /// <summary>
        /// As with the other notification registrations, the handler for this one does not dispose
        /// its wrapper when a notification is delivered.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_OverImmersionNotification([MarshalAs(UnmanagedType.FunctionPtr)] OnOverImmersionNotifyNative onFinished, IntPtr userData);

        /// <summary>
        /// The shutdown, age-rating and Vietnam over-immersion registrations share one shape: a
        /// cached delegate plus userData. Their handlers also read a second struct pointer and drop
        /// the call when that pointer is null.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_ShutdownNotification([MarshalAs(UnmanagedType.FunctionPtr)] OnShutdownNotifyNative onFinished, IntPtr userData);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_VietnamAgeRatingNotification([MarshalAs(UnmanagedType.FunctionPtr)] OnVietnamAgeRatingNotifyNative onFinished, IntPtr userData);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_VietnamOverimmersionNotification([MarshalAs(UnmanagedType.FunctionPtr)] OnVietnamOverimmersionNotifyNative onFinished, IntPtr userData);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetTraceHint(IntPtr traceHint);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_SetGameProfile(ref CaldafenGameProfileNative gameProfile);

        /// <summary>
        /// The url is marshalled as LPWStr. This call's handler disposes its wrapper after invoking
        /// it, so each registration covers one open request.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_OpenExternalUrl([MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.FunctionPtr)] OnOpenExternalUrlNative onFinished, IntPtr userData);

        /// <summary>
        /// As with CaldafenAPI_GetAccessToken, the caller owns the path buffer and states its
        /// capacity in length.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_GetCloudSavingPath(IntPtr path, uint length);

        /// <summary>
        /// size is a 32-bit unsigned value, the same width as every other length and timeout
        /// parameter in this class.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern CaldafenAPIResultNative CaldafenAPI_BaseGetVersion(IntPtr version, [MarshalAs(UnmanagedType.U4)] uint size);

        /// <summary>
        /// Releases what the SDK attached to a struct a getter filled: it calls the caldafenDeleter
        /// the struct starts with. The struct's own block is managed memory that the caller frees.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FreeStruct(IntPtr ptr);

        #region MonoPInvokeCallbackAttr
        /// <summary>
        /// The attribute names the delegate type this static method serves. Ahead-of-time Mono
        /// builds need that to let native code call into managed code.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnRestartAppIfNecessaryAsyncNative))]
        internal static void OnRestartAppIfNecessaryAsyncNativeImpl(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool restartAppIfNecessary)
        {
            // A null result pointer carries no CallbackId, so no wrapper can be found and the call
            // is dropped.
            if (callbackResultNativePtr == IntPtr.Zero) return;
            // PtrToStructure copies the native struct into a managed value here. Its errorMessage
            // field is still a native pointer until ToExtern reads it below.
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            // The id travels in the result struct's userData field, and Find is typed by the
            // managed delegate. A null result means no wrapper of that type is registered under
            // the id, and then nothing runs.
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnRestartAppIfNecessaryAsyncFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                // While the shared discardingCallbacks flag is set, a late callback only releases
                // its wrapper and never reaches managed code.
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                // The default is created first, so the managed callback still receives a value if
                // the conversion inside TryCatchExecute throws.
                CallbackResult callbackResult = new CallbackResult();
                // callbackResult is passed by ref, so whatever TryCatchExecute leaves in it after
                // a failed conversion is what the managed callback receives.
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                }, ref callbackResult);

                // The null-conditional call lets a wrapper with no managed callback still reach
                // the Dispose below. restartAppIfNecessary comes straight from the native
                // argument, not from the result struct.
                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, restartAppIfNecessary);

                // The wrapper is disposed after the invoke, as in the initialize and open-URL
                // handlers. The five handlers that carry a second struct pointer skip this step.
                caldafenCallbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// Same sequence as the restart handler; only the converted result is passed on.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnBaseInitializeNative))]
        internal static void OnBaseInitializeNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnInitializeFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult);

                caldafenCallbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// Both pointers must be non-null, or the handler returns before any lookup. A delivery
        /// without a token is therefore neither invoked nor disposed.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnRenewTokenNative))]
        internal static void OnRenewTokenNativeImpl(IntPtr callbackResultNativePtr, IntPtr tokenNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || tokenNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            // The token struct is copied before the wrapper lookup, so the copy happens even when
            // no wrapper is found.
            var tokenNative = (CaldafenTokenNative)Marshal.PtrToStructure(tokenNativePtr, typeof(CaldafenTokenNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnRenewTokenFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                // Both conversions run inside one TryCatchExecute. If the result conversion
                // throws, token keeps this default value.
                CaldafenPCToken token = new CaldafenPCToken();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    token = tokenNative.ToExtern();
                }, ref callbackResult);

                // No Dispose follows the invoke; the wrapper is released only in the discarding
                // branch above, so a delivery leaves it in place.
                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, token);
            }
        }

        /// <summary>
        /// Same shape as the token handler: two non-null pointers are required, both conversions
        /// share one TryCatchExecute, and the wrapper is not disposed after the invoke.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnOverImmersionNotifyNative))]
        internal static void OnOverImmersionNotifyNativeImpl(IntPtr callbackResultNativePtr, IntPtr overImmersionNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || overImmersionNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var overImmersionNative = (CaldafenOverImmersionNative)Marshal.PtrToStructure(overImmersionNativePtr, typeof(CaldafenOverImmersionNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnOverImmersionFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                CaldafenPCOverImmersion overImmersion = new CaldafenPCOverImmersion();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    overImmersion = overImmersionNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, overImmersion);
            }
        }

        /// <summary>
        /// Same shape again. shutdownMessage is read from native memory by ToExtern while the
        /// callback is still running.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnShutdownNotifyNative))]
        internal static void OnShutdownNotifyNativeImpl(IntPtr callbackResultNativePtr, IntPtr shutdownNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || shutdownNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var shutdownNative = (CaldafenShutdownNative)Marshal.PtrToStructure(shutdownNativePtr, typeof(CaldafenShutdownNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnShutdownFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                CaldafenPCShutdown shutdown = new CaldafenPCShutdown();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    shutdown = shutdownNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, shutdown);
            }
        }

        /// <summary>
        /// Follows the initialize handler's pattern with a single result pointer, disposing the
        /// wrapper after invoking it.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnOpenExternalUrlNative))]
        internal static void OnOpenExternalUrlNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnOpenExternalUrlFinished>((BaseCommon.CallbackId)callbackResultNative.userData);
            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult);

                caldafenCallbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// The info struct carries ten reserved fields. PtrToStructure copies them, but ToExtern
        /// does not pass them on.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnVietnamAgeRatingNotifyNative))]
        internal static void OnVietnamAgeRatingNotifyNativeImpl(IntPtr callbackResultNativePtr, IntPtr vietnamAgeRatingInfoNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || vietnamAgeRatingInfoNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var vietnamAgeRatingInfoNative = (CaldafenVietnamAgeRatingInfoNative)Marshal.PtrToStructure(vietnamAgeRatingInfoNativePtr, typeof(CaldafenVietnamAgeRatingInfoNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnVietnamAgeRatingFinished>((BaseCommon.CallbackId)callbackResultNative.userData);

            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                CaldafenPCVietnamAgeRatingInfo vietnamAgeRatingInfo = new CaldafenPCVietnamAgeRatingInfo();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    vietnamAgeRatingInfo = vietnamAgeRatingInfoNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, vietnamAgeRatingInfo);
            }
        }

        /// <summary>
        /// Same shape as the age-rating handler. message, styledMessage and language are the three
        /// strings read from native memory during conversion.
        /// </summary>
        [BaseCommon.MonoPInvokeCallback(typeof(OnVietnamOverimmersionNotifyNative))]
        internal static void OnVietnamOverimmersionNotifyNativeImpl(IntPtr callbackResultNativePtr, IntPtr vietnamOverimmersionInfoNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero || vietnamOverimmersionInfoNativePtr == IntPtr.Zero) return;
            var callbackResultNative = (CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(CaldafenAPICallbackResultNative));
            var vietnamOverimmersionInfoNative = (CaldafenVietnamOverimmersionInfoNative)Marshal.PtrToStructure(vietnamOverimmersionInfoNativePtr, typeof(CaldafenVietnamOverimmersionInfoNative));
            var caldafenCallbackWrapper = BaseCommon.ICallbackObject.callbackContainer.Find<OnVietnamOverimmersionFinished>((BaseCommon.CallbackId)callbackResultNative.userData);

            if (caldafenCallbackWrapper != null)
            {
                if (BaseCommon.ICallbackObject.discardingCallbacks)
                {
                    caldafenCallbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackResult = new CallbackResult();
                CaldafenPCVietnamOverimmersionInfo vietnamOverimmersionInfo = new CaldafenPCVietnamOverimmersionInfo();
                BaseCommon.TryCatchExecute(() =>
                {
                    callbackResult = callbackResultNative.ToExtern();
                    vietnamOverimmersionInfo = vietnamOverimmersionInfoNative.ToExtern();
                }, ref callbackResult);

                caldafenCallbackWrapper.ManagedCallback?.Invoke(callbackResult, vietnamOverimmersionInfo);
            }
        }
        #endregion
        #endregion
        #region Platform_NATIVE_DEFINITION

        /// <summary>
        /// Each wrapper class only forwards its callback to ICallbackWrapper&lt;T&gt;. The delegate
        /// type it carries is the one the matching handler passes to Find&lt;T&gt;.
        /// </summary>
        internal class OnRestartAppIfNecessaryAsyncFinishedWrapper : BaseCommon.ICallbackWrapper<OnRestartAppIfNecessaryAsyncFinished>
        {
            public OnRestartAppIfNecessaryAsyncFinishedWrapper(OnRestartAppIfNecessaryAsyncFinished cb) : base(cb) { }
        }

        internal class OnInitializeFinishedWrapper : BaseCommon.ICallbackWrapper<OnInitializeFinished>
        {
            public OnInitializeFinishedWrapper(OnInitializeFinished cb) : base(cb) { }
        }

        internal class OnRenewTokenFinishedWrapper : BaseCommon.ICallbackWrapper<OnRenewTokenFinished>
        {
            public OnRenewTokenFinishedWrapper(OnRenewTokenFinished cb) : base(cb) { }
        }

        internal class OnOverImmersionFinishedWrapper : BaseCommon.ICallbackWrapper<OnOverImmersionFinished>
        {
            public OnOverImmersionFinishedWrapper(OnOverImmersionFinished cb) : base(cb) { }
        }

        internal class OnShutdownFinishedWrapper : BaseCommon.ICallbackWrapper<OnShutdownFinished>
        {
            public OnShutdownFinishedWrapper(OnShutdownFinished cb) : base(cb) { }
        }

        internal class OnOpenExternalUrlFinishedWrapper : BaseCommon.ICallbackWrapper<OnOpenExternalUrlFinished>
        {
            public OnOpenExternalUrlFinishedWrapper(OnOpenExternalUrlFinished cb) : base(cb) { }
        }

        internal class OnVietnamAgeRatingFinishedWrapper : BaseCommon.ICallbackWrapper<OnVietnamAgeRatingFinished>
        {
            public OnVietnamAgeRatingFinishedWrapper(OnVietnamAgeRatingFinished cb) : base(cb) { }
        }

        internal class OnVietnamOverimmersionFinishedWrapper : BaseCommon.ICallbackWrapper<OnVietnamOverimmersionFinished>
        {
            public OnVietnamOverimmersionFinishedWrapper(OnVietnamOverimmersionFinished cb) : base(cb) { }
        }
        #endregion

        #region Platform_DELEGATE_DECLARATION
        /// <summary>
        /// With Pack = 4 the layout is 32 inline UTF-16 characters (64 bytes), then methodCode at
        /// offset 64 and resultCode at 68, 72 bytes in total. It is embedded by value in
        /// CaldafenAPICallbackResultNative, so its size shifts every field after it there.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        internal struct CaldafenAPIResultNative : BaseCommon.IFromCpp<Result>
        {
            /// <summary>
            /// ByValTStr with CharSet.Unicode stores the name inline as 32 UTF-16 units. One unit
            /// is taken by the terminator, so at most 31 characters come through.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string sdkName;
            [MarshalAs(UnmanagedType.U4)]
            public uint methodCode;
            [MarshalAs(UnmanagedType.U4)]
            public uint resultCode;

            /// <summary>
            /// exceptionMessage is always empty on this path; it is the only field of Result not
            /// copied from native data.
            /// </summary>
            public Result ToExtern() =>
                new Result { sdkName = this.sdkName, methodCode = this.methodCode, resultCode = this.resultCode, exceptionMessage = string.Empty };
        }

        /// <summary>
        /// On a 64-bit process the layout is the 72-byte result, errorMessage at 72, externalError
        /// at 80 and userData at 84, 92 bytes in total, because Pack = 4 keeps userData off an
        /// 8-byte boundary. On 32-bit the same fields end at 84 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        internal struct CaldafenAPICallbackResultNative : BaseCommon.IFromCpp<CallbackResult>
        {
            public CaldafenAPIResultNative result;
            public IntPtr errorMessage;
            [MarshalAs(UnmanagedType.I4)]
            public int externalError;
            /// <summary>
            /// The handlers read this field as the CallbackId; ToExtern leaves it out of
            /// CallbackResult.
            /// </summary>
            public IntPtr userData;

            /// <summary>
            /// errorMessage becomes a managed string through BaseUtil.NativePtrToManagedStr at the
            /// moment ToExtern runs.
            /// </summary>
            public CallbackResult ToExtern() =>
                new CallbackResult
                {
                    result = this.result.ToExtern(),
                    errorMessage = BaseUtil.NativePtrToManagedStr(this.errorMessage),
                    externalError = this.externalError
                };
        }

        /// <summary>
        /// All three fields are IntPtr, so the struct is blittable and can be passed by ref without
        /// field-by-field marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenInitializeParamNative : BaseCommon.IToCpp<CaldafenInitializeParamNative, CaldafenPCInitializeParam>, IDisposable
        {
            public IntPtr environment;
            public IntPtr gameId;
            public IntPtr applicationKey;

            /// <summary>
            /// ToNative writes the pointers into this instance and also returns a copy of it. Both
            /// hold the same pointers, so only one of them should be disposed, and only after the
            /// native call that uses it returns.
            /// </summary>
            public CaldafenInitializeParamNative ToNative(CaldafenPCInitializeParam externStruct)
            {
                this.environment = BaseUtil.ManagedStrToNativePtr(externStruct.environment);
                this.gameId = BaseUtil.ManagedStrToNativePtr(externStruct.gameId);
                this.applicationKey = BaseUtil.ManagedStrToNativePtr(externStruct.applicationKey);
                return this;
            }

            /// <summary>
            /// Releases the three strings allocated in ToNative. Calling it on both the returned
            /// copy and the original would release the same pointers twice.
            /// </summary>
            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(this.environment);
                BaseUtil.FreeNativePtrFromManagedData(this.gameId);
                BaseUtil.FreeNativePtrFromManagedData(this.applicationKey);
            }
        }

        /// <summary>
        /// On a 64-bit process the layout is: three pointers at 0, 8 and 16; waitTimeMillisec at
        /// 24; launchLauncher as one byte at 28; three padding bytes; platformName at 32; and the
        /// five reserved values from 40 to 79. That is 80 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenInitializeParamEx2Native : BaseCommon.IToCpp<CaldafenInitializeParamEx2Native, CaldafenPCInitializeParamEx2>, IDisposable
        {
            public IntPtr environment;
            public IntPtr gameId;
            public IntPtr applicationKey;
            [MarshalAs(UnmanagedType.U4)]
            public uint waitTimeMillisec;
            /// <summary>
            /// I1 makes this a one-byte native bool; the three bytes after it are padding before
            /// platformName.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool launchLauncher;
            public IntPtr platformName;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved1;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved2;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved3;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved4;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved5;

            /// <summary>
            /// Copies the numeric and reserved fields unchanged and allocates native strings for
            /// the four text fields. Like the other ToNative, it returns a copy that shares those
            /// pointers.
            /// </summary>
            public CaldafenInitializeParamEx2Native ToNative(CaldafenPCInitializeParamEx2 externStruct)
            {
                this.environment = BaseUtil.ManagedStrToNativePtr(externStruct.environment);
                this.gameId = BaseUtil.ManagedStrToNativePtr(externStruct.gameId);
                this.applicationKey = BaseUtil.ManagedStrToNativePtr(externStruct.applicationKey);
                this.waitTimeMillisec = externStruct.waitTimeMillisec;
                this.launchLauncher = externStruct.launchLauncher;
                this.platformName = BaseUtil.ManagedStrToNativePtr(externStruct.platformName);
                this.reserved1 = externStruct.reserved1;
                this.reserved2 = externStruct.reserved2;
                this.reserved3 = externStruct.reserved3;
                this.reserved4 = externStruct.reserved4;
                this.reserved5 = externStruct.reserved5;

                return this;
            }

            /// <summary>
            /// Frees the four string pointers; the numeric and reserved fields own nothing.
            /// </summary>
            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(this.environment);
                BaseUtil.FreeNativePtrFromManagedData(this.gameId);
                BaseUtil.FreeNativePtrFromManagedData(this.applicationKey);
                BaseUtil.FreeNativePtrFromManagedData(this.platformName);
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenTokenNative : BaseCommon.IFromCpp<CaldafenPCToken>
        {
            /// <summary>
            /// The leading caldafenDeleter pointer is part of the native layout and must stay first
            /// even though ToExtern never reads it; the same holds for every struct below that
            /// begins with it.
            /// </summary>
            public IntPtr caldafenDeleter;
            /// <summary>
            /// ToExtern reads only accessToken and expireIn, copying the token text into a managed
            /// string.
            /// </summary>
            public IntPtr accessToken;
            [MarshalAs(UnmanagedType.I4)]
            public int expireIn;

            public CaldafenPCToken ToExtern() =>
                new CaldafenPCToken
                {
                    accessToken = BaseUtil.NativePtrToManagedStr(this.accessToken),
                    expireIn = this.expireIn
                };

            /// <summary>
            /// Interpolates the IntPtr field, so the output shows the pointer value, not the token
            /// text. The newline after the bracket is part of the output.
            /// </summary>
            public override string ToString() =>
                $"CaldafenPCTokenNative[\naccessToken={accessToken},expireIn={expireIn}]";
        }

        /// <summary>
        /// gameUserId is an unsigned 64-bit value. With Pack = 4 it sits at offset 16 on a 64-bit
        /// process and at offset 8 on a 32-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenUserNative : BaseCommon.IFromCpp<CaldafenPCUser>
        {
            public IntPtr caldafenDeleter;
            public IntPtr nickname;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 gameUserId;

            public CaldafenPCUser ToExtern() =>
                new CaldafenPCUser
                {
                    nickname = BaseUtil.NativePtrToManagedStr(this.nickname),
                    gameUserId = this.gameUserId
                };

            public override string ToString() =>
                $"CaldafenPCUserNative[\nnickname={nickname},\ngameUserId={gameUserId}]";
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenGdsNative : BaseCommon.IFromCpp<CaldafenPCGds>
        {
            public IntPtr caldafenDeleter;
            /// <summary>
            /// On a 64-bit process isDefault is one byte at offset 8, followed by three padding
            /// bytes. nation follows at 12, then regulation at 20, timeZone at 28, utcOffset at 36
            /// and language at 40.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool isDefault;
            public IntPtr nation;
            public IntPtr regulation;
            public IntPtr timeZone;
            [MarshalAs(UnmanagedType.I4)]
            public int utcOffset;
            public IntPtr language;

            public CaldafenPCGds ToExtern() =>
                new CaldafenPCGds
                {
                    isDefault = this.isDefault,
                    nation = BaseUtil.NativePtrToManagedStr(this.nation),
                    regulation = BaseUtil.NativePtrToManagedStr(this.regulation),
                    timeZone = BaseUtil.NativePtrToManagedStr(this.timeZone),
                    utcOffset = this.utcOffset,
                    language = BaseUtil.NativePtrToManagedStr(this.language)
                };
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenSigninNative : BaseCommon.IFromCpp<CaldafenPCSignin>
        {
            public IntPtr caldafenDeleter;
            /// <summary>
            /// On a 64-bit process the two one-byte bools sit at 8 and 9. nationality starts at 12
            /// after two padding bytes, then providerCode at 20 and accountType at 28.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool personVerify;
            [MarshalAs(UnmanagedType.I1)]
            public bool emailVerify;
            public IntPtr nationality;
            public IntPtr providerCode;
            [MarshalAs(UnmanagedType.I4)]
            public int accountType;

            public CaldafenPCSignin ToExtern() =>
                new CaldafenPCSignin
                {
                    personVerify = this.personVerify,
                    emailVerify = this.emailVerify,
                    nationality = BaseUtil.NativePtrToManagedStr(this.nationality),
                    providerCode = BaseUtil.NativePtrToManagedStr(this.providerCode),
                    accountType = this.accountType
                };
        }

        /// <summary>
        /// Besides the deleter, the struct holds one string and two 32-bit counts. ToExtern copies
        /// the counts as they are, with no conversion between hours and seconds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenOverImmersionNative : BaseCommon.IFromCpp<CaldafenPCOverImmersion>
        {
            public IntPtr caldafenDeleter;
            public IntPtr warningMessage;
            [MarshalAs(UnmanagedType.I4)]
            public int elapsedTimeInHours;
            [MarshalAs(UnmanagedType.I4)]
            public int minExposureTimeInSeconds;

            public CaldafenPCOverImmersion ToExtern() =>
                new CaldafenPCOverImmersion
                {
                    warningMessage = BaseUtil.NativePtrToManagedStr(this.warningMessage),
                    elapsedTimeInHours = this.elapsedTimeInHours,
                    minExposureTimeInSeconds = this.minExposureTimeInSeconds
                };
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenShutdownNative : BaseCommon.IFromCpp<CaldafenPCShutdown>
        {
            public IntPtr caldafenDeleter;
            public IntPtr shutdownMessage;
            [MarshalAs(UnmanagedType.I4)]
            public int exposureTimeInSeconds;
            [MarshalAs(UnmanagedType.I4)]
            public int inadvanceTimeInMinutes;

            /// <summary>
            /// Fields are assigned in a different order from their declaration; object-initializer
            /// order does not change the resulting values.
            /// </summary>
            public CaldafenPCShutdown ToExtern() =>
                new CaldafenPCShutdown
                {
                    inadvanceTimeInMinutes = this.inadvanceTimeInMinutes,
                    shutdownMessage = BaseUtil.NativePtrToManagedStr(this.shutdownMessage),
                    exposureTimeInSeconds = this.exposureTimeInSeconds
                };
        }

        /// <summary>
        /// Five string pointers follow the deleter, and each becomes a managed string through
        /// NativePtrToManagedStr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenTraceHintNative : BaseCommon.IFromCpp<CaldafenPCTraceHint>
        {
            public IntPtr caldafenDeleter;
            public IntPtr sessionId;
            public IntPtr refSessionId;
            public IntPtr uuid;
            public IntPtr serviceProtocol;
            public IntPtr refSourceType;


            public CaldafenPCTraceHint ToExtern() =>
                new CaldafenPCTraceHint
                {
                    sessionId = BaseUtil.NativePtrToManagedStr(this.sessionId),
                    refSessionId = BaseUtil.NativePtrToManagedStr(this.refSessionId),
                    uuid = BaseUtil.NativePtrToManagedStr(this.uuid),
                    serviceProtocol = BaseUtil.NativePtrToManagedStr(this.serviceProtocol),
                    refSourceType = BaseUtil.NativePtrToManagedStr(this.refSourceType)
                };
        }

        /// <summary>
        /// Input-only struct: the worldId string is allocated by ToNative and must be released with
        /// Dispose after CaldafenAPI_SetGameProfile returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenGameProfileNative : BaseCommon.IToCpp<CaldafenGameProfileNative, CaldafenPCGameProfile>, IDisposable
        {
            public IntPtr worldId;
            /// <summary>
            /// I8 fixes characterNumber at eight signed bytes. With Pack = 4 it sits at offset 8 on
            /// a 64-bit process and at offset 4 on a 32-bit one.
            /// </summary>
            [MarshalAs(UnmanagedType.I8)]
            public Int64 characterNumber;

            /// <summary>
            /// This struct has no caldafenDeleter field; worldId is its first field, so the native
            /// side reads the string pointer at offset 0.
            /// </summary>
            public CaldafenGameProfileNative ToNative(CaldafenPCGameProfile externStruct)
            {
                this.worldId = BaseUtil.ManagedStrToNativePtr(externStruct.worldId);
                this.characterNumber = externStruct.characterNumber;

                return this;
            }

            public void Dispose()
            {
                BaseUtil.FreeNativePtrFromManagedData(this.worldId);
            }
        }

        /// <summary>
        /// No CharSet is given here, but every text field is an IntPtr, so the struct marshals no
        /// string itself and the default makes no difference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct CaldafenVietnamAgeRatingInfoNative : BaseCommon.IFromCpp<CaldafenPCVietnamAgeRatingInfo>
        {
            public IntPtr caldafenDeleter;
            /// <summary>
            /// overlayMode is marshalled as a four-byte unsigned value (U4), so the enum's
            /// underlying values must fit the native field.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public CaldafenOverlayMode overlayMode;
            [MarshalAs(UnmanagedType.I4)]
            public int overlayType;
            [MarshalAs(UnmanagedType.R4)]
            public float overlayScale;
            [MarshalAs(UnmanagedType.R4)]
            public float overlayOpacity;
            [MarshalAs(UnmanagedType.I4)]
            public int ageRating;
            public IntPtr message;
            [MarshalAs(UnmanagedType.R4)]
            public float displayPositionX;
            [MarshalAs(UnmanagedType.R4)]
            public float displayPositionY;
            public IntPtr language;
            /// <summary>
            /// The ten reserved 64-bit fields keep the copied size equal to the native struct, but
            /// ToExtern does not read them.
            /// </summary>
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved1;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved2;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved3;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved4;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved5;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved6;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved7;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved8;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved9;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved10;

            /// <summary>
            /// Numeric fields are copied as they are; message and language are converted from
            /// native strings.
            /// </summary>
            public CaldafenPCVietnamAgeRatingInfo ToExtern() =>
                new CaldafenPCVietnamAgeRatingInfo
                {
                    overlayMode = this.overlayMode,
                    overlayType = this.overlayType,
                    overlayScale = this.overlayScale,
                    overlayOpacity = this.overlayOpacity,
                    ageRating = this.ageRating,
                    message = BaseUtil.NativePtrToManagedStr(this.message),
                    displayPositionX = this.displayPositionX,
                    displayPositionY = this.displayPositionY,
                    language = BaseUtil.NativePtrToManagedStr(this.language)
                };
        }

        /// <summary>
        /// Shares its leading fields with the age-rating struct. It then adds styledMessage, two
        /// 32-bit times, the expand animation time and the display position before language and the
        /// reserved block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct CaldafenVietnamOverimmersionInfoNative : BaseCommon.IFromCpp<CaldafenPCVietnamOverimmersionInfo>
        {
            public IntPtr caldafenDeleter;
            [MarshalAs(UnmanagedType.U4)]
            public CaldafenOverlayMode overlayMode;
            [MarshalAs(UnmanagedType.I4)]
            public int overlayType;
            [MarshalAs(UnmanagedType.R4)]
            public float overlayScale;
            [MarshalAs(UnmanagedType.R4)]
            public float overlayOpacity;
            [MarshalAs(UnmanagedType.I4)]
            public int ageRating;
            public IntPtr message;
            public IntPtr styledMessage;
            [MarshalAs(UnmanagedType.I4)]
            public int elapsedTime;
            [MarshalAs(UnmanagedType.I4)]
            public int exposureTime;
            [MarshalAs(UnmanagedType.R4)]
            public float expandAnimationTime;
            [MarshalAs(UnmanagedType.R4)]
            public float displayPositionX;
            [MarshalAs(UnmanagedType.R4)]
            public float displayPositionY;
            public IntPtr language;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved1;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved2;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved3;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved4;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved5;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved6;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved7;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved8;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved9;
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 reserved10;

            public CaldafenPCVietnamOverimmersionInfo ToExtern() =>
                new CaldafenPCVietnamOverimmersionInfo
                {
                    overlayMode = this.overlayMode,
                    overlayType = this.overlayType,
                    overlayScale = this.overlayScale,
                    overlayOpacity = this.overlayOpacity,
                    ageRating = this.ageRating,
                    message = BaseUtil.NativePtrToManagedStr(this.message),
                    styledMessage = BaseUtil.NativePtrToManagedStr(this.styledMessage),
                    elapsedTime = this.elapsedTime,
                    exposureTime = this.exposureTime,
                    expandAnimationTime = this.expandAnimationTime,
                    displayPositionX = this.displayPositionX,
                    displayPositionY = this.displayPositionY,
                    language = BaseUtil.NativePtrToManagedStr(this.language)
                };
        }
        #endregion
        #region Platform_DELEGATE
        /// <summary>
        /// Cdecl matches the DllImport declarations, and the I1 parameter matches a one-byte native
        /// bool for restartAppIfNecessary.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnRestartAppIfNecessaryAsyncNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.I1)] bool restartAppIfNecessary);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnBaseInitializeNative(IntPtr callbackResultNativePtr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnRenewTokenNative(IntPtr callbackResultNativePtr, IntPtr tokenNativePtr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnOverImmersionNotifyNative(IntPtr callbackResultNativePtr, IntPtr overImmersionNativePtr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnShutdownNotifyNative(IntPtr callbackResultNativePtr, IntPtr shutdownNativePtr);

        /// <summary>
        /// This delegate declares no CharSet; its only parameter is an IntPtr, so nothing depends
        /// on that setting.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnOpenExternalUrlNative(IntPtr callbackResultNativePtr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnVietnamAgeRatingNotifyNative(IntPtr callbackResultNativePtr, IntPtr vietnamAgeRatingInfoNativePtr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate void OnVietnamOverimmersionNotifyNative(IntPtr callbackResultNativePtr, IntPtr vietnamOverimmersionInfoNativePtr);
        #endregion
    }
}

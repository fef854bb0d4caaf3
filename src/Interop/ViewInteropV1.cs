/*
 * Declares the P/Invoke bindings to the native ViewSDK library: initialization, web-view popups,
 * popup suppression, a web-open key and a version query. It also provides the reverse-callback
 * plumbing that turns native completions back into managed handler calls. The static native
 * delegates are handed to native code. When one fires, its Impl method reads a
 * CaldafenAPICallbackResultNative and treats its userData as a CallbackId. It then looks that id
 * up in the shared ICallbackObject.callbackContainer, converts the result, invokes the wrapped
 * handler and disposes the wrapper. While ICallbackObject.discardingCallbacks is set, each found
 * wrapper is disposed without its handler running.
 */
namespace Caldafen.PCSDK.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using static Base;
    using static View;
    using static BaseCommon;

    /// <summary>
    /// Holds only static members: extern declarations, delegate fields that are kept alive,
    /// callback wrappers and the native-side structs and delegate types they use.
    /// </summary>
    internal static class ViewInteropV1
    {
        #region external functions

        /// <summary>
        /// Returns a native result struct directly instead of completing through a callback; it
        /// takes no window handle, unlike the overload below.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_ViewInitialize();
        /// <summary>
        /// Variant of initialization that passes a native window handle through unchanged; the
        /// marshaler does not inspect or validate the IntPtr.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_ViewInitializeWithWndInfo(IntPtr mainWndHandle);
        /// <summary>
        /// Synchronous like the initializers; its result comes back in the return value, not
        /// through any of the callbacks declared here.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_ViewUnInitialize();

        /// <summary>
        /// The mode travels as a four-byte unsigned value. userData is what OnPopupNativeImpl later
        /// reads back from the result struct and casts to a CallbackId, so it must name a wrapper
        /// of OnPopupFinished in the container.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_AutoPopup([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                     [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                     IntPtr userData);
        /// <summary>
        /// Ex form that also takes a destroy callback and a second user-data pointer. Both pointers
        /// stay opaque here; each callback recovers its id from the result struct it receives.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_AutoPopupEx([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnViewPopupDestroyNative onDestroy,
                                                       IntPtr userData,
                                                       IntPtr userData2);

        /// <summary>
        /// The resource key is marshaled as a null-terminated UTF-16 copy that exists only for the
        /// duration of the call; native code must copy it if it keeps it.
        /// </summary>
        [DllImport("ViewSDK", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_ManualPopup([MarshalAs(UnmanagedType.LPWStr)]string resourceKey,
                                                       [MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                       IntPtr userData);
        /// <summary>
        /// Combines the marshaled resource key of ManualPopup with the extra destroy callback and
        /// second user-data pointer of the Ex forms.
        /// </summary>
        [DllImport("ViewSDK", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_ManualPopupEx([MarshalAs(UnmanagedType.LPWStr)]string resourceKey,
                                                         [MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                         [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                         [MarshalAs(UnmanagedType.FunctionPtr)]OnViewPopupDestroyNative onDestroy,
                                                         IntPtr userData,
                                                         IntPtr userData2);

        /// <summary>
        /// Same marshaling shape as AutoPopup: mode as U4, a finish callback and one opaque
        /// user-data pointer.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_NewsPopup([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                     [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                     IntPtr userData);
        /// <summary>
        /// Same shape as AutoPopupEx, with both a finish and a destroy callback passed as function
        /// pointers.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_NewsPopupEx([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnViewPopupDestroyNative onDestroy,
                                                       IntPtr userData,
                                                       IntPtr userData2);

        /// <summary>
        /// Coupon popup counterpart of NewsPopup, with an identical parameter layout.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_CouponPopup([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                       IntPtr userData);
        /// <summary>
        /// Coupon popup counterpart of NewsPopupEx, with an identical parameter layout.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_CouponPopupEx([MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                         [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                         [MarshalAs(UnmanagedType.FunctionPtr)]OnViewPopupDestroyNative onDestroy,
                                                         IntPtr userData,
                                                         IntPtr userData2);

        /// <summary>
        /// compareIdentifier is marshaled as a single byte. The destroy callback here has its own
        /// delegate type because it receives an extra simKey pointer besides the result.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_VerifyIdentificationPopup([MarshalAs(UnmanagedType.I1)]bool compareIdentifier,
                                                                     [MarshalAs(UnmanagedType.U4)]WebViewMode mode,
                                                                     [MarshalAs(UnmanagedType.FunctionPtr)]OnPopupNative onFinished,
                                                                     [MarshalAs(UnmanagedType.FunctionPtr)]OnVerifyIdentificationPopupDestroyNative onDestroy,
                                                                     IntPtr userData,
                                                                     IntPtr userData2);

        /// <summary>
        /// The struct is passed by reference, so native code receives the address of the caller's
        /// CaldafenPopupDisallowedNative. Completion arrives through
        /// OnSetPopupDisallowedNativeImpl.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_SetPopupDisallowed(ref CaldafenPopupDisallowedNative popupDisallowed,
                                                              [MarshalAs(UnmanagedType.FunctionPtr)]OnSetPopupDisallowedNative onFinished,
                                                              IntPtr userData);

        /// <summary>
        /// Synchronous; closing popups this way reports its outcome in the return value.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_ViewCloseAllPopups();

        /// <summary>
        /// The key arrives only through the callback's second argument, which
        /// OnFetchWebOpenKeyNativeImpl forwards to the managed handler.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CaldafenAPI_FetchWebOpenKey([MarshalAs(UnmanagedType.FunctionPtr)]OnFetchWebOpenKeyNative onFinished,
                                                           IntPtr userData);

        /// <summary>
        /// The caller supplies the buffer and its size; the native side writes the version string
        /// into that memory, so the buffer must stay valid and hold at least size characters (two
        /// bytes each) for the duration of the call.
        /// </summary>
        [DllImport("ViewSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern BaseInteropV1.CaldafenAPIResultNative CaldafenAPI_ViewGetVersion(IntPtr version,
                                                                                        [MarshalAs(UnmanagedType.U4)]UInt32 size);

        #endregion

        #region internalformat

        /// <summary>
        /// Keeping these delegates in static readonly fields means they stay reachable for the life
        /// of the process. A function pointer that native code holds therefore never refers to a
        /// collected delegate; passing a fresh lambda instead could be collected once the call
        /// returns.
        /// </summary>
        internal static readonly OnPopupNative s_onPopupNative = OnPopupNativeImpl;
        internal static readonly OnSetPopupDisallowedNative s_onSetPopupDisallowedNative = OnSetPopupDisallowedNativeImpl;
        internal static readonly OnFetchWebOpenKeyNative s_onFetchWebOpenKeyNative = OnFetchWebOpenKeyNativeImpl;
        internal static readonly OnViewPopupDestroyNative s_onViewPopupDestroyNative = OnViewPopupDestroyNativeImpl;
        internal static readonly OnVerifyIdentificationPopupDestroyNative s_onVerifyIdentificationPopupDestroyNative = OnVerifyIdentificationPopupDestroyNativeImpl;

        #endregion

        #region internalcallback
        /// <summary>
        /// Adds nothing to ICallbackWrapper beyond typing it to OnPopupFinished. That type is what
        /// the container lookup in OnPopupNativeImpl is keyed on.
        /// </summary>
        internal class OnPopupFinishedWrapper : ICallbackWrapper<OnPopupFinished>
        {
            public OnPopupFinishedWrapper(OnPopupFinished cb) : base(cb)
            {
            }
        }
        /// <summary>
        /// The attribute marks this static method as a target of reverse P/Invoke, which AOT
        /// runtimes need before they can take its address for native code.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnPopupNative))]
        internal static void OnPopupNativeImpl(IntPtr callbackResultNativePtr)
        {
            // A null result pointer returns before any lookup, so the wrapper is neither invoked
            // nor disposed by this call.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            // Copies the native result into a managed struct; the pointer is not used again after
            // this line.
            var nativeValue = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            // The native userData is the id the wrapper was stored under. A miss, for an unknown
            // id or a wrapper already released, makes the whole callback a no-op.
            var callbackWrapper = ICallbackObject.callbackContainer.Find<OnPopupFinished>((CallbackId)nativeValue.userData);
            if (callbackWrapper != null)
            {
                // During discarding the wrapper is still disposed, so handlers that are skipped do
                // not linger in the container.
                if (ICallbackObject.discardingCallbacks)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                // The result starts as default so that the handler is still passed a defined
                // value, whatever TryCatchExecute does when ToExtern throws.
                CallbackResult callbackExternValue = default(CallbackResult);
                TryCatchExecute(() => { callbackExternValue = nativeValue.ToExtern(); }, ref callbackExternValue);
                // The handler runs before Dispose, so it executes while its wrapper is still
                // registered.
                callbackWrapper.ManagedCallback?.Invoke(callbackExternValue);
                callbackWrapper.Dispose();
            }
        }
        /// <summary>
        /// Two four-byte unsigned fields, laid out in sequence with four-byte packing, give an
        /// eight-byte struct that must match the native layout field for field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        public struct CaldafenPopupDisallowedNative : IToCpp<CaldafenPopupDisallowedNative, CaldafenPCPopupDisallowed>
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint popupId;
            [MarshalAs(UnmanagedType.U4)]
            public uint days;

            /// <summary>
            /// Overwrites this instance's fields from the extern struct and returns a copy. Calling
            /// it on a local therefore updates that local as well as producing the return value.
            /// </summary>
            public CaldafenPopupDisallowedNative ToNative(CaldafenPCPopupDisallowed externStruct)
            {
                popupId = externStruct.popupId;
                days = externStruct.days;
                return this;
            }
        }

        /// <summary>
        /// Typed to OnSetPopupDisallowedFinished so that OnSetPopupDisallowedNativeImpl's Find
        /// resolves it.
        /// </summary>
        internal class OnSetPopupDisallowedFinishedWrapper : ICallbackWrapper<OnSetPopupDisallowedFinished>
        {
            public OnSetPopupDisallowedFinishedWrapper(OnSetPopupDisallowedFinished cb) : base(cb)
            {
            }
        }
        /// <summary>
        /// Its handler takes the converted result plus the key string, matching the two-argument
        /// Invoke in OnFetchWebOpenKeyNativeImpl.
        /// </summary>
        internal class OnFetchWebOpenKeyFinishedWrapper : ICallbackWrapper<OnFetchWebOpenKeyFinished>
        {
            public OnFetchWebOpenKeyFinishedWrapper(OnFetchWebOpenKeyFinished cb) : base(cb)
            {
            }
        }
        /// <summary>
        /// Resolved only by OnViewPopupDestroyNativeImpl, which can release it without calling the
        /// handler.
        /// </summary>
        internal class OnViewPopupDestroyFinishedWrapper : ICallbackWrapper<OnViewPopupDestroyFinished>
        {
            public OnViewPopupDestroyFinishedWrapper(OnViewPopupDestroyFinished cb) : base(cb)
            {
            }
        }
        /// <summary>
        /// Its handler receives the result and a managed string converted from the native simKey
        /// pointer.
        /// </summary>
        internal class OnVerifyIdentificationPopupDestroyFinishedWrapper : ICallbackWrapper<OnVerifyIdentificationPopupDestroyFinished>
        {
            public OnVerifyIdentificationPopupDestroyFinishedWrapper(OnVerifyIdentificationPopupDestroyFinished cb) : base(cb)
            {
            }
        }
        /// <summary>
        /// Follows the same sequence as OnPopupNativeImpl: null check, lookup by userData, a
        /// discard check, conversion, invocation and disposal.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnSetPopupDisallowedNative))]
        internal static void OnSetPopupDisallowedNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var nativeValue = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var callbackWrapper = ICallbackObject.callbackContainer.Find<OnSetPopupDisallowedFinished>((CallbackId)nativeValue.userData);
            if (callbackWrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackExternValue = default(CallbackResult);
                TryCatchExecute(() => { callbackExternValue = nativeValue.ToExtern(); }, ref callbackExternValue);
                callbackWrapper.ManagedCallback?.Invoke(callbackExternValue);
                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// The key is already a managed copy made by the marshaler from a UTF-16 pointer before
        /// this body runs, so it stays usable after native code frees its buffer.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnFetchWebOpenKeyNative))]
        internal static void OnFetchWebOpenKeyNativeImpl(IntPtr callbackResultNativePtr,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string key)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var nativeValue = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr, typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var callbackWrapper = ICallbackObject.callbackContainer.Find<OnFetchWebOpenKeyFinished>((CallbackId)nativeValue.userData);
            if (callbackWrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackExternValue = default(CallbackResult);
                TryCatchExecute(() => { callbackExternValue = nativeValue.ToExtern(); }, ref callbackExternValue);
                // The key is forwarded as received, including null if native code passed a null
                // pointer.
                callbackWrapper.ManagedCallback?.Invoke(callbackExternValue, key);
                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// Unlike the finish callbacks, this one inspects the result code before it notifies
        /// anyone.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnViewPopupDestroyNative))]
        internal static void OnViewPopupDestroyNativeImpl(IntPtr callbackResultNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var nativeValue = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var callbackWrapper = ICallbackObject.callbackContainer.Find<OnViewPopupDestroyFinished>((CallbackId)nativeValue.userData);
            if (callbackWrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                // A destroy result of POPUP_NOT_CREATED only releases the wrapper and never reaches
                // the handler; the verify-identification destroy path applies the same rule, so
                // change both together.
                if(nativeValue.result.resultCode == (uint)BaseSDKResultCode.POPUP_NOT_CREATED)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackExternValue = default(CallbackResult);
                TryCatchExecute(() => { callbackExternValue = nativeValue.ToExtern(); }, ref callbackExternValue);
                callbackWrapper.ManagedCallback?.Invoke(callbackExternValue);
                callbackWrapper.Dispose();
            }
        }

        /// <summary>
        /// simKey is received as a raw IntPtr rather than a marshaled string, and is converted only
        /// on the path that reaches the handler.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnVerifyIdentificationPopupDestroyNative))]
        internal static void OnVerifyIdentificationPopupDestroyNativeImpl(IntPtr callbackResultNativePtr, IntPtr simKey)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var nativeValue = (BaseInteropV1.CaldafenAPICallbackResultNative)Marshal.PtrToStructure(callbackResultNativePtr,
                typeof(BaseInteropV1.CaldafenAPICallbackResultNative));
            var callbackWrapper = ICallbackObject.callbackContainer.Find<OnVerifyIdentificationPopupDestroyFinished>((CallbackId)nativeValue.userData);
            if (callbackWrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                // Same early exit as the view destroy callback: POPUP_NOT_CREATED releases the
                // wrapper without notifying the caller.
                if(nativeValue.result.resultCode == (uint)BaseSDKResultCode.POPUP_NOT_CREATED)
                {
                    callbackWrapper.Dispose();
                    return;
                }

                CallbackResult callbackExternValue = default(CallbackResult);
                TryCatchExecute(() => { callbackExternValue = nativeValue.ToExtern(); }, ref callbackExternValue);
                // The conversion runs only after the discard and POPUP_NOT_CREATED checks, so
                // simKey is never read when the handler is skipped.
                callbackWrapper.ManagedCallback?.Invoke(callbackExternValue, BaseUtil.NativePtrToManagedStr(simKey, true, 0u));
                callbackWrapper.Dispose();
            }
        }
        #endregion

        #region delegate
        /// <summary>
        /// Cdecl must match the calling convention of the DllImport declarations; native code calls
        /// these with the caller cleaning the stack.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnPopupNative(IntPtr callbackResultNativePtr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnSetPopupDisallowedNative(IntPtr callbackResultNativePtr);
        /// <summary>
        /// The second parameter is marshaled from a null-terminated UTF-16 pointer into a managed
        /// string for the delegate.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnFetchWebOpenKeyNative(IntPtr callbackResultNativePtr, [MarshalAs(UnmanagedType.LPWStr)]string key);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnViewPopupDestroyNative(IntPtr callbackResultNativePtr);
        /// <summary>
        /// The second pointer is left unmarshaled so the Impl method decides when and how to
        /// convert it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnVerifyIdentificationPopupDestroyNative(IntPtr callbackResultNativePtr, IntPtr simKey);
        #endregion
    }
}

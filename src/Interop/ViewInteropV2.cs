/*
 * Declares the native bindings and callback bridges for popup views: showing auto, manual, news,
 * coupon and identity-verification popups, marking a popup disallowed, and reading or writing the
 * parameter objects those calls take. Parameter objects are native handles created by
 * CreateParamAs and edited through field-less accessor structs that convert raw int, byte-bool and
 * string-pointer values to managed types. Each popup call passes the static raw delegates as
 * function pointers. When native code calls back, the handler reads the user data from the
 * callback result and uses it as a CallbackId to find the managed wrapper. It then marshals the
 * result inside TryCatchExecute, invokes the user callback and disposes the wrapper. While
 * ICallbackObject.discardingCallbacks is set, a found wrapper is disposed without the user
 * callback being invoked.
 */
namespace Caldafen.PCSDK.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using static BaseCommon;

    internal static class ViewInteropV2
    {
        /// <summary>
        /// The calling convention is written literally here rather than taken from
        /// BaseConstant.NativeCallbackCallingConvention, so the two must be kept equal by hand; a
        /// mismatch corrupts the stack when native code calls back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnViewPopupCallbackRaw(IntPtr callbackResult, IntPtr popupInfo);

        /// <summary>
        /// Holding the delegate in a static readonly field keeps it reachable for the life of the
        /// process, so the function pointer given to native code never refers to a collected
        /// delegate.
        /// </summary>
        internal static readonly OnViewPopupCallbackRaw s_onViewPopupRaw = OnViewPopupNativeImpl;

        /// <summary>
        /// Types the base wrapper with V3.View.OnViewPopupCallback so OnViewPopupNativeImpl can
        /// find it by that type and id; it adds nothing beyond the base constructor.
        /// </summary>
        internal class OnViewPopupCallbackWrapper : ICallbackWrapper<V3.View.OnViewPopupCallback>
        {
            public OnViewPopupCallbackWrapper(V3.View.OnViewPopupCallback cb) : base(cb)
            {
            }
        }

        /// <summary>
        /// The auto, manual, news and coupon entry points share one shape: a native param pointer,
        /// a finished callback, a destroy callback and two user data pointers.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_AutoPopup(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupCallbackRaw onFinished,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupDestroyCallbackRaw onDestroy,
            IntPtr userData1,
            IntPtr userData2
        );

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ManualPopup(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupCallbackRaw onFinished,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupDestroyCallbackRaw onDestroy,
            IntPtr userData1,
            IntPtr userData2
        );

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_NewsPopup(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupCallbackRaw onFinished,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupDestroyCallbackRaw onDestroy,
            IntPtr userData1,
            IntPtr userData2
        );

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_CouponPopup(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupCallbackRaw onFinished,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupDestroyCallbackRaw onDestroy,
            IntPtr userData1,
            IntPtr userData2
        );

        /// <summary>
        /// Differs from the other popup calls only in its destroy callback, which also receives a
        /// pointer to an info object carrying the SimKey.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_VerifyIdentificationPopup(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnViewPopupCallbackRaw onFinished,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnVerifyIdentificationPopupDestroyCallbackRaw onDestroy,
            IntPtr userData1,
            IntPtr userData2
        );

        /// <summary>
        /// The accessor exports take the native param object as self; the unsigned values pass
        /// through unchanged.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern uint Caldafen_ICaldafenSetPopupDisallowedParam_GetPopupId(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenSetPopupDisallowedParam_SetPopupId(IntPtr self, uint val);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern uint Caldafen_ICaldafenSetPopupDisallowedParam_GetDays(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenSetPopupDisallowedParam_SetDays(IntPtr self, uint val);

        /// <summary>
        /// Has no fields and is never instantiated; it serves as the type argument of NativeHandle,
        /// so a handle for one param kind cannot be passed to another kind's accessors without a
        /// compile error. Each method unwraps the handle with an (IntPtr) cast.
        /// </summary>
        public struct ICaldafenSetPopupDisallowedParamRaw
        {
            public static uint GetPopupId(BaseInteropV2.NativeHandle<ICaldafenSetPopupDisallowedParamRaw> self) => Caldafen_ICaldafenSetPopupDisallowedParam_GetPopupId((IntPtr)self);

            public static void SetPopupId(BaseInteropV2.NativeHandle<ICaldafenSetPopupDisallowedParamRaw> self, uint val) => Caldafen_ICaldafenSetPopupDisallowedParam_SetPopupId((IntPtr)self, val);

            public static uint GetDays(BaseInteropV2.NativeHandle<ICaldafenSetPopupDisallowedParamRaw> self) => Caldafen_ICaldafenSetPopupDisallowedParam_GetDays((IntPtr)self);

            public static void SetDays(BaseInteropV2.NativeHandle<ICaldafenSetPopupDisallowedParamRaw> self, uint val) => Caldafen_ICaldafenSetPopupDisallowedParam_SetDays((IntPtr)self, val);
        }

        /// <summary>
        /// The second pointer is named reserved and OnSetPopupDisallowedNativeImpl never reads it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnSetPopupDisallowedCallbackRaw(IntPtr callbackResult, IntPtr reserved);

        internal static readonly OnSetPopupDisallowedCallbackRaw s_onSetPopupDisallowedRaw = OnSetPopupDisallowedNativeImpl;

        internal class OnSetPopupDisallowedCallbackWrapper : ICallbackWrapper<V3.View.OnSetPopupDisallowedCallback>
        {
            public OnSetPopupDisallowedCallbackWrapper(V3.View.OnSetPopupDisallowedCallback cb) : base(cb)
            {
            }
        }

        /// <summary>
        /// Unlike the popup calls, this takes a single user data pointer and no destroy callback,
        /// so its wrapper is disposed after the one finished callback.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_SetPopupDisallowed(
            IntPtr pParam,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnSetPopupDisallowedCallbackRaw onFinished,
            IntPtr userData
        );

        /// <summary>
        /// Web view mode crosses the boundary as an int and is cast to ECaldafenWebViewMode by the
        /// accessor structs below.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern int Caldafen_ICaldafenPopupParam_GetWebViewMode(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenPopupParam_SetWebViewMode(IntPtr self, int val);

        public struct ICaldafenPopupParamRaw
        {
            /// <summary>
            /// The cast does no range check: an int the enum does not name is returned as that
            /// numeric enum value.
            /// </summary>
            public static V3.Base.ECaldafenWebViewMode GetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenPopupParamRaw> self) => (V3.Base.ECaldafenWebViewMode)Caldafen_ICaldafenPopupParam_GetWebViewMode((IntPtr)self);

            public static void SetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenPopupParamRaw> self, V3.Base.ECaldafenWebViewMode val) => Caldafen_ICaldafenPopupParam_SetWebViewMode((IntPtr)self, (int)val);
        }

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern int Caldafen_ICaldafenManualPopupParam_GetWebViewMode(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenManualPopupParam_SetWebViewMode(IntPtr self, int val);

        /// <summary>
        /// Returns a pointer to a null-terminated UTF-16 string, which GetResourceKey reads through
        /// Str.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern IntPtr Caldafen_ICaldafenManualPopupParam_GetResourceKey(IntPtr self);

        /// <summary>
        /// CharSet.Unicode with LPWStr passes the string as null-terminated UTF-16; the buffer
        /// marshaled for the call is valid only during the call.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CharSet = CharSet.Unicode, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenManualPopupParam_SetResourceKey(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string val);

        public struct ICaldafenManualPopupParamRaw
        {
            public static V3.Base.ECaldafenWebViewMode GetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenManualPopupParamRaw> self) => (V3.Base.ECaldafenWebViewMode)Caldafen_ICaldafenManualPopupParam_GetWebViewMode((IntPtr)self);

            public static void SetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenManualPopupParamRaw> self, V3.Base.ECaldafenWebViewMode val) => Caldafen_ICaldafenManualPopupParam_SetWebViewMode((IntPtr)self, (int)val);

            /// <summary>
            /// A null native pointer gives null here, whereas GetSimKey below turns null into an
            /// empty string.
            /// </summary>
            public static string GetResourceKey(BaseInteropV2.NativeHandle<ICaldafenManualPopupParamRaw> self) => Str(Caldafen_ICaldafenManualPopupParam_GetResourceKey((IntPtr)self));

            public static void SetResourceKey(BaseInteropV2.NativeHandle<ICaldafenManualPopupParamRaw> self, string val) => Caldafen_ICaldafenManualPopupParam_SetResourceKey((IntPtr)self, val);
        }

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern int Caldafen_ICaldafenVerifyIdentificationPopupParam_GetWebViewMode(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenVerifyIdentificationPopupParam_SetWebViewMode(IntPtr self, int val);

        /// <summary>
        /// U1 marshals the bool as a single byte; without it the marshaler would use a four-byte
        /// Win32 BOOL, and the sizes would not match.
        /// </summary>
        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool Caldafen_ICaldafenVerifyIdentificationPopupParam_GetCompareIdentifier(IntPtr self);

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern void Caldafen_ICaldafenVerifyIdentificationPopupParam_SetCompareIdentifier(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool val);

        public struct ICaldafenVerifyIdentificationPopupParamRaw
        {
            public static V3.Base.ECaldafenWebViewMode GetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupParamRaw> self) => (V3.Base.ECaldafenWebViewMode)Caldafen_ICaldafenVerifyIdentificationPopupParam_GetWebViewMode((IntPtr)self);

            public static void SetWebViewMode(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupParamRaw> self, V3.Base.ECaldafenWebViewMode val) => Caldafen_ICaldafenVerifyIdentificationPopupParam_SetWebViewMode((IntPtr)self, (int)val);

            public static bool GetCompareIdentifier(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupParamRaw> self) => Caldafen_ICaldafenVerifyIdentificationPopupParam_GetCompareIdentifier((IntPtr)self);

            public static void SetCompareIdentifier(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupParamRaw> self, bool val) => Caldafen_ICaldafenVerifyIdentificationPopupParam_SetCompareIdentifier((IntPtr)self, val);
        }

        /// <summary>
        /// The info pointer is wrapped as a NativeHandle of
        /// ICaldafenVerifyIdentificationPopupDestroyInfoRaw and read through
        /// MarshalVerifyIdentificationPopupDestroyInfo.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnVerifyIdentificationPopupDestroyCallbackRaw(IntPtr callbackResult, IntPtr info);

        internal static readonly OnVerifyIdentificationPopupDestroyCallbackRaw s_onVerifyIdentificationPopupDestroyRaw = OnVerifyIdentificationPopupDestroyNativeImpl;

        internal class OnVerifyIdentificationPopupDestroyCallbackWrapper : ICallbackWrapper<V3.View.OnVerifyIdentificationPopupDestroyCallback>
        {
            public OnVerifyIdentificationPopupDestroyCallbackWrapper(V3.View.OnVerifyIdentificationPopupDestroyCallback cb) : base(cb)
            {
            }
        }

        /// <summary>
        /// Used as the destroy callback for the auto, manual, news and coupon popups; the reserved
        /// pointer is ignored by its handler.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnViewPopupDestroyCallbackRaw(IntPtr callbackResult, IntPtr reserved);

        internal static readonly OnViewPopupDestroyCallbackRaw s_onViewPopupDestroyRaw = OnViewPopupDestroyNativeImpl;

        internal class OnViewPopupDestroyCallbackWrapper : ICallbackWrapper<V3.View.OnViewPopupDestroyCallback>
        {
            public OnViewPopupDestroyCallbackWrapper(V3.View.OnViewPopupDestroyCallback cb) : base(cb)
            {
            }
        }

        [DllImport(BaseConstant.NativeDllName, CallingConvention = BaseConstant.NativeAPICallingConvention)]
        public static extern IntPtr Caldafen_ICaldafenVerifyIdentificationPopupDestroyInfo_GetSimKey(IntPtr self);

        public struct ICaldafenVerifyIdentificationPopupDestroyInfoRaw
        {
            /// <summary>
            /// Coalesces a null native pointer to string.Empty, so callers never see a null SimKey
            /// from this accessor.
            /// </summary>
            public static string GetSimKey(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupDestroyInfoRaw> self) =>
                Str(Caldafen_ICaldafenVerifyIdentificationPopupDestroyInfo_GetSimKey((IntPtr)self)) ?? string.Empty;
        }

        /// <summary>
        /// Handles the finished callback for all five popup calls. The creation flag it computes is
        /// passed both to the user callback and to DisposeAsPopupFinished.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnViewPopupCallbackRaw))]
        internal static void OnViewPopupNativeImpl(IntPtr callbackResultNativePtr, IntPtr popupInfoNativePtr)
        {
            // Without a callback result the user data id cannot be read, so no wrapper can be
            // found and the call is dropped.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var cbId = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            // The user data read from the result is the registered CallbackId; a wrapper
            // registered under a different callback type is not matched by this lookup.
            var wrapper = ICallbackObject.callbackContainer.Find<V3.View.OnViewPopupCallback>((CallbackId)cbId);
            if (wrapper == null)
            {
                return;
            }

            // While callbacks are being discarded, the wrapper is released but user code is never
            // run.
            if (ICallbackObject.discardingCallbacks)
            {
                wrapper.Dispose();
                return;
            }

            var callbackResult = default(V3.Base.ICaldafenCallbackResult);
            // Defaults to true, so a null info pointer, or an exception thrown before
            // IsPopupCreated returns, reports the popup as created.
            var popupCreated = true;
            // Marshaling runs inside TryCatchExecute, which also receives callbackResult by ref;
            // the user callback below is invoked after it returns either way.
            BaseCommon.TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
                if (popupInfoNativePtr != IntPtr.Zero)
                {
                    // This accessor takes the raw pointer directly instead of a typed
                    // NativeHandle.
                    popupCreated = BaseInteropV2.ICaldafenPopupCreationInfoRaw.IsPopupCreated(popupInfoNativePtr);
                }
            }, ref callbackResult);
            // If ManagedCallback is null the invocation is skipped, but the wrapper is still
            // disposed on the next line.
            wrapper.ManagedCallback?.Invoke(callbackResult, new V3.View.ICaldafenPopupCreationInfo(popupCreated));

            // Unlike the other handlers, which call plain Dispose, this passes popupCreated to the
            // wrapper's disposal.
            wrapper.DisposeAsPopupFinished(popupCreated);
        }

        /// <summary>
        /// Follows the same lookup, discard, marshal, invoke and dispose sequence as
        /// OnViewPopupNativeImpl, with no extra data for the user callback.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnViewPopupDestroyCallbackRaw))]
        internal static void OnViewPopupDestroyNativeImpl(IntPtr callbackResultNativePtr, IntPtr reservedNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var cbId = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            var wrapper = ICallbackObject.callbackContainer.Find<V3.View.OnViewPopupDestroyCallback>((CallbackId)cbId);
            if (wrapper == null)
            {
                return;
            }

            if (ICallbackObject.discardingCallbacks)
            {
                wrapper.Dispose();
                return;
            }

            var callbackResult = default(V3.Base.ICaldafenCallbackResult);
            BaseCommon.TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
            }, ref callbackResult);
            // The user callback gets only the marshaled result; callbackResult stays default if
            // marshaling throws before assignment.
            wrapper.ManagedCallback?.Invoke(callbackResult);

            wrapper.Dispose();
        }

        /// <summary>
        /// Bridges the single completion of SetPopupDisallowed; its reserved pointer is not read.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnSetPopupDisallowedCallbackRaw))]
        internal static void OnSetPopupDisallowedNativeImpl(IntPtr callbackResultNativePtr, IntPtr reservedNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var cbId = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            var wrapper = ICallbackObject.callbackContainer.Find<V3.View.OnSetPopupDisallowedCallback>((CallbackId)cbId);
            if (wrapper == null)
            {
                return;
            }

            if (ICallbackObject.discardingCallbacks)
            {
                wrapper.Dispose();
                return;
            }

            var callbackResult = default(V3.Base.ICaldafenCallbackResult);
            BaseCommon.TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
            }, ref callbackResult);
            wrapper.ManagedCallback?.Invoke(callbackResult);

            wrapper.Dispose();
        }

        /// <summary>
        /// Bridges the identity-verification destroy callback, which also forwards the SimKey read
        /// from the info object.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnVerifyIdentificationPopupDestroyCallbackRaw))]
        internal static void OnVerifyIdentificationPopupDestroyNativeImpl(IntPtr callbackResultNativePtr, IntPtr infoNativePtr)
        {
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            // The info handle is built before any checks and may wrap a null pointer;
            // MarshalVerifyIdentificationPopupDestroyInfo tests IsValid before reading through it.
            var infoHandle = new BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupDestroyInfoRaw>(infoNativePtr);
            var cbId = BaseInteropV2.ICaldafenCallbackResultRaw.GetUserData(cbHandle);
            var wrapper = ICallbackObject.callbackContainer.Find<V3.View.OnVerifyIdentificationPopupDestroyCallback>((CallbackId)cbId);
            if (wrapper == null)
            {
                return;
            }

            if (ICallbackObject.discardingCallbacks)
            {
                wrapper.Dispose();
                return;
            }

            var callbackResult = default(V3.Base.ICaldafenCallbackResult);
            // Pre-set to an empty SimKey, so the user callback still gets a non-null info object
            // if marshaling throws before this is reassigned.
            var info = new V3.View.ICaldafenVerifyIdentificationPopupDestroyInfo(string.Empty);
            BaseCommon.TryCatchExecute(() =>
            {
                callbackResult = BaseInteropV2.MarshalCallbackResult(cbHandle);
                info = MarshalVerifyIdentificationPopupDestroyInfo(infoHandle);
            }, ref callbackResult);
            wrapper.ManagedCallback?.Invoke(callbackResult, info);

            wrapper.Dispose();
        }

        /// <summary>
        /// An invalid handle yields an empty SimKey without calling native code. Otherwise
        /// GetSimKey, which itself maps null to empty, supplies the value, so this method never
        /// returns a null SimKey.
        /// </summary>
        internal static V3.View.ICaldafenVerifyIdentificationPopupDestroyInfo MarshalVerifyIdentificationPopupDestroyInfo(BaseInteropV2.NativeHandle<ICaldafenVerifyIdentificationPopupDestroyInfoRaw> h)
        {
            if (!h.IsValid)
            {
                return new V3.View.ICaldafenVerifyIdentificationPopupDestroyInfo(string.Empty);
            }

            return new V3.View.ICaldafenVerifyIdentificationPopupDestroyInfo(ICaldafenVerifyIdentificationPopupDestroyInfoRaw.GetSimKey(h));
        }

        /// <summary>
        /// Copies the UTF-16 text up to the first null into a managed string and does not free the
        /// native memory; IntPtr.Zero maps to null rather than an empty string.
        /// </summary>
        private static string Str(IntPtr p) => p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);

        /// <summary>
        /// T is not checked against kind. Pairing, for example, ICaldafenManualPopupParamRaw with a
        /// different kind sends a mismatched object to the typed accessors.
        /// </summary>
        public static BaseInteropV2.NativeHandle<T> CreateParamAs<T>(V3.View.ECaldafenViewTypeKind kind) where T : struct
        {
            // The kind is sent as its int value, and the returned pointer is wrapped as is, with
            // no null check here.
            return new BaseInteropV2.NativeHandle<T>(BaseInteropV2.Caldafen_CreateParam((int)kind));
        }
    }
}

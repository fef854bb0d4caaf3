/*
 * Binds the PC bang login, logout and status calls of the native BaseSDK library and turns their
 * native callbacks into managed ones. Each static raw delegate matches a callback parameter of the
 * imports. When native code calls back, the handler reads the user-data value from the callback
 * result and casts it to a CallbackId. It uses that id to find the registered wrapper in the
 * shared callback container. It then builds managed values from the native objects through the
 * getter imports and invokes the wrapped managed callback. The shared discardingCallbacks flag
 * makes a handler dispose a found wrapper without invoking it.
 */
namespace Caldafen.PCSDK.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using static BaseCommon;
    using static BaseInteropV2;
    using static Caldafen.PCSDK.V3.Base;
    using static Caldafen.PCSDK.V3.PCBang;

    internal static class PCBangInteropV2
    {
        /// <summary>
        /// Login takes two callbacks, one for the login result and one for benefit refreshes, each
        /// with its own user-data value; the handlers below read the user data back from the
        /// callback result, not from these arguments.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_PCBangLogin(
            IntPtr param,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnPCBangLoginCallbackRaw onUserLogin,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnRefreshPCBangBenefitCallbackRaw onRefreshBenefit,
            IntPtr userData1,
            IntPtr userData2);

        /// <summary>
        /// Logout and status checks each take one callback and one user-data value.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_PCBangLogout(
            IntPtr param,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnPCBangLogoutCallbackRaw callback,
            IntPtr userData);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Caldafen_PCBangCheckStatus(
            IntPtr param,
            [MarshalAs(UnmanagedType.FunctionPtr)] OnPCBangCheckStatusCallbackRaw callback,
            IntPtr userData);

        /// <summary>
        /// Each getter reads one integer from a native object pointer; the Raw structs at the end
        /// wrap these so they take typed handles instead of bare pointers.
        /// </summary>
        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangLoginOutcome_GetPremiumCheck(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangLoginOutcome_GetPsn(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangLoginOutcome_GetRemainTime(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangBenefitInfo_GetPremiumCheck(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangBenefitInfo_GetRemainTime(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangStatus_GetPremiumCheck(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangStatus_GetPsn(IntPtr self);

        [DllImport("BaseSDK", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Caldafen_ICaldafenPCBangStatus_GetProductCode(IntPtr self);

        // ------------------------------------------------------------------
        // Native callbacks
        // ------------------------------------------------------------------

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnPCBangLoginCallbackRaw(IntPtr callbackResult, IntPtr loginOutcome);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnRefreshPCBangBenefitCallbackRaw(IntPtr callbackResult, IntPtr benefitInfo);

        /// <summary>
        /// The logout handler never reads the second pointer; only the callback result pointer is
        /// checked for zero.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnPCBangLogoutCallbackRaw(IntPtr callbackResult, IntPtr reserved);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void OnPCBangCheckStatusCallbackRaw(IntPtr callbackResult, IntPtr status);

        /// <summary>
        /// Each field holds one delegate instance for as long as the type is loaded. A delegate
        /// marshalled to a function pointer must stay reachable while native code can still call
        /// it, and a static field keeps it reachable.
        /// </summary>
        internal static readonly OnPCBangLoginCallbackRaw s_onPCBangLoginRaw = OnPCBangLoginNativeImpl;
        internal static readonly OnRefreshPCBangBenefitCallbackRaw s_onRefreshPCBangBenefitRaw = OnRefreshPCBangBenefitNativeImpl;
        internal static readonly OnPCBangLogoutCallbackRaw s_onPCBangLogoutRaw = OnPCBangLogoutNativeImpl;
        internal static readonly OnPCBangCheckStatusCallbackRaw s_onPCBangCheckStatusRaw = OnPCBangCheckStatusNativeImpl;

        /// <summary>
        /// Each wrapper only hands its managed callback to the base class; the handlers find
        /// wrappers by CallbackId and call their ManagedCallback.
        /// </summary>
        internal class OnPCBangLoginCallbackWrapper : ICallbackWrapper<OnPCBangLoginCallback>
        {
            public OnPCBangLoginCallbackWrapper(OnPCBangLoginCallback cb) : base(cb) { }
        }

        internal class OnRefreshPCBangBenefitCallbackWrapper : ICallbackWrapper<OnRefreshPCBangBenefitCallback>
        {
            public OnRefreshPCBangBenefitCallbackWrapper(OnRefreshPCBangBenefitCallback cb) : base(cb) { }
        }

        internal class OnPCBangLogoutCallbackWrapper : ICallbackWrapper<OnPCBangLogoutCallback>
        {
            public OnPCBangLogoutCallbackWrapper(OnPCBangLogoutCallback cb) : base(cb) { }
        }

        internal class OnPCBangCheckStatusCallbackWrapper : ICallbackWrapper<OnPCBangCheckStatusCallback>
        {
            public OnPCBangCheckStatusCallbackWrapper(OnPCBangCheckStatusCallback cb) : base(cb) { }
        }

        [MonoPInvokeCallback(typeof(OnPCBangLoginCallbackRaw))]
        internal static void OnPCBangLoginNativeImpl(IntPtr callbackResultNativePtr, IntPtr loginOutcomeNativePtr)
        {
            // A zero pointer returns before any lookup, so no managed callback runs and no wrapper
            // is disposed.
            if (callbackResultNativePtr == IntPtr.Zero || loginOutcomeNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var loginOutcomeHandle = new NativeHandle<ICaldafenPCBangLoginOutcomeRaw>(loginOutcomeNativePtr);
            // The user-data value stored in the callback result is the key into the callback
            // container.
            IntPtr userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);

            // A null result from Find ends the handler with nothing invoked or disposed.
            ICallbackWrapper<OnPCBangLoginCallback> wrapper = ICallbackObject.callbackContainer.Find<OnPCBangLoginCallback>((CallbackId)userData);
            if (wrapper != null)
            {
                // While the shared discardingCallbacks flag is set, the wrapper is disposed
                // without marshalling or invoking anything.
                if (ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                ICaldafenCallbackResult callbackResult = default;
                ICaldafenPCBangLoginOutcome loginOutcome = default;
                // Marshalling runs inside TryCatchExecute, which gets callbackResult by reference
                // and so can change it. If this call returns after a failure inside the lambda,
                // any value the lambda had not yet assigned stays at its default when the callback
                // runs.
                TryCatchExecute(
                    () =>
                    {
                        callbackResult = MarshalCallbackResult(cbHandle);
                        loginOutcome = MarshalPCBangLoginOutcome(loginOutcomeHandle);
                    },
                    ref callbackResult);

                // Both managed values are fully built before the user callback runs.
                if (wrapper.ManagedCallback != null)
                {
                    wrapper.ManagedCallback(callbackResult, loginOutcome);
                }

                // The wrapper is disposed after the result has been delivered, and also when
                // ManagedCallback is null.
                wrapper.Dispose();
            }
        }

        [MonoPInvokeCallback(typeof(OnRefreshPCBangBenefitCallbackRaw))]
        internal static void OnRefreshPCBangBenefitNativeImpl(IntPtr callbackResultNativePtr, IntPtr benefitInfoNativePtr)
        {
            // Both pointers are required here as well; a zero benefit-info pointer skips the
            // callback entirely.
            if (callbackResultNativePtr == IntPtr.Zero || benefitInfoNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var benefitInfoHandle = new NativeHandle<ICaldafenPCBangBenefitInfoRaw>(benefitInfoNativePtr);
            IntPtr userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);

            ICallbackWrapper<OnRefreshPCBangBenefitCallback> wrapper = ICallbackObject.callbackContainer.Find<OnRefreshPCBangBenefitCallback>((CallbackId)userData);
            if (wrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                ICaldafenCallbackResult callbackResult = default;
                ICaldafenPCBangBenefitInfo benefitInfo = default;
                TryCatchExecute(
                    () =>
                    {
                        callbackResult = MarshalCallbackResult(cbHandle);
                        benefitInfo = MarshalPCBangBenefitInfo(benefitInfoHandle);
                    },
                    ref callbackResult);

                // After the managed callback runs, this handler does not dispose the wrapper,
                // unlike the login, logout and status handlers.
                if (wrapper.ManagedCallback != null)
                {
                    wrapper.ManagedCallback(callbackResult, benefitInfo);
                }
            }
        }
        
        [MonoPInvokeCallback(typeof(OnPCBangLogoutCallbackRaw))]
        internal static void OnPCBangLogoutNativeImpl(IntPtr callbackResultNativePtr, IntPtr reservedNativePtr)
        {
            // Only the callback result pointer is required, because the reserved pointer is never
            // read.
            if (callbackResultNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            IntPtr userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);

            ICallbackWrapper<OnPCBangLogoutCallback> wrapper = ICallbackObject.callbackContainer.Find<OnPCBangLogoutCallback>((CallbackId)userData);
            if (wrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                ICaldafenCallbackResult callbackResult = default;
                // Logout delivers only the callback result, so the lambda marshals nothing else.
                TryCatchExecute(() => {
                        callbackResult = MarshalCallbackResult(cbHandle);
                    }, 
                    ref callbackResult);

                if (wrapper.ManagedCallback != null)
                {
                    wrapper.ManagedCallback(callbackResult);
                }

                wrapper.Dispose();
            }
        }

        [MonoPInvokeCallback(typeof(OnPCBangCheckStatusCallbackRaw))]
        internal static void OnPCBangCheckStatusNativeImpl(IntPtr callbackResultNativePtr, IntPtr statusNativePtr)
        {
            // A zero status pointer returns before lookup, just as a zero callback result pointer
            // does.
            if (callbackResultNativePtr == IntPtr.Zero || statusNativePtr == IntPtr.Zero)
            {
                return;
            }

            var cbHandle = new NativeHandle<ICaldafenCallbackResultRaw>(callbackResultNativePtr);
            var statusHandle = new NativeHandle<ICaldafenPCBangStatusRaw>(statusNativePtr);
            IntPtr userData = ICaldafenCallbackResultRaw.GetUserData(cbHandle);

            ICallbackWrapper<OnPCBangCheckStatusCallback> wrapper = ICallbackObject.callbackContainer.Find<OnPCBangCheckStatusCallback>((CallbackId)userData);
            if (wrapper != null)
            {
                if (ICallbackObject.discardingCallbacks)
                {
                    wrapper.Dispose();
                    return;
                }

                ICaldafenCallbackResult callbackResult = default;
                ICaldafenPCBangStatus status = default;
                TryCatchExecute(
                    () =>
                    {
                        callbackResult = MarshalCallbackResult(cbHandle);
                        // If building callbackResult throws, this line is never reached and status
                        // stays default.
                        status = MarshalPCBangStatus(statusHandle);
                    },
                    ref callbackResult);

                if (wrapper.ManagedCallback != null)
                {
                    wrapper.ManagedCallback(callbackResult, status);
                }

                wrapper.Dispose();
            }
        }

        // ------------------------------------------------------------------
        // Marshal functions
        // ------------------------------------------------------------------

        internal static ICaldafenPCBangLoginOutcome MarshalPCBangLoginOutcome(NativeHandle<ICaldafenPCBangLoginOutcomeRaw> h)
        {
            // An invalid handle yields the type's default value without calling any native getter.
            if (!h.IsValid)
            {
                return default;
            }

            // The arguments go in this order: premium check, psn, remaining time, each read by its
            // own native call.
            return new ICaldafenPCBangLoginOutcome(
                ICaldafenPCBangLoginOutcomeRaw.GetPremiumCheck(h),
                ICaldafenPCBangLoginOutcomeRaw.GetPsn(h),
                ICaldafenPCBangLoginOutcomeRaw.GetRemainTime(h));
        }

        internal static ICaldafenPCBangBenefitInfo MarshalPCBangBenefitInfo(NativeHandle<ICaldafenPCBangBenefitInfoRaw> h)
        {
            if (!h.IsValid)
            {
                return default;
            }

            // The benefit info carries only the premium check and the remaining time.
            return new ICaldafenPCBangBenefitInfo(
                ICaldafenPCBangBenefitInfoRaw.GetPremiumCheck(h),
                ICaldafenPCBangBenefitInfoRaw.GetRemainTime(h));
        }

        internal static ICaldafenPCBangStatus MarshalPCBangStatus(NativeHandle<ICaldafenPCBangStatusRaw> h)
        {
            if (!h.IsValid)
            {
                return default;
            }

            // The status carries a product code where the login outcome has a remaining time.
            return new ICaldafenPCBangStatus(
                ICaldafenPCBangStatusRaw.GetPremiumCheck(h),
                ICaldafenPCBangStatusRaw.GetPsn(h),
                ICaldafenPCBangStatusRaw.GetProductCode(h));
        }

        /// <summary>
        /// A zero pointer gives null without calling Marshal. Otherwise the memory is read as a
        /// null-terminated UTF-16 string.
        /// </summary>
        private static string Str(IntPtr p) => p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);

        // ------------------------------------------------------------------
        // Raw struct helpers
        // ------------------------------------------------------------------

        public struct ICaldafenPCBangLoginOutcomeRaw
        {
            /// <summary>
            /// Each helper converts the typed handle back to its raw pointer and calls the matching
            /// import. The handle's type parameter lets the compiler reject a handle of one native
            /// type passed to another type's getter.
            /// </summary>
            public static ECaldafenPCBangPremium GetPremiumCheck(NativeHandle<ICaldafenPCBangLoginOutcomeRaw> self)
            {
                // The cast does not check the value. Any integer from native code becomes an
                // ECaldafenPCBangPremium, including one with no named member.
                return (ECaldafenPCBangPremium)Caldafen_ICaldafenPCBangLoginOutcome_GetPremiumCheck((IntPtr)self);
            }

            public static int GetPsn(NativeHandle<ICaldafenPCBangLoginOutcomeRaw> self)
            {
                return Caldafen_ICaldafenPCBangLoginOutcome_GetPsn((IntPtr)self);
            }

            public static int GetRemainTime(NativeHandle<ICaldafenPCBangLoginOutcomeRaw> self)
            {
                return Caldafen_ICaldafenPCBangLoginOutcome_GetRemainTime((IntPtr)self);
            }
        }

        public struct ICaldafenPCBangBenefitInfoRaw
        {
            /// <summary>
            /// Same unchecked enum cast as in the login outcome getter, so values with no named
            /// member pass through.
            /// </summary>
            public static ECaldafenPCBangPremium GetPremiumCheck(NativeHandle<ICaldafenPCBangBenefitInfoRaw> self)
            {
                return (ECaldafenPCBangPremium)Caldafen_ICaldafenPCBangBenefitInfo_GetPremiumCheck((IntPtr)self);
            }

            public static int GetRemainTime(NativeHandle<ICaldafenPCBangBenefitInfoRaw> self)
            {
                return Caldafen_ICaldafenPCBangBenefitInfo_GetRemainTime((IntPtr)self);
            }
        }

        public struct ICaldafenPCBangStatusRaw
        {
            /// <summary>
            /// Status getters follow the same pattern and read the same premium value type as the
            /// other two structs.
            /// </summary>
            public static ECaldafenPCBangPremium GetPremiumCheck(NativeHandle<ICaldafenPCBangStatusRaw> self)
            {
                return (ECaldafenPCBangPremium)Caldafen_ICaldafenPCBangStatus_GetPremiumCheck((IntPtr)self);
            }

            public static int GetPsn(NativeHandle<ICaldafenPCBangStatusRaw> self)
            {
                return Caldafen_ICaldafenPCBangStatus_GetPsn((IntPtr)self);
            }

            public static int GetProductCode(NativeHandle<ICaldafenPCBangStatusRaw> self)
            {
                return Caldafen_ICaldafenPCBangStatus_GetProductCode((IntPtr)self);
            }
        }
    }
}

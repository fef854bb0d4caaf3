/*
 * Exposes the native view layer's popup operations to managed callers. Each public entry point
 * copies a managed parameter struct into a native parameter handle, created through CreateParamAs
 * and then filled by setters. It wraps any supplied callbacks in wrapper objects and passes their
 * CallerIdentifier values as native user data, calls the native function, and destroys the handle
 * in finally. Popup calls register the destroy callback only when a finished callback is also
 * given, and pair the two wrappers with PairDestroy. If any step throws, the wrappers created so
 * far are disposed and the exception reaches the caller only as a managed callback result passed
 * to onFinished, tagged with the method code.
 */
#pragma warning disable IDE0005 // trimming Using Directives here are significantly harder to maintain than disabling it...

using Caldafen.PCSDK.Interop;
using Caldafen.PCSDK.V3;
using System;
using static Caldafen.PCSDK.Interop.BaseInteropV2;
using static Caldafen.PCSDK.Interop.ViewInteropV2;

namespace Caldafen.PCSDK.V3
{
    /// <summary>
    /// Every public method here catches its own exceptions, so callers learn about failures only
    /// through onFinished. When onFinished is null, a failure is silently dropped.
    /// </summary>
    public static class View
    {
        /// <summary>
        /// These codes identify which operation failed when an exception is turned into a callback
        /// result; they are converted with Convert.ToUInt32, so a code of 1000 is reported as
        /// 1000u.
        /// </summary>
        public enum ECaldafenViewMethodCode
        {
            k_ECaldafenViewMethodCode_Invalid = -1,

            k_ECaldafenViewMethodCode_AutoPopup = 1000,
            k_ECaldafenViewMethodCode_ManualPopup = 1001,
            k_ECaldafenViewMethodCode_NewsPopup = 1002,
            k_ECaldafenViewMethodCode_CouponPopup = 1003,
            k_ECaldafenViewMethodCode_VerifyIdentificationPopup = 1004,
            k_ECaldafenViewMethodCode_SetPopupDisallowed = 1005,

            k_ECaldafenViewMethodCode_Max = int.MaxValue,
        }

        /// <summary>
        /// Passed to CreateParamAs to choose which native structure to allocate. Only the first
        /// structure kind has an explicit value, so the rest count up from it: PopupParam is 1501,
        /// ManualPopupParam 1502, VerifyIdentificationPopupParam 1503,
        /// VerifyIdentificationPopupDestroyInfo 1504. Inserting a member in the middle shifts every
        /// later value sent to CreateParamAs.
        /// </summary>
        public enum ECaldafenViewTypeKind
        {
            k_ECaldafenViewTypeKind_Invalid = -1,

            // structures
            k_ECaldafenViewTypeKind_SetPopupDisallowedParam = 1500,
            k_ECaldafenViewTypeKind_PopupParam,
            k_ECaldafenViewTypeKind_ManualPopupParam,
            k_ECaldafenViewTypeKind_VerifyIdentificationPopupParam,
            k_ECaldafenViewTypeKind_VerifyIdentificationPopupDestroyInfo,

            k_ECaldafenViewTypeKind_Max = int.MaxValue,
        }

        /// <summary>
        /// On the failure path this is invoked with default for popupInfo, so IsPopupCreated reads
        /// false there.
        /// </summary>
        public delegate void OnViewPopupCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenPopupCreationInfo popupInfo);

        /// <summary>
        /// Used only by Caldafen_VerifyIdentificationPopup, whose destroy notification carries
        /// extra information that the plain destroy callback lacks.
        /// </summary>
        public delegate void OnVerifyIdentificationPopupDestroyCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenVerifyIdentificationPopupDestroyInfo info);

        /// <summary>
        /// Invoked only if it was registered together with an OnViewPopupCallback, since the popup
        /// methods drop onDestroy when onFinished is null.
        /// </summary>
        public delegate void OnViewPopupDestroyCallback(Base.ICaldafenCallbackResult callbackResult);

        public delegate void OnSetPopupDisallowedCallback(Base.ICaldafenCallbackResult callbackResult);

        /// <summary>
        /// Immutable result snapshot; default(ICaldafenPopupCreationInfo) has IsPopupCreated false,
        /// which is the value the catch blocks pass.
        /// </summary>
        public readonly struct ICaldafenPopupCreationInfo
        {
            public bool IsPopupCreated
            {
                get;
            }

            public ICaldafenPopupCreationInfo(bool isPopupCreated)
            {
                IsPopupCreated = isPopupCreated;
            }

            public override string ToString()
                => $"{nameof(ICaldafenPopupCreationInfo)}[{nameof(IsPopupCreated)}={IsPopupCreated}]";
        }

        /// <summary>
        /// Immutable destroy payload for the identification popup.
        /// </summary>
        public readonly struct ICaldafenVerifyIdentificationPopupDestroyInfo
        {
            public string SimKey
            {
                get;
            }

            public ICaldafenVerifyIdentificationPopupDestroyInfo(string simKey)
            {
                // A null simKey is normalized to an empty string here, but
                // default(ICaldafenVerifyIdentificationPopupDestroyInfo) skips this constructor,
                // so SimKey can still be null in that case.
                SimKey = simKey ?? string.Empty;
            }
        }



        /// <summary>
        /// Mutable and passed by value; BuildPopupParamHandle copies WebViewMode into the native
        /// handle, so later changes to the caller's copy do not affect a call already made.
        /// </summary>
        public struct ICaldafenPopupParam
        {
            public Base.ECaldafenWebViewMode WebViewMode
            {
                get; set;
            }
        }

        public struct ICaldafenManualPopupParam
        {
            public Base.ECaldafenWebViewMode WebViewMode
            {
                get; set;
            }

            /// <summary>
            /// A null value is sent to the native side as an empty string by
            /// BuildManualPopupParamHandle.
            /// </summary>
            public string /*nullable*/ ResourceKey
            {
                get; set;
            }
        }

        public struct ICaldafenVerifyIdentificationPopupParam
        {
            public Base.ECaldafenWebViewMode WebViewMode
            {
                get; set;
            }

            /// <summary>
            /// Copied unchanged into the native parameter by SetCompareIdentifier.
            /// </summary>
            public bool CompareIdentifier
            {
                get; set;
            }
        }

        /// <summary>
        /// Both values are copied unchanged into the native parameter; no range check is done on
        /// the managed side, so a Days of 0 is passed through as 0.
        /// </summary>
        public struct ICaldafenSetPopupDisallowedParam
        {
            public uint PopupId
            {
                get; set;
            }

            public uint Days
            {
                get; set;
            }
        }



        /// <summary>
        /// Builds a native popup parameter, hands it with any callbacks to the native auto popup
        /// call, and always destroys the parameter handle afterward.
        /// </summary>
        public static void Caldafen_AutoPopup(ICaldafenPopupParam popupParam, OnViewPopupCallback /*nullable*/ onFinished, OnViewPopupDestroyCallback /*nullable*/ onDestroy)
        {
            // Starts as default so the finally block has a value to pass to Destroy even when
            // building the handle throws.
            var hpopupParam = default(NativeHandle<ViewInteropV2.ICaldafenPopupParamRaw>);
            // Stay null until CallTwoCallbackPopup creates them; because they are out arguments,
            // any wrapper created before a throw is already visible here for the catch block to
            // dispose.
            OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper = null;
            OnViewPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper = null;
            try
            {
                hpopupParam = BuildPopupParamHandle(popupParam);

                CallTwoCallbackPopup(hpopupParam, onFinished, onDestroy, ViewInteropV2.Caldafen_AutoPopup, ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_AutoPopup, out finishedWrapper, out destroyWrapper);
            }
            catch (Exception ex)
            {
                // Dispose order is finished first, then destroy; either may be null when the
                // failure came before its creation.
                finishedWrapper?.Dispose();
                destroyWrapper?.Dispose();

                // The exception is turned into a callback result tagged "ViewSDK_NET" with code
                // 1000, and popupInfo is default, so the caller sees IsPopupCreated false.
                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_AutoPopup), ex), default);
            }
            finally
            {
                // Runs on success and failure alike, releasing the handle once the native call has
                // returned or thrown.
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hpopupParam);
            }
        }

        /// <summary>
        /// Same flow as Caldafen_AutoPopup, but the parameter also carries ResourceKey and the
        /// failure result uses code 1001.
        /// </summary>
        public static void Caldafen_ManualPopup(ICaldafenManualPopupParam popupParam, OnViewPopupCallback /*nullable*/ onFinished, OnViewPopupDestroyCallback /*nullable*/ onDestroy)
        {
            var hmanualPopupParam = default(NativeHandle<ViewInteropV2.ICaldafenManualPopupParamRaw>);
            OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper = null;
            OnViewPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper = null;
            try
            {
                hmanualPopupParam = BuildManualPopupParamHandle(popupParam);

                CallTwoCallbackPopup(hmanualPopupParam, onFinished, onDestroy, ViewInteropV2.Caldafen_ManualPopup, ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_ManualPopup, out finishedWrapper, out destroyWrapper);
            }
            catch (Exception ex)
            {
                finishedWrapper?.Dispose();
                destroyWrapper?.Dispose();

                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_ManualPopup), ex), default);
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hmanualPopupParam);
            }
        }

        /// <summary>
        /// Identical to Caldafen_AutoPopup apart from the native function called and the method
        /// code, 1002, reported on failure.
        /// </summary>
        public static void Caldafen_NewsPopup(ICaldafenPopupParam popupParam, OnViewPopupCallback /*nullable*/ onFinished, OnViewPopupDestroyCallback /*nullable*/ onDestroy)
        {
            var hpopupParam = default(NativeHandle<ViewInteropV2.ICaldafenPopupParamRaw>);
            OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper = null;
            OnViewPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper = null;
            try
            {
                hpopupParam = BuildPopupParamHandle(popupParam);

                CallTwoCallbackPopup(hpopupParam, onFinished, onDestroy, ViewInteropV2.Caldafen_NewsPopup, ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_NewsPopup, out finishedWrapper, out destroyWrapper);
            }
            catch (Exception ex)
            {
                finishedWrapper?.Dispose();
                destroyWrapper?.Dispose();

                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_NewsPopup), ex), default);
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hpopupParam);
            }
        }

        /// <summary>
        /// Identical to Caldafen_AutoPopup apart from the native function called and the method
        /// code, 1003, reported on failure.
        /// </summary>
        public static void Caldafen_CouponPopup(ICaldafenPopupParam popupParam, OnViewPopupCallback /*nullable*/ onFinished, OnViewPopupDestroyCallback /*nullable*/ onDestroy)
        {
            var hpopupParam = default(NativeHandle<ViewInteropV2.ICaldafenPopupParamRaw>);
            OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper = null;
            OnViewPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper = null;
            try
            {
                hpopupParam = BuildPopupParamHandle(popupParam);

                CallTwoCallbackPopup(hpopupParam, onFinished, onDestroy, ViewInteropV2.Caldafen_CouponPopup, ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_CouponPopup, out finishedWrapper, out destroyWrapper);
            }
            catch (Exception ex)
            {
                finishedWrapper?.Dispose();
                destroyWrapper?.Dispose();

                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_CouponPopup), ex), default);
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hpopupParam);
            }
        }

        /// <summary>
        /// Works like the other popup methods, but its destroy callback receives
        /// ICaldafenVerifyIdentificationPopupDestroyInfo, and failures are reported with code 1004.
        /// </summary>
        public static void Caldafen_VerifyIdentificationPopup(ICaldafenVerifyIdentificationPopupParam popupParam, OnViewPopupCallback /*nullable*/ onFinished, OnVerifyIdentificationPopupDestroyCallback /*nullable*/ onDestroy)
        {
            var hverifyIdentificationPopupParam = default(NativeHandle<ViewInteropV2.ICaldafenVerifyIdentificationPopupParamRaw>);
            OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper = null;
            OnVerifyIdentificationPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper = null;
            try
            {
                hverifyIdentificationPopupParam = BuildVerifyIdentificationPopupParamHandle(popupParam);

                // This is inlined rather than routed through CallTwoCallbackPopup because the
                // destroy callback carries ICaldafenVerifyIdentificationPopupDestroyInfo. The rule is
                // the same: onDestroy is ignored unless onFinished is set.
                if (onFinished != null)
                {
                    finishedWrapper = new OnViewPopupCallbackWrapper(onFinished);
                    if (onDestroy != null)
                    {
                        destroyWrapper = new OnVerifyIdentificationPopupDestroyCallbackWrapper(onDestroy);
                        finishedWrapper.PairDestroy(destroyWrapper);
                    }
                    // The first user-data slot carries the finished wrapper's identifier; the
                    // second carries the destroy wrapper's identifier, or IntPtr.Zero with a null
                    // native destroy callback when no destroy wrapper exists.
                    ViewInteropV2.Caldafen_VerifyIdentificationPopup(hverifyIdentificationPopupParam, s_onViewPopupRaw, destroyWrapper != null ? s_onVerifyIdentificationPopupDestroyRaw : null, (IntPtr)finishedWrapper.CallerIdentifier, destroyWrapper != null ? (IntPtr)destroyWrapper.CallerIdentifier : IntPtr.Zero);
                }
                else
                {
                    // With no callbacks registered, the outcome of the popup cannot be observed
                    // from managed code.
                    ViewInteropV2.Caldafen_VerifyIdentificationPopup(hverifyIdentificationPopupParam, null, null, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                finishedWrapper?.Dispose();
                destroyWrapper?.Dispose();

                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_VerifyIdentificationPopup), ex), default);
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hverifyIdentificationPopupParam);
            }
        }

        /// <summary>
        /// Builds its parameter inline rather than through a helper and registers at most one
        /// callback, so no pairing step is needed.
        /// </summary>
        public static void Caldafen_SetPopupDisallowed(ICaldafenSetPopupDisallowedParam disallowedParam, OnSetPopupDisallowedCallback /*nullable*/ onFinished)
        {
            var hparam = default(NativeHandle<ViewInteropV2.ICaldafenSetPopupDisallowedParamRaw>);
            OnSetPopupDisallowedCallbackWrapper /*nullable*/ finishedWrapper = null;
            try
            {
                // Assigned to hparam before the setters run, so if SetPopupId or SetDays throws,
                // finally still destroys this handle.
                hparam = ViewInteropV2.CreateParamAs<ViewInteropV2.ICaldafenSetPopupDisallowedParamRaw>(ECaldafenViewTypeKind.k_ECaldafenViewTypeKind_SetPopupDisallowedParam);
                ViewInteropV2.ICaldafenSetPopupDisallowedParamRaw.SetPopupId(hparam, disallowedParam.PopupId);
                ViewInteropV2.ICaldafenSetPopupDisallowedParamRaw.SetDays(hparam, disallowedParam.Days);

                if (onFinished != null)
                {
                    finishedWrapper = new OnSetPopupDisallowedCallbackWrapper(onFinished);
                    ViewInteropV2.Caldafen_SetPopupDisallowed(hparam, s_onSetPopupDisallowedRaw, (IntPtr)finishedWrapper.CallerIdentifier);
                }
                else
                {
                    // The native call still runs when no callback is given; only the notification
                    // is skipped.
                    ViewInteropV2.Caldafen_SetPopupDisallowed(hparam, null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                finishedWrapper?.Dispose();

                // The delegate takes only the result, so unlike the popup methods there is no
                // default info argument.
                onFinished?.Invoke(BaseUtil.CreateManagedCallbackResultV2("ViewSDK_NET", Convert.ToUInt32(ECaldafenViewMethodCode.k_ECaldafenViewMethodCode_SetPopupDisallowed), ex));
            }
            finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(hparam);
            }
        }


        #region Param Generation




        #region Param Helper Functions

        /// <summary>
        /// Each helper allocates a native parameter of the matching type kind and copies the
        /// managed fields into it; the caller owns the returned handle and must destroy it.
        /// </summary>
        private static NativeHandle<ICaldafenPopupParamRaw> BuildPopupParamHandle(ICaldafenPopupParam managed)
        {
            var handlePopupParam = ViewInteropV2.CreateParamAs<ICaldafenPopupParamRaw>(ECaldafenViewTypeKind.k_ECaldafenViewTypeKind_PopupParam);

            ICaldafenPopupParamRaw.SetWebViewMode(handlePopupParam, managed.WebViewMode);

            return handlePopupParam;
        }

        private static NativeHandle<ICaldafenManualPopupParamRaw> BuildManualPopupParamHandle(ICaldafenManualPopupParam managed)
        {
            var handlePopupParam = ViewInteropV2.CreateParamAs<ICaldafenManualPopupParamRaw>(ECaldafenViewTypeKind.k_ECaldafenViewTypeKind_ManualPopupParam);

            ICaldafenManualPopupParamRaw.SetWebViewMode(handlePopupParam, managed.WebViewMode);
            // Null is replaced by an empty string before it crosses to native code.
            ICaldafenManualPopupParamRaw.SetResourceKey(handlePopupParam, managed.ResourceKey ?? string.Empty);

            return handlePopupParam;
        }

        private static NativeHandle<ICaldafenVerifyIdentificationPopupParamRaw> BuildVerifyIdentificationPopupParamHandle(ICaldafenVerifyIdentificationPopupParam managed)
        {
            var handlePopupParam = ViewInteropV2.CreateParamAs<ICaldafenVerifyIdentificationPopupParamRaw>(ECaldafenViewTypeKind.k_ECaldafenViewTypeKind_VerifyIdentificationPopupParam);

            ICaldafenVerifyIdentificationPopupParamRaw.SetWebViewMode(handlePopupParam, managed.WebViewMode);
            ICaldafenVerifyIdentificationPopupParamRaw.SetCompareIdentifier(handlePopupParam, managed.CompareIdentifier);

            return handlePopupParam;
        }

        #endregion



        #region Some Complex Functions

        /// <summary>
        /// Shared body for the popup calls that use a plain destroy callback. Both out parameters
        /// are cleared first so the caller's catch block never sees stale values. Worked case:
        /// onFinished set and onDestroy null gives one wrapper, a native call with
        /// s_onViewPopupRaw, a null destroy callback, the finished identifier and IntPtr.Zero.
        /// </summary>
        private static void CallTwoCallbackPopup(IntPtr pParam, OnViewPopupCallback /*nullable*/ onFinished, OnViewPopupDestroyCallback /*nullable*/ onDestroy, TwoCallbackPopupNativeCall nativeCall, ECaldafenViewMethodCode methodCode, out OnViewPopupCallbackWrapper /*nullable*/ finishedWrapper, out OnViewPopupDestroyCallbackWrapper /*nullable*/ destroyWrapper)
        {
            finishedWrapper = null;
            destroyWrapper = null;

            if (onFinished != null)
            {
                finishedWrapper = new OnViewPopupCallbackWrapper(onFinished);
                if (onDestroy != null)
                {
                    destroyWrapper = new OnViewPopupDestroyCallbackWrapper(onDestroy);
                    // Pairing happens before the native call, so both wrappers are linked before
                    // any native callback can use them.
                    finishedWrapper.PairDestroy(destroyWrapper);
                }
                nativeCall.Invoke(pParam, ViewInteropV2.s_onViewPopupRaw, destroyWrapper != null ? s_onViewPopupDestroyRaw : null, (IntPtr)finishedWrapper.CallerIdentifier, destroyWrapper != null ? (IntPtr)destroyWrapper.CallerIdentifier : IntPtr.Zero);
            }
            else
            {
                nativeCall.Invoke(pParam, null, null, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Signature shared by the native auto, manual, news and coupon popup functions, letting
        /// them be passed as method groups to CallTwoCallbackPopup.
        /// </summary>
        private delegate void TwoCallbackPopupNativeCall(IntPtr pParam, OnViewPopupCallbackRaw /*nullable*/ onFinishedNative, OnViewPopupDestroyCallbackRaw /*nullable*/ onDestroyNative, IntPtr userData1, IntPtr userData2);

        #endregion




        #endregion
    }
}

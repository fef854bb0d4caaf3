using System;
using Caldafen.PCSDK.Interop;
using static Caldafen.PCSDK.Base;
using static Caldafen.PCSDK.Interop.BaseInteropV1;
using static Caldafen.PCSDK.Interop.ViewInteropV1;

namespace Caldafen.PCSDK
{
    /// <summary>
    /// Class contains ViewSDK API.
    /// </summary>
    public static class View
    {
        /// <summary>
        /// Enumeration safely contains ViewSDK API's method
        /// which can be used for managed exception occurrence.
        /// </summary>
        public enum ViewSDKMethod : int
        {
            /// <summary>
            /// These numbers identify the failing method inside managed exception results, so
            /// existing values must stay fixed. All are non-negative, which lets Convert.ToUInt32
            /// convert them without overflow.
            /// </summary>
            INITIALIZE                      = 1,
            UNINITIALIZE                    = 2,
            INTERNAL_SEND_81PLUG            = 3,
            INTERNAL_UPDATE_81PLUG          = 4,
            GET_VERSION                     = 5,
            /// <summary>
            /// The fetch and popup pairs sit in the 80 to 93 range. Only the popup ids, and
            /// FETCH_WEB_OPEN_KEY among the fetch ids, are used by the methods here.
            /// </summary>
            FETCH_AUTO                      = 80,
            AUTO_POPUP                      = 81,
            FETCH_MANUAL                    = 82,
            MANUAL_POPUP                    = 83,
            FETCH_NEWS                      = 84,
            NEWS_POPUP                      = 85,
            FETCH_COUPON                    = 86,
            COUPON_POPUP                    = 87,
            FETCH_COMMUNITY                 = 88,
            COMMUNITY_POPUP                 = 89,
            FETCH_VERIFY_IDENTIFICATION     = 90,
            VERIFY_IDENTIFICATION_POPUP     = 91,
            FETCH_CS                        = 92,
            CS_POPUP                        = 93,
            /// <summary>
            /// The 160 range is used by the utility calls that are not popup kinds.
            /// </summary>
            SET_POPUP_DISALLOWED            = 160,
            CLOSE_ALL_POPUPS                = 161,
            FETCH_WEB_OPEN_KEY              = 162,
        }

        /// <summary>
        /// Caldafen PC popup disallowed properties when set popup disallowed.
        /// </summary>
        /// <remarks>
        /// popupId - 0 is whole popup, 1 is popup announcement,
        /// 2 is popup event, 3 is popup gift, 16 is verify identification popup,
        /// 17 is auto popup(default), etc
        /// </remarks>
        public struct CaldafenPCPopupDisallowed
        {
            /// <summary>
            /// Both fields are unsigned, so negative popup ids or day counts cannot be expressed.
            /// They are copied into the native layout before each call.
            /// </summary>
            public uint popupId;
            public uint days;

            /// <summary>
            /// For popupId 1 and days 7 this gives "CaldafenPCPopupDisallowed[" followed by
            /// "popupId=1," and "days=7]", each on its own line.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    "CaldafenPCPopupDisallowed[\npopupId={0}," +
                    "\ndays={1}]",
                    popupId,
                    days);
            }
        }

        /// <summary>
        /// Handles the message sent for ViewSDK API call result.
        /// </summary>
        /// <param name="result">
        /// Structure containing API's result code, message, and additional debug message.
        /// A NULL is not returned. Invalid value is set when threw a managed exception.
        /// </param>
        public delegate void OnPopupFinished(CallbackResult result);

        /// <summary>
        /// Handles the message sent for ViewSDK API call result.
        /// </summary>
        /// <param name="result">
        /// Structure containing API's result code, message, and additional debug message.
        /// A NULL is not returned. Invalid value is set when threw a managed exception.
        /// </param>
        public delegate void OnViewPopupDestroyFinished(CallbackResult result);

        /// <summary>
        /// Handles the message sent for ViewSDK API call result.
        /// </summary>
        /// <param name="result">
        /// Structure containing API's result code, message, and additional debug message.
        /// A NULL is not returned. Invalid value is set when threw a managed exception.
        /// </param>
        /// <param name="simKey">
        /// An encrypted SIM from the verify identification popup window. If a SIM is not
        /// an empty string, used to pass the allowed value parameter of the Caldafen account
        /// identification.
        /// </param>
        public delegate void OnVerifyIdentificationPopupDestroyFinished(CallbackResult result,
            string simKey);

        /// <summary>
        /// Handles the message sent for ViewSDK API call result.
        /// </summary>
        /// <param name="result">
        /// Structure containing API's result code, message, and additional debug message.
        /// A NULL is not returned. Invalid value is set when threw a managed exception.
        /// </param>
        public delegate void OnSetPopupDisallowedFinished(CallbackResult result);

        /// <summary>
        /// Handles the message sent for ViewSDK API call result.
        /// </summary>
        /// <param name="result">
        /// Structure containing API's result code, message, and additional debug message.
        /// A NULL is not returned. Invalid value is set when threw a managed exception.
        /// </param>
        /// <param name="key">
        /// A string to use when opening a WebView to use Caldafen's service.
        /// </param>
        public delegate void OnFetchWebOpenKeyFinished(CallbackResult result, string key);

        /// <summary>
        /// Initialize Caldafen Pc SDK for series of 'View' APIs.
        /// This API must be called successfully before calling any 'View' APIs.
        /// </summary>
        /// <returns>Structure containing API's result code, message, and additional debug message.</returns>
        /// <remarks>
        /// This API is a synchronous method.<br/>
        /// This API must be called before calling any other "View" APIs.<br/>
        /// You can call this API multiple times but only first call is successful.
        /// The others return 'ALREADY_INITIALIZED' result code.<br/>
        /// Make sure you don't call this API multiple times unless you call View_Uninitialize before.
        /// </remarks>
        public static Result View_Initialize()
        {
            try
            {
                // This is a synchronous native call. Its result is converted to the public Result
                // type before it is returned.
                var result = CaldafenAPI_ViewInitialize();

                return result.ToExtern();
            }
            catch (Exception e)
            {
                // Managed exceptions never escape this method. They come back as a Result tagged
                // with the "ViewSDK_NET" source and the INITIALIZE method id.
                return BaseUtil.CreateManagedExceptionV1("ViewSDK_NET",
                    Convert.ToUInt32(ViewSDKMethod.INITIALIZE), e);
            }
        }

        /// <summary>
        /// Initialize Caldafen Pc SDK for series of 'View' APIs.
        /// This API must be called successfully before calling any 'View' APIs.
        /// </summary>
        /// <param name="mainWndHandle">
        /// Game main window handle used to hwnd parameter when initialized.
        /// </param>
        /// <returns>Structure containing API's result code, message, and additional debug message.</returns>
        /// <remarks>
        /// This API is a synchronous method.<br/>
        /// This API must be called before calling any other "View" APIs.<br/>
        /// You can call this API multiple times but only first call is successful.
        /// The others return 'ALREADY_INITIALIZED' result code.<br/>
        /// Make sure you don't call this API multiple times unless you call View_Uninitialize before.
        /// </remarks>
        public static Result View_InitializeWithWndInfo(IntPtr mainWndHandle)
        {
            try
            {
                // The window handle is passed to native code unchanged, and nothing here checks it
                // for IntPtr.Zero.
                var result = CaldafenAPI_ViewInitializeWithWndInfo(mainWndHandle);

                return result.ToExtern();
            }
            catch (Exception e)
            {
                // This window-handle variant reports failures under the same INITIALIZE id, so the
                // id alone does not tell the two initializers apart.
                return BaseUtil.CreateManagedExceptionV1("ViewSDK_NET",
                    Convert.ToUInt32(ViewSDKMethod.INITIALIZE), e);
            }
        }

        /// <summary>
        /// Uninitialize Caldafen Pc SDK 'View' APIs.
        /// </summary>
        /// <returns>Structure containing API's result code, message, and additional debug message.</returns>
        /// <remarks>
        /// This API is a synchronous method.<br/>
        /// This API must be called paired with View_Initialize API. 
        /// So the View_Uninitialize should be called only when the View_Initialize API is successfully called.
        /// </remarks>
        public static Result View_UnInitialize()
        {
            try
            {
                var result = CaldafenAPI_ViewUnInitialize();

                return result.ToExtern();
            }
            catch (Exception e)
            {
                // Failures here are tagged with UNINITIALIZE so they can be told apart from
                // initialize failures.
                return BaseUtil.CreateManagedExceptionV1("ViewSDK_NET",
                    Convert.ToUInt32(ViewSDKMethod.UNINITIALIZE), e);
            }
        }

        /// <summary>
        /// Try to open the soonest popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after opening matched popup.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_AutoPopup(WebViewMode mode, OnPopupFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // The wrapper's CallerIdentifier travels through native code as an IntPtr user
                    // argument. The shared static s_onPopupNative callback uses it to find this
                    // onFinished again.
                    var w = new OnPopupFinishedWrapper(onFinished);
                    CaldafenAPI_AutoPopup(mode, s_onPopupNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    // A null callback is sent as a null function and a zero identifier, so the
                    // popup still opens but its result is never reported.
                    CaldafenAPI_AutoPopup(mode, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // Exceptions thrown while calling native code are turned into a callback
                    // result tagged with the AUTO_POPUP id. With a null onFinished, they are
                    // swallowed.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.AUTO_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <param name="onDestroy">
        /// Callback method to handle after matched popup is destroyed.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_AutoPopupEx(WebViewMode mode, OnPopupFinished onFinished,
            OnViewPopupDestroyFinished onDestroy)
        {
            try
            {
                if (onFinished != null)
                {
                    var w = new OnPopupFinishedWrapper(onFinished);
                    // The destroy callback is wrapped only inside this branch, even when onDestroy
                    // is null. If onFinished is null, the else branch drops onDestroy even when
                    // the caller supplied one.
                    var w2 = new OnViewPopupDestroyFinishedWrapper(onDestroy);
                    CaldafenAPI_AutoPopupEx(mode, s_onPopupNative,
                        s_onViewPopupDestroyNative,
                        (IntPtr) w.CallerIdentifier, (IntPtr) w2.CallerIdentifier);
                }
                else
                {
                    // Both callbacks and both identifiers are null or zero here, so no open or
                    // destroy result is delivered.
                    CaldafenAPI_AutoPopupEx(mode, null, null, IntPtr.Zero,
                        IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // An exception is reported only to onFinished, and onDestroy is never invoked
                    // for it. When onFinished is null, the exception is swallowed without trace.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.AUTO_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to get a popup matched with the given resource key.
        /// </summary>
        /// <param name="resourceKey">
        /// A channel code which is 20 characters long.
        /// </param>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_ManualPopup(string resourceKey, WebViewMode mode, OnPopupFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // The resource key is forwarded unchanged, and its length and null state are
                    // not checked on the managed side.
                    var w = new OnPopupFinishedWrapper(onFinished);
                    CaldafenAPI_ManualPopup(resourceKey, mode, s_onPopupNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    // As in the other popup calls, a null onFinished means the open result is
                    // lost.
                    CaldafenAPI_ManualPopup(resourceKey, mode, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.MANUAL_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to get a popup matched with the given resource key.
        /// </summary>
        /// <param name="resourceKey">
        /// A channel code which is 20 characters long.
        /// </param>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <param name="onDestroy">
        /// Callback method to handle after matched popup is destroyed.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_ManualPopupEx(string resourceKey, WebViewMode mode, OnPopupFinished onFinished,
            OnViewPopupDestroyFinished onDestroy)
        {
            try
            {
                if (onFinished != null)
                {
                    var w = new OnPopupFinishedWrapper(onFinished);
                    // As with the auto popup, onDestroy is honoured only when onFinished is
                    // non-null.
                    var w2 = new OnViewPopupDestroyFinishedWrapper(onDestroy);
                    CaldafenAPI_ManualPopupEx(resourceKey, mode, s_onPopupNative,
                        s_onViewPopupDestroyNative,
                        (IntPtr) w.CallerIdentifier, (IntPtr) w2.CallerIdentifier);
                }
                else
                {
                    // Passing null for both callbacks means neither the open nor the destroy event
                    // is reported.
                    CaldafenAPI_ManualPopupEx(resourceKey, mode, null, null, IntPtr.Zero,
                        IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // Exceptions in either Manual variant share the MANUAL_POPUP id.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.MANUAL_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest 'announcement(news)' popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after opening matched popup.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_NewsPopup(WebViewMode mode, OnPopupFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Each call creates a new wrapper, so concurrent popups get distinct
                    // identifiers and their results are not mixed.
                    var w = new OnPopupFinishedWrapper(onFinished);
                    CaldafenAPI_NewsPopup(mode, s_onPopupNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_NewsPopup(mode, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.NEWS_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest 'announcement(news)' popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <param name="onDestroy">
        /// Callback method to handle after matched popup is destroyed.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_NewsPopupEx(WebViewMode mode, OnPopupFinished onFinished,
            OnViewPopupDestroyFinished onDestroy)
        {
            try
            {
                if (onFinished != null)
                {
                    var w = new OnPopupFinishedWrapper(onFinished);
                    // onDestroy is wrapped even when it is null, and the native destroy entry
                    // point is still registered.
                    var w2 = new OnViewPopupDestroyFinishedWrapper(onDestroy);
                    CaldafenAPI_NewsPopupEx(mode, s_onPopupNative,
                        s_onViewPopupDestroyNative,
                        (IntPtr) w.CallerIdentifier, (IntPtr) w2.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_NewsPopupEx(mode, null, null, IntPtr.Zero,
                        IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // Both News variants report exceptions under NEWS_POPUP.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.NEWS_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest reward popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after opening matched popup.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API is supported since 2.3.0 version.<br/>
        /// Also, this API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_CouponPopup(WebViewMode mode, OnPopupFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // The reward popup follows the same callback routing as the news popup.
                    var w = new OnPopupFinishedWrapper(onFinished);
                    CaldafenAPI_CouponPopup(mode, s_onPopupNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_CouponPopup(mode, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.COUPON_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest reward popup matched with current system time.
        /// </summary>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <param name="onDestroy">
        /// Callback method to handle after matched popup is destroyed.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API is supported since 2.3.0 version.<br/>
        /// Also this API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_CouponPopupEx(WebViewMode mode, OnPopupFinished onFinished,
            OnViewPopupDestroyFinished onDestroy)
        {
            try
            {
                if (onFinished != null)
                {
                    // The destroy wrapper is created alongside the open wrapper. Both identifiers
                    // are passed in the same order as their native callbacks.
                    var w = new OnPopupFinishedWrapper(onFinished);
                    var w2 = new OnViewPopupDestroyFinishedWrapper(onDestroy);
                    CaldafenAPI_CouponPopupEx(mode, s_onPopupNative,
                        s_onViewPopupDestroyNative,
                        (IntPtr) w.CallerIdentifier, (IntPtr) w2.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_CouponPopupEx(mode, null, null, IntPtr.Zero,
                        IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // Both Coupon variants report exceptions under COUPON_POPUP.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.COUPON_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Try to open the soonest popup for identify itself matched with current system time.
        /// </summary>
        /// <param name="compareIdentifier">
        /// If true, get the identify URL that can be compared to identity.
        /// </param>
        /// <param name="mode">
        /// It means the popup mode you want to open.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after matched popup is opened.
        /// </param>
        /// <param name="onDestroy">
        /// Callback method to handle after matched popup is destroyed.
        /// A simKey will be passed to this callback method
        /// when the matched popup is destroyed.
        /// If a simKey is provided, an allowed value of the SDK authentication is granted.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API is supported since 2.3.0 version.<br/>
        /// Also this API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_VerifyIdentificationPopup(bool compareIdentifier, WebViewMode mode,
            OnPopupFinished onFinished, OnVerifyIdentificationPopupDestroyFinished onDestroy)
        {
            try
            {
                if (onFinished != null)
                {
                    var w = new OnPopupFinishedWrapper(onFinished);
                    // The verify-identification destroy callback has its own wrapper and native
                    // entry because it also carries the simKey string, unlike the plain destroy
                    // callback.
                    var w2 = new OnVerifyIdentificationPopupDestroyFinishedWrapper(onDestroy);
                    CaldafenAPI_VerifyIdentificationPopup(compareIdentifier, mode, s_onPopupNative,
                        s_onVerifyIdentificationPopupDestroyNative, (IntPtr) w.CallerIdentifier,
                        (IntPtr) w2.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_VerifyIdentificationPopup(compareIdentifier, mode, null, null, IntPtr.Zero,
                        IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // On a managed exception, onDestroy is not called, so no simKey is delivered
                    // for this attempt.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.VERIFY_IDENTIFICATION_POPUP), e));
                }
            }
        }

        /// <summary>
        /// Set popup disallowed a certain popup for days.
        /// </summary>
        /// <param name="popupDisallowed">
        /// PC popup disallowed properties, CaldafenPCPopupDisallowed.
        /// </param>
        /// <param name="onFinished">
        /// Callback method to handle after the set popup disallowed is finished.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous method.<br/>
        /// This API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static void View_SetPopupDisallowed(CaldafenPCPopupDisallowed popupDisallowed,
            OnSetPopupDisallowedFinished onFinished)
        {
            try
            {
                // The conversion to the native layout runs inside the try block, so a conversion
                // failure reaches onFinished as a managed exception result, not as an exception
                // thrown to the caller.
                var popupDisallowedNative = new CaldafenPopupDisallowedNative().ToNative(popupDisallowed);
                if (onFinished != null)
                {
                    var w = new OnSetPopupDisallowedFinishedWrapper(onFinished);
                    // The native struct is passed by reference, so popupDisallowedNative must stay
                    // a local that exists for the whole call. The wrapper's CallerIdentifier is
                    // passed as the opaque user argument, and the shared static
                    // s_onSetPopupDisallowedNative callback receives it back.
                    CaldafenAPI_SetPopupDisallowed(ref popupDisallowedNative, s_onSetPopupDisallowedNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    // With no callback, the native call gets a null function and a zero
                    // identifier, so there is nothing to route a result to and the outcome is not
                    // reported.
                    CaldafenAPI_SetPopupDisallowed(ref popupDisallowedNative, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.SET_POPUP_DISALLOWED), e));
                }
            }
        }

        /// <summary>
        /// Close all popups opened by Caldafen Pc SDK.
        /// </summary>
        /// <returns>Structure containing API's result code, message, and additional debug message.</returns>
        /// <remarks>
        /// This API is an synchronous method.<br/>
        /// Also this API has to be called after the View_Initialize API is called successfully.
        /// </remarks>
        public static Result View_CloseAllPopups()
        {
            try
            {
                // This call is synchronous and returns a Result directly, so no callback wrapper
                // is needed.
                var result = CaldafenAPI_ViewCloseAllPopups();

                return result.ToExtern();
            }
            catch (Exception e)
            {
                // Errors thrown before or during the native call are reported under
                // CLOSE_ALL_POPUPS.
                return BaseUtil.CreateManagedExceptionV1("ViewSDK_NET",
                    Convert.ToUInt32(ViewSDKMethod.CLOSE_ALL_POPUPS), e);
            }
        }

        /// <summary>
        /// Try to get a web open key with current caldafenSdkId, gamecode and username.
        /// </summary>
        /// <param name="onFinished">
        /// Callback method to handle after fetch a web open key is finished,
        /// with webOpenKey which is 40 characters long.
        /// </param>
        /// <remarks>
        /// This API is an asynchronous function.<br/>
        /// This API is supported since 3.2.0 version.<br/>
        /// Also, This API is available to be called after View_Initialize API is called
        /// successfully, but not need to Logged-in.<br/>
        /// You can define an empty string as the default value of username to call API successfully.
        /// </remarks>
        public static void View_FetchWebOpenKey(OnFetchWebOpenKeyFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // The key is delivered only through this wrapper. The method itself returns
                    // nothing.
                    var w = new OnFetchWebOpenKeyFinishedWrapper(onFinished);
                    CaldafenAPI_FetchWebOpenKey(s_onFetchWebOpenKeyNative,
                        (IntPtr) w.CallerIdentifier);
                }
                else
                {
                    // Without a callback, the fetched key has no way back to the caller.
                    CaldafenAPI_FetchWebOpenKey(null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    // On failure the key argument is string.Empty rather than null, so handlers
                    // can read it without a null check and should check the result code instead.
                    onFinished.Invoke(BaseUtil.CreateManagedCallbackResultV1("ViewSDK_NET",
                        Convert.ToUInt32(ViewSDKMethod.FETCH_WEB_OPEN_KEY), e), string.Empty);
                }
            }
        }

        /// <summary>
        /// Get the version of ViewSDK.
        /// </summary>
        /// <param name="version">version string obtain from it</param>
        /// <param name="length">version string length</param>
        /// <returns>Structure containing API's result code, message, and additional debug message.</returns>
        public static Result View_GetVersion(ref string version, uint length)
        {
            try
            {
                // The native function writes into a buffer supplied by BaseUtil, with innerSize as
                // the buffer capacity. The lambda converts the native result so the helper can
                // check it before it builds the managed string.
                Func<IntPtr, uint, Result> func = (nativePtr, innerSize) =>
                {
                    var result = CaldafenAPI_ViewGetVersion(nativePtr, innerSize);
                    return result.ToExtern();
                };

                // The caller-supplied length is forwarded as the buffer size, and version is
                // assigned through ref by the helper. The trailing true is passed straight to the
                // helper, and its effect is not visible in this file.
                return BaseUtil.NativePtrToManagedStr(ref version, func, length, true);
            }
            catch (Exception e)
            {
                // Any exception thrown during buffer handling or string conversion is returned as
                // a GET_VERSION result, and version may be left unchanged.
                return BaseUtil.CreateManagedExceptionV1("ViewSDK_NET",
                    Convert.ToUInt32(ViewSDKMethod.GET_VERSION), e);
            }
        }

        // CaldafenPCResultCode in detail.
        public enum ViewSDKResultCode : int
        {
            /// <summary>
            /// Codes 0 to 31 and 251 to 255 are shared base codes. Values are compared by number,
            /// so their order of declaration carries no meaning.
            /// </summary>
            SUCCESS                         = 0,
            FAIL                            = 1,
            INVALID_CONFIG                  = 2,
            INVALID_LOG_LEVEL               = 3,
            INVALID_LOG_PATH                = 4,
            INVALID_PARAM                   = 5,
            BASE_NOT_INITIALIZED            = 16,
            NOT_INITIALIZED                 = 17,
            ALREADY_INITIALIZED             = 18,
            INVALID_ACCESS_TOKEN            = 19,
            NULL_TOKEN_ENTITY               = 20,
            NULL_ENTITY                     = 21,
            HTTP_ERROR                      = 22,
            RESPONSE_ERROR                  = 23,
            RESPONSE_INVALID_CODE           = 24,
            RESPONSE_VALUE_IS_NULL          = 25,
            RESPONSE_INVALID_VALUE_FORMAT   = 26,
            LOG_81PLUG_ERROR                = 27,
            UPDATE_81PLUG_FEED_ERROR        = 28,
            ASYNC_OPERATION_IN_PROGRESS     = 29,
            BASE_UNINITIALIZED              = 30,
            NOT_SUPPORTED_COUNTRY           = 31,
            /// <summary>
            /// Codes 251 to 255 mark wrapper-level failures. MANAGED_EXCEPTION is the kind of
            /// result built in the catch blocks above.
            /// </summary>
            PCSDK_DLL_NOT_FOUND             = 251,
            NOT_IMPLEMENTED                 = 252,
            UNMANAGED_EXCEPTION             = 253,
            MANAGED_EXCEPTION               = 254,
            UNKNOWN_ERROR                   = 255,
            /// <summary>
            /// The View-specific codes 80 to 87 are declared after 255 but are numerically lower.
            /// Code that switches on ranges must use the values, not the order of declaration.
            /// </summary>
            VIEWUI_NOT_INITIALIZED          = 80,
            VIEWUI_UNINIT_FAILED            = 81,
            WEBVIEW_CREATE_FAIL             = 82,
            WEBVIEW_LOAD_URL_FAIL           = 83,
            WEBVIEW_CLOSE_ALL_FAIL          = 84,
            WEBVIEW_CLOSE_FAIL              = 85,
            WEBVIEW_CREATE_COOKIE_FAIL      = 86,
            /// <summary>
            /// This code means no popup matched the request, so it reflects the available popup
            /// data rather than a transport error.
            /// </summary>
            NO_POPUP_DATA                   = 87,
        }
    }
}

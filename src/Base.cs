using Caldafen.PCSDK.Interop;
using System;
using System.Runtime.InteropServices;
using static Caldafen.PCSDK.Interop.BaseInteropV1;

namespace Caldafen.PCSDK
{
    public static class Base
    {
        #region Enum

        /// <summary>
        /// These numeric values cross the native boundary in resultCode. They must match the native
        /// library exactly, and codes are not contiguous: 32 is unused and 80 to 89 follow 249 to
        /// 255.
        /// </summary>
        public enum BaseSDKResultCode
        {
            SUCCESS = 0,
            FAIL = 1,
            INVALID_CONFIG = 2,
            INVALID_LOG_LEVEL = 3,
            INVALID_LOG_PATH = 4,
            INVALID_PARAM = 5,
            BASE_NOT_INITIALIZED = 16,
            NOT_INITIALIZED = 17,
            ALREADY_INITIALIZED = 18,
            INVALID_ACCESS_TOKEN = 19,
            NULL_TOKEN_ENTITY = 20,
            NULL_ENTITY = 21,
            HTTP_ERROR = 22,
            RESPONSE_ERROR = 23,
            RESPONSE_INVALID_CODE = 24,
            RESPONSE_VALUE_IS_NULL = 25,
            RESPONSE_INVALID_VALUE_FORMAT = 26,
            LOG_81PLUG_ERROR = 27,
            UPDATE_81PLUG_FEED_ERROR = 28,
            ASYNC_OPERATION_IN_PROGRESS = 29,
            BASE_UNINITIALIZED = 30,
            NOT_SUPPORTED_COUNTRY = 31,
            POPUP_NOT_CREATED = 33,
            NETWORK_TRANSPORT_ERROR = 249,
            JSON_EXCEPTION = 250,
            PCSDK_DLL_NOT_FOUND = 251,
            NOT_IMPLEMENTED = 252,
            UNMANAGED_EXCEPTION = 253,
            MANAGED_EXCEPTION = 254,
            UNKNOWN_ERROR = 255,
            LANGUAGE_NOT_SET = 80,
            EMPTY_TRANSLATED_STRING = 81,
            NOT_FOUND_REQUIRED_INFORMATION = 82,
            INVALID_GDS_INFO = 83,
            NEED_CALDAFEN_LAUNCHER = 84,
            LAUNCHER_FAILED_CREATE_REQUIRED = 85,
            RENEW_TOKEN_MAX_RETRY_COUNT_EXCEEDED = 86,
            IPC_CONNECT_FAILED = 87,
            IPC_AES_KEY_NOT_RECEIVED = 88,
            IPC_TIMEOUT = 89,
        }

        /// <summary>
        /// Method codes identify the API that produced a Result. The gaps at 6 to 63 and 81 to 95
        /// must be kept when adding entries.
        /// </summary>
        public enum BaseSDKMethod
        {
            INITIALIZE = 1,
            UNINITIALIZE = 2,
            INTERNAL_SEND_81PLUG = 3,
            INTERNAL_UPDATE_81PLUG = 4,
            GET_VERSION = 5,
            GET_ACCESS_TOKEN = 64,
            ACCESS_TOKEN_RENEWED = 65,
            GET_USER = 66,
            SET_LANGUAGE = 67,
            OVER_IMMERSION_NOTIFICATION = 68,
            SHUTDOWN_NOTIFICATION = 69,
            LOG_ADD = 70,
            GET_TRACE_HINT = 71,
            SET_GAME_PROFILE = 72,
            GET_GDS = 73,
            GET_SIGNIN = 74,
            RESTART_APP_IF_NECESSARY = 75,
            RESTART_APP_IF_NECESSARY_ASYNC = 76,
            OPEN_EXTERNAL_URL = 77,
            GET_CLOUD_SAVING_PATH = 78,
            VIETNAM_AGE_RATING_NOTIFICATION = 79,
            VIETNAM_OVER_IMMERSION_NOTIFICATION = 80,
            INTERNAL_SET_PLAYTIME_REPORT = 96,
            INTERNAL_OPERATOR_REPORT_PLAYTIME = 97,
            INTERNAL_GAME_EXIT_REPORT_PLAYTIME = 98,
            INTERNAL_FILE_SAVE_UNSET_PLAYTIME = 99,
            INTERNAL_FAILED_PLAYTIME_TRANSFERS = 100,
            INTERNAL_OPERATOR_REPORT_CONCURRENT_USER = 101,
            INTERNAL_SERVER_CONFIG = 102,
            INTERNAL_GDS_INFO = 103,
            INTERNAL_GAME_CHECKER_LOGIN = 104,
            INTERNAL_ONSTOVE_LOGIN = 105,
            INTERNAL_FUNCTION = 106,
            INTERNAL_RENEW_GUID_TOKEN = 107,
            INTERNAL_RENEW_TOKEN = 108,
            INTERNAL_CONVERT_ONLINE_TOKEN = 109,
            INTERNAL_TRANSLATE_LANGUAGE = 110,
            INTERNAL_GET_GAMEMETA = 111,
            FORCE_REFRESH_TOKEN = 112,
            ACCESS_TOKEN_RENEWED_TO_PRIVATE = 113,
            GET_TOKEN_TO_PRIVATE = 114,
            GET_ENV_TOKEN_TO_PRIVATE = 115,
            GET_GAMEID_TO_PRIVATE = 116,
            GET_MEMBERNO_PRIVATE = 117,
            GET_PUBLIC_IP = 118,
            GET_TRANSLATE_LANGUAGE = 119,
        }

        /// <summary>
        /// Values are passed to the native side as integers. The identifier names such as zh_cn
        /// mirror language tags, with an underscore in place of the hyphen.
        /// </summary>
        public enum CaldafenLanguage
        {
            system = 0,
            en = 1,
            ko = 2,
            ja = 3,
            zh_cn = 4,
            zh_tw = 5,
            de = 6,
            fr = 7,
            es = 8,
            pt = 9,
            th = 10,
            vi = 11,
        }
        #endregion

        #region Struct

        /// <summary>
        /// A uniform outcome record. Any nonzero resultCode counts as failure. For managed or
        /// native exceptions, exceptionMessage carries the text.
        /// </summary>
        public struct Result
        {
            public string sdkName;

            public uint methodCode;

            public uint resultCode;

            public string exceptionMessage;

            public Result(string sdkName, uint methodCode, uint resultCode, string exceptionMessage)
            {
                this.sdkName = sdkName;
                this.methodCode = methodCode;
                this.resultCode = resultCode;
                this.exceptionMessage = exceptionMessage;
            }

            public bool IsSuccessful()
            {
                // Only SUCCESS (0) counts as success. Every other code, including informational
                // ones such as ASYNC_OPERATION_IN_PROGRESS, reports false.
                return this.resultCode == (uint)BaseSDKResultCode.SUCCESS;
            }

            public override string ToString()
            {
                return string.Format("Result[sdkName={0},methodCode={1},resultCode={2},exceptionMessage={3}]",
                    this.sdkName, this.methodCode, this.resultCode, this.exceptionMessage);
            }
        }

        /// <summary>
        /// Wraps a Result for asynchronous calls. externalError carries a separate error number
        /// alongside the SDK result code.
        /// </summary>
        public struct CallbackResult
        {
            public Result result;

            public string errorMessage;

            public int externalError;

            public CallbackResult(Result result, string errorMessage, int externalError)
            {
                this.result = result;
                this.errorMessage = errorMessage;
                this.externalError = externalError;
            }

            public override string ToString()
            {
                return string.Format("CallbackResult[Result={0},errorMessage={1},externalError={2}]",
                    this.result, this.errorMessage, this.externalError);
            }
        }

        public struct CaldafenPCInitializeParam
        {
            public string environment;

            public string gameId;

            public string applicationKey;

            public override string ToString()
            {
                return "CaldafenPCInitializeParam[environment=" + this.environment +
                    ",gameId=" + this.gameId +
                    ",applicationKey=" + this.applicationKey + "]";
            }
        }

        /// <summary>
        /// The reserved fields sit in the struct between the named fields and ToString, and are not
        /// printed.
        /// </summary>
        public struct CaldafenPCInitializeParamEx2
        {
            public string environment;

            public string gameId;

            public string applicationKey;

            public uint waitTimeMillisec;

            public bool launchLauncher;

            public string platformName;

            public UInt64 reserved1;

            public UInt64 reserved2;

            public UInt64 reserved3;

            public UInt64 reserved4;

            public UInt64 reserved5;

            public override string ToString()
            {
                return $"CaldafenPCInitializeParamEx2[environment={environment},gameId={gameId},applicationKey={applicationKey},waitTimeMillisec={waitTimeMillisec},launchLauncher={launchLauncher},platformName={platformName}]";
            }
        }

        public struct CaldafenPCToken
        {
            public string accessToken;

            public int expireIn;

            public override string ToString()
            {
                return string.Format("CaldafenPCToken[accessToken={0},expireIn={1}]",
                    this.accessToken, this.expireIn);
            }
        }

        public struct CaldafenPCUser
        {
            public string nickname;

            public UInt64 gameUserId;

            public override string ToString()
            {
                return string.Format("CaldafenPCUser[\nnickname={0},\ngameUserId={1}]",
                    this.nickname, this.gameUserId);
            }
        }

        public struct CaldafenPCGds
        {
            public bool isDefault;

            public string nation;

            public string regulation;

            public string timeZone;

            public int utcOffset;

            public string language;

            public override string ToString()
            {
                return string.Format("CaldafenPCGds[isDefault={0},nation={1},", this.isDefault, this.nation) +
                    string.Format("regulation={0},timeZone={1},utcOffset={2},language={3}]",
                    this.regulation, this.timeZone, this.utcOffset, this.language);
            }
        }

        public struct CaldafenPCSignin
        {
            public bool personVerify;

            public bool emailVerify;

            public string nationality;

            public string providerCode;

            public int accountType;

            public override string ToString()
            {
                return string.Format("CaldafenPCSignin[personVerify={0},emailVerify={1},",
                    this.personVerify, this.emailVerify) +
                    string.Format("nationality={0},providerCode={1},accountType={2}]",
                    this.nationality, this.providerCode, this.accountType);
            }
        }

        public struct CaldafenPCOverImmersion
        {
            public string warningMessage;

            public int elapsedTimeInHours;

            public int minExposureTimeInSeconds;

            public override string ToString()
            {
                return string.Format("CaldafenPCOverImmersion[message={0},elapsedTimeInHours={1},minExposureTimeInSeconds={2}]",
                    this.warningMessage, this.elapsedTimeInHours, this.minExposureTimeInSeconds);
            }
        }

        public struct CaldafenPCShutdown
        {
            public string shutdownMessage;

            public int exposureTimeInSeconds;

            public int inadvanceTimeInMinutes;

            public override string ToString()
            {
                return string.Format("CaldafenPCShutdown[inadvanceTimeInMinutes={0}," +
                    "shutdownMessage={1},exposureTimeInSeconds={2}]",
                    this.inadvanceTimeInMinutes,
                    this.shutdownMessage, this.exposureTimeInSeconds);
            }
        }

        public struct CaldafenPCTraceHint
        {
            public string sessionId;

            public string refSessionId;

            public string uuid;

            public string serviceProtocol;

            public string refSourceType;

            public override string ToString()
            {
                return "CaldafenPCTraceHint[sessionId=" + this.sessionId +
                           ",refSessionId=" + this.refSessionId +
                           ",uuid=" + this.uuid +
                           ",serviceProtocol=" + this.serviceProtocol +
                           ",refSourceType=" + this.refSourceType + "]";
            }
        }

        public struct CaldafenPCGameProfile
        {
            public string worldId;

            public Int64 characterNumber;

            public override string ToString()
            {
                return string.Format("CaldafenPCGameProfile[worldId={0},characterNumber={1}]",
                    this.worldId, this.characterNumber);
            }
        }

        /// <summary>
        /// Explicit int values, because the overlay mode travels inside the native notification
        /// structs.
        /// </summary>
        public enum CaldafenOverlayMode : int
        {
            SHOW     = 0,
            HIDE     = 1,
            EXPANDED = 2,
        }

        public enum WebViewMode
        {
            EXTERNAL,
            INTERNAL
        }
        
        public struct CaldafenPCVietnamAgeRatingInfo
        {
            public CaldafenOverlayMode overlayMode;
            public int overlayType;
            public float overlayScale;
            public float overlayOpacity;
            public int ageRating;
            public string message;
            public float displayPositionX;
            public float displayPositionY;
            public string language;

            public override string ToString()
            {
                return string.Format("CaldafenPCVietnamAgeRatingInfo[overlayMode={0},overlayType={1}," +
                    "overlayScale={2},overlayOpacity={3},ageRating={4},message={5}," +
                    "displayPositionX={6},displayPositionY={7},language={8}]",
                    this.overlayMode, this.overlayType,
                    this.overlayScale, this.overlayOpacity, this.ageRating, this.message,
                    this.displayPositionX, this.displayPositionY, this.language);
            }
        }
        
        public struct CaldafenPCVietnamOverimmersionInfo
        {
            public CaldafenOverlayMode overlayMode;
            public int overlayType;
            public float overlayScale;
            public float overlayOpacity;
            public int ageRating;
            public string message;
            public string styledMessage;
            public int elapsedTime;
            public int exposureTime;
            public float expandAnimationTime;
            public float displayPositionX;
            public float displayPositionY;
            public string language;

            public override string ToString()
            {
                return string.Format("CaldafenPCVietnamOverimmersionInfo[overlayMode={0},overlayType={1}," +
                    "overlayScale={2},overlayOpacity={3},ageRating={4},message={5},styledMessage={6}," +
                    "elapsedTime={7},exposureTime={8},expandAnimationTime={9},displayPositionX={10}," +
                    "displayPositionY={11},language={12}]",
                    this.overlayMode, this.overlayType,
                    this.overlayScale, this.overlayOpacity, this.ageRating, this.message,
                    this.styledMessage, 
                    this.elapsedTime, this.exposureTime, this.expandAnimationTime,
                    this.displayPositionX, this.displayPositionY, this.language);
            }
        }
        
        #endregion

        #region Callback

        /// <summary>
        /// Callback delegates run only during Base_RunCallback or Base_RunCallbackWithTimeout,
        /// except when a managed exception is reported synchronously from the registering call.
        /// </summary>
        public delegate void OnInitializeFinished(CallbackResult result);

        public delegate void OnOpenExternalUrlFinished(CallbackResult result);
        public delegate void OnOverImmersionFinished(CallbackResult result,
            CaldafenPCOverImmersion overImmersion);
        public delegate void OnRenewTokenFinished(CallbackResult result, CaldafenPCToken token);
        public delegate void OnRestartAppIfNecessaryAsyncFinished(CallbackResult result,
            bool restartAppIfNecessary);
        public delegate void OnShutdownFinished(CallbackResult result,
            CaldafenPCShutdown shutdown);
        public delegate void OnVietnamAgeRatingFinished(CallbackResult result,
            CaldafenPCVietnamAgeRatingInfo vietnamAgeRatingInfo);
        public delegate void OnVietnamOverimmersionFinished(CallbackResult result,
            CaldafenPCVietnamOverimmersionInfo vietnamOverimmersionInfo);
        #endregion

        /// <summary>
        /// Restarts the game by creating another process when this is required
        /// for the given init param.
        /// ※ Warning, This function does not show Caldafen splash screen.
        /// </summary>
        ///
        public static bool Base_RestartAppIfNecessary(CaldafenPCInitializeParam initParam)
        {
            try
            {
                // The native copy of the init param must be disposed after the call. The native
                // call returns the restart decision directly, so no callback or polling is
                // involved here.
                CaldafenInitializeParamNative nativeInitParam = new CaldafenInitializeParamNative().ToNative(initParam);
                bool restartResult = CaldafenAPI_RestartAppIfNecessary(ref nativeInitParam);
                // This is reached only when the native call returns normally. An exception skips
                // the disposal and propagates unchanged to the caller, unlike the async variants,
                // which convert exceptions into callback results.
                nativeInitParam.Dispose();
                return restartResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// After waiting for as long as waitTimeMillisec with a timer, restart the game with OnFinished callback.
        /// act similarly to Base_RestartAppIfNecessary, but finish after onFinished is called.
        /// Running Caldafen Overlay before the game process ends causes the game to crash.
        /// That is why OnFinished is called after the game is finished.
        /// A time longer than base.process.exe life time must be set in waitTimeMillisec.
        /// If zero is entered in waitTimeMillisec, it will be treated as 5000.
        /// Deprecated. Use Base_RestartAppIfNecessaryAsyncEx instead.
        /// </summary>
        ///
        [Obsolete]
        public static void Base_RestartAppIfNecessaryAsync(CaldafenPCInitializeParam initParam, uint waitTimeMillisec, OnRestartAppIfNecessaryAsyncFinished onFinished)
        {
            try
            {
                // The native copy of the init param is released once the native call returns.
                // Disposing it before the call would hand the native side freed memory.
                CaldafenInitializeParamNative nativeInitParam = new CaldafenInitializeParamNative().ToNative(initParam);
                if (onFinished != null)
                {
                    // The wrapper yields the CallerIdentifier passed to the native side as
                    // context. The shared static native callback uses that identifier to find this
                    // managed delegate when the result arrives.
                    var callback = new OnRestartAppIfNecessaryAsyncFinishedWrapper(onFinished);
                    CaldafenAPI_RestartAppIfNecessaryAsync(ref nativeInitParam, waitTimeMillisec, s_onRestartAppIfNecessaryAsyncNative, callback.CallerIdentifier);
                }
                else
                {
                    // Without a managed callback, no wrapper is created and a zero context is
                    // passed, so nothing is registered for this request.
                    CaldafenAPI_RestartAppIfNecessaryAsync(ref nativeInitParam, waitTimeMillisec, null, IntPtr.Zero);
                }
                nativeInitParam.Dispose();
            }
            catch (Exception exception)
            {
                // Exceptions are never thrown to the caller here. They are reported through the
                // callback with restartAppIfNecessary set to false, or dropped silently when no
                // callback was given.
                if (onFinished != null)
                {
                    // All three async restart variants report failures under the same
                    // RESTART_APP_IF_NECESSARY_ASYNC method code, so the method code alone does
                    // not tell which overload failed.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.RESTART_APP_IF_NECESSARY_ASYNC, exception), false);
                }
            }
        }

        /// <summary>
        /// After waiting for as long as waitTimeMillisec with a timer, restart the game with OnFinished callback.
        /// act similarly to Base_RestartAppIfNecessary, but finish after onFinished is called.
        /// Running Caldafen Overlay before the game process ends causes the game to crash.
        /// That is why OnFinished is called after the game is finished.
        /// A time longer than base.process.exe life time must be set in waitTimeMillisec.
        /// If zero is entered in waitTimeMillisec, it will be treated as 5000.
        /// If the game detects that the user has scheduled a shutdown,
        /// the APP is forcibly terminated.
        /// If launchLauncher is true, launch the Caldafen launcher and wait
        /// until the game is terminated.If the game is running with administrator privileges,
        /// it is not forcibly terminated.
        /// Deprecated. Use Base_RestartAppIfNecessaryAsyncEx2 instead.
        /// </summary>
        ///
        [Obsolete]
        public static void Base_RestartAppIfNecessaryAsyncEx(CaldafenPCInitializeParam initParam, uint waitTimeMillisec, bool launchLauncher, OnRestartAppIfNecessaryAsyncFinished onFinished)
        {
            try
            {
                // This overload passes waitTimeMillisec and launchLauncher as separate arguments.
                // Ex2 carries them inside the init param instead.
                CaldafenInitializeParamNative nativeInitParam = new CaldafenInitializeParamNative().ToNative(initParam);
                if (onFinished != null)
                {
                    var callback = new OnRestartAppIfNecessaryAsyncFinishedWrapper(onFinished);
                    CaldafenAPI_RestartAppIfNecessaryAsyncEx(ref nativeInitParam, waitTimeMillisec, launchLauncher, s_onRestartAppIfNecessaryAsyncNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_RestartAppIfNecessaryAsyncEx(ref nativeInitParam, waitTimeMillisec, launchLauncher, null, IntPtr.Zero);
                }
                nativeInitParam.Dispose();
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.RESTART_APP_IF_NECESSARY_ASYNC, exception), false);
                }
            }
        }

        /// <summary>
        /// WaitTimeMillisec, launchLauncher and platformName are set in initParam.
        /// If the game is run outside the Caldafen launcher, the overlay works in a limited way.
        /// Sometimes restarts are required for proper overlay support
        /// </summary>
        ///
        public static void Base_RestartAppIfNecessaryAsyncEx2(CaldafenPCInitializeParamEx2 initParam, OnRestartAppIfNecessaryAsyncFinished onFinished)
        {
            try
            {
                // The Ex2 native struct carries waitTimeMillisec, launchLauncher and platformName,
                // so this overload takes no separate timing arguments.
                CaldafenInitializeParamEx2Native nativeInitParam = new CaldafenInitializeParamEx2Native().ToNative(initParam);
                if (onFinished != null)
                {
                    var callback = new OnRestartAppIfNecessaryAsyncFinishedWrapper(onFinished);
                    CaldafenAPI_RestartAppIfNecessaryAsyncEx2(ref nativeInitParam, s_onRestartAppIfNecessaryAsyncNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_RestartAppIfNecessaryAsyncEx2(ref nativeInitParam, null, IntPtr.Zero);
                }
                nativeInitParam.Dispose();
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.RESTART_APP_IF_NECESSARY_ASYNC, exception), false);
                }
            }
        }

        /// <summary>
        /// Initializes the Caldafen SDK.
        /// </summary>
        ///
        public static void Base_Initialize(CaldafenPCInitializeParam initParam, OnInitializeFinished onFinished)
        {
            try
            {
                // The native param is disposed after the call returns. The native side must
                // therefore copy anything it needs for the asynchronous initialization before
                // returning.
                CaldafenInitializeParamNative nativeInitParam = new CaldafenInitializeParamNative().ToNative(initParam);
                if (onFinished != null)
                {
                    var callback = new OnInitializeFinishedWrapper(onFinished);
                    CaldafenAPI_BaseInitialize(ref nativeInitParam, s_onBaseInitializeNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_BaseInitialize(ref nativeInitParam, null, IntPtr.Zero);
                }
                nativeInitParam.Dispose();
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    // An initialization failure raised on the managed side is delivered through
                    // the same callback as a native result. Callers cannot tell the two apart
                    // except by the MANAGED_EXCEPTION style result code the helper produces.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.INITIALIZE, exception));
                }
            }
        }

        /// <summary>
        /// Unsaved init param 
        /// </summary>
        /// 
        public static void Base_InitializeEx(OnInitializeFinished onFinished)
        {
            try
            {
                // This overload takes no init param and relies on whatever configuration the
                // native side already holds.
                if (onFinished != null)
                {
                    var callback = new OnInitializeFinishedWrapper(onFinished);
                    CaldafenAPI_BaseInitializeEx(s_onBaseInitializeNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_BaseInitializeEx(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.INITIALIZE, exception));
                }
            }
        }

        /// <summary>
        /// Uninitializes the Caldafen SDK.
        /// </summary>
        ///
        public static Result Base_UnInitialize()
        {
            try
            {
                // Callbacks are discarded from this point, so nothing queued can fire into game
                // code while the native side shuts down. The flag is reset in the finally block,
                // so later calls after a new initialization deliver callbacks again even if this
                // method throws.
                BaseCommon.ICallbackObject.discardingCallbacks = true;
                CaldafenAPIResultNative nativeResult = CaldafenAPI_BaseUnInitialize();

                // The result is converted before the container is cleared, so the returned value
                // reflects the native uninitialize outcome and not the cleanup.
                var result = nativeResult.ToExtern();

                // Every registered managed callback wrapper is dropped after uninitializing.
                // Notification handlers such as token renewal must be registered again after the
                // next initialization.
                BaseCommon.ICallbackObject.callbackContainer.Clear();

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.UNINITIALIZE, exception);
            }
            finally
            {
                BaseCommon.ICallbackObject.discardingCallbacks = false;
            }
        }

        /// <summary>
        /// Executes registered callbacks.
        /// This function must be called periodically in order to run Callback.
        /// </summary>
        ///
        public static void Base_RunCallback()
        {
            try
            {
                // Queued native results reach managed callbacks only from inside this call, on the
                // calling thread. A game that never calls it never sees any callback.
                CaldafenAPI_RunCallback();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes registered callbacks.
        /// Execute callbacks until the timeout elapses or there are no more callbacks.
        /// </summary>
        ///
        public static void Base_RunCallbackWithTimeout(uint timeoutMillisec)
        {
            try
            {
                // This call returns either when the timeout elapses or when the queue is empty,
                // whichever comes first. With a timeout of 0 the behavior depends on the native
                // implementation.
                CaldafenAPI_RunCallbackWithTimeout(timeoutMillisec);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the access token.
        /// </summary>
        ///
        public static Result Base_GetAccessToken(ref string accessToken, uint length)
        {
            try
            {
                // The helper supplies the native buffer and its size. The delegate only forwards
                // them to the native getter and converts the result.
                Func<IntPtr, uint, Result> onApiCall = delegate (IntPtr nativePtr, uint innerSize)
                {
                    CaldafenAPIResultNative nativeResult = CaldafenAPI_GetAccessToken(nativePtr, innerSize);
                    return nativeResult.ToExtern();
                };

                // The length argument sets the size of the buffer handed to the native side. A
                // token longer than that buffer cannot be returned in full.
                return BaseUtil.NativePtrToManagedStr(ref accessToken, onApiCall, length, true);
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_ACCESS_TOKEN, exception);
            }
        }

        /// <summary>
        /// Registers a callback to be notified when a new access token is issued.
        /// </summary>
        ///
        public static void Base_AccessTokenRenewed(OnRenewTokenFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Any earlier renewal handler is removed first, so only the most recently
                    // registered delegate stays in the container for this notification type.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnRenewTokenFinished>();

                    var callback = new OnRenewTokenFinishedWrapper(onFinished);
                    CaldafenAPI_AccessTokenRenewed(s_onRenewTokenNative, callback.CallerIdentifier);
                }
                else
                {
                    // Passing a null callback registers no managed wrapper and sends a null
                    // function to the native side. This leaves earlier wrappers in the container.
                    CaldafenAPI_AccessTokenRenewed(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    // On failure, the handler receives an empty token with a null accessToken and
                    // an expireIn of 0.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.ACCESS_TOKEN_RENEWED, exception), new CaldafenPCToken());
                }
            }
        }

        /// <summary>
        /// Returns the information of the user on this PC.
        /// </summary>
        ///
        public static Result Base_GetUser(ref CaldafenPCUser user)
        {
            // The out value is reset first, so a caller always sees a default user, not stale
            // data, when an exception is caught.
            user = new CaldafenPCUser();
            try
            {
                // The native side fills a struct allocated on the managed side. The pointer is
                // read back below with Marshal.PtrToStructure.
                IntPtr ptr = BaseUtil.ManagedStructToNativePtr<CaldafenUserNative>();
                CaldafenAPIResultNative nativeResult = CaldafenAPI_GetUser(ptr);

                // The result is captured before the struct is read, so the returned code is the
                // native outcome even when the struct holds defaults.
                var result = nativeResult.ToExtern();

                CaldafenUserNative nativeUser = Marshal.PtrToStructure<CaldafenUserNative>(ptr);
                user = nativeUser.ToExtern();

                // The native strings are released only when the native side set a deleter. A zero
                // deleter means the native side attached nothing that needs freeing; the managed
                // allocation is released either way.
                if (nativeUser.caldafenDeleter != IntPtr.Zero)
                {
                    // The native free must run before FreeHGlobal, because the native side reads
                    // the deleter and its fields from the block that FreeHGlobal releases.
                    CaldafenAPI_FreeStruct(ptr);
                }
                Marshal.FreeHGlobal(ptr);

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_USER, exception);
            }
        }

        /// <summary>
        ///Returns the access data of the GDS(Game Data System).
        ///</summary>
        ///
        public static Result Base_GetGds(ref CaldafenPCGds gds)
        {
            // The out value is reset before the call, so failures return default values rather
            // than stale ones.
            gds = new CaldafenPCGds();
            try
            {
                IntPtr ptr = BaseUtil.ManagedStructToNativePtr<CaldafenGdsNative>();
                CaldafenAPIResultNative nativeResult = CaldafenAPI_GetGds(ptr);

                var result = nativeResult.ToExtern();

                CaldafenGdsNative nativeGds = Marshal.PtrToStructure<CaldafenGdsNative>(ptr);
                gds = nativeGds.ToExtern();

                // This follows the same ownership rule as Base_GetUser: a nonzero deleter means
                // native data is attached, and it must be freed natively before the block itself
                // is freed.
                if (nativeGds.caldafenDeleter != IntPtr.Zero)
                {
                    CaldafenAPI_FreeStruct(ptr);
                }
                Marshal.FreeHGlobal(ptr);

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_GDS, exception);
            }
        }

        /// <summary>
        ///Returns the logged in information of the user on the PC.
        ///</summary>
        ///
        public static Result Base_GetSignin(ref CaldafenPCSignin signin)
        {
            // The out value is reset before the call, so failures return default values rather
            // than stale ones.
            signin = new CaldafenPCSignin();
            try
            {
                IntPtr ptr = BaseUtil.ManagedStructToNativePtr<CaldafenSigninNative>();
                CaldafenAPIResultNative nativeResult = CaldafenAPI_GetSignin(ptr);

                var result = nativeResult.ToExtern();

                CaldafenSigninNative nativeSignin = Marshal.PtrToStructure<CaldafenSigninNative>(ptr);
                signin = nativeSignin.ToExtern();

                // Release order matters: the native struct contents are freed first, then the
                // HGlobal block.
                if (nativeSignin.caldafenDeleter != IntPtr.Zero)
                {
                    CaldafenAPI_FreeStruct(ptr);
                }
                Marshal.FreeHGlobal(ptr);

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_SIGNIN, exception);
            }
        }

        /// <summary>
        /// Call this function when the game language changes.
        /// Changing the language retranslates the strings of the current popup window and
        /// re-translates the strings the next time the popup window is called the language has changed.
        /// </summary>
        ///
        public static Result Base_SetLanguage(CaldafenLanguage language)
        {
            try
            {
                // The enum value crosses to the native side as its integer, so CaldafenLanguage
                // numbers must stay in step with the native library.
                CaldafenAPIResultNative nativeResult = CaldafenAPI_SetLanguage(language);
                return nativeResult.ToExtern();
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.SET_LANGUAGE, exception);
            }
        }

        /// <summary>
        /// Call this function when the game language changes.
        /// Changing the language retranslates the strings of the current popup window and
        /// re-translates the strings the next time the popup window is called the language has changed.
        /// </summary>
        ///
        public static Result Base_SetLanguageEx(string language)
        {
            try
            {
                // Unlike Base_SetLanguage, this overload passes a free-form language string.
                // Values outside the native list are judged by the native side.
                CaldafenAPIResultNative nativeResult = CaldafenAPI_SetLanguageEx(language);
                return nativeResult.ToExtern();
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.SET_LANGUAGE, exception);
            }
        }

        /// <summary>
        /// When activated, Caldafen Overlay shows that date and time, the player's game
        /// playing time and an extremely strong warning message after an hour of play.
        /// By default, Overlay shows that date and time, the player's
        /// game play time and a safety notice after an hour of play.
        /// You can register a callback function by calling this function to display or
        /// perform any action other than the message that the developer desires.
        /// </summary>
        ///
        public static void Base_OverImmersionNotification(OnOverImmersionFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Only one over-immersion handler is kept. Registering again replaces the
                    // earlier managed wrapper.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnOverImmersionFinished>();

                    var callback = new OnOverImmersionFinishedWrapper(onFinished);
                    CaldafenAPI_OverImmersionNotification(s_onOverImmersionNotifyNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_OverImmersionNotification(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.OVER_IMMERSION_NOTIFICATION, exception), new CaldafenPCOverImmersion());
                }
            }
        }

        /// <summary>
        /// When enabled,
        /// Caldafen Overlay displays that date and time, current login time per day, and
        /// a shutdown warning message an hour before and the time specified by Caldafen and the game play scheduled for up to 5 minutes are forcibly disconnected from the server exposure.
        /// By default, Overlay shows that date and time, and the current login time per day and a shutdown warning message an hour before and the time specified and forcibly disconnected or gives
        /// exposure modals after the game reauthentication (5 seconds) when the set time expires.
        /// You can register a callback function by calling this function to
        /// display or perform any action other than the message that the developer desires.
        /// </summary>
        ///
        public static void Base_ShutdownNotification(OnShutdownFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Only one shutdown handler is kept. Registering again replaces the earlier
                    // managed wrapper.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnShutdownFinished>();

                    var callback = new OnShutdownFinishedWrapper(onFinished);
                    CaldafenAPI_ShutdownNotification(s_onShutdownNotifyNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_ShutdownNotification(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.SHUTDOWN_NOTIFICATION, exception), new CaldafenPCShutdown());
                }
            }
        }

        /// <summary>
        ///When this function is called, the Overlay Age Rating Noti window appears on the screen.
        ///Overlay Age Rating Noti is displayed in the specified language of the game client.
        ///</summary>
        ///
        public static void Base_VietnamAgeRatingNotification(OnVietnamAgeRatingFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Unlike the other notification registrations, this does not remove earlier
                    // wrappers of the same type, so each call adds another wrapper to the
                    // container.
                    var callback = new OnVietnamAgeRatingFinishedWrapper(onFinished);
                    CaldafenAPI_VietnamAgeRatingNotification(s_onVietnamAgeRatingNotifyNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_VietnamAgeRatingNotification(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.VIETNAM_AGE_RATING_NOTIFICATION, exception), new CaldafenPCVietnamAgeRatingInfo());
                }
            }
        }

        /// <summary>
        ///This function sets a function that is called when an Overlay Over Playtime Notification appears on the screen.
        ///</summary>
        ///
        public static void Base_VietnamOverimmersionNotification(OnVietnamOverimmersionFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    // Only one Vietnam over-immersion handler is kept. Registering again replaces
                    // the earlier managed wrapper.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnVietnamOverimmersionFinished>();

                    var callback = new OnVietnamOverimmersionFinishedWrapper(onFinished);
                    CaldafenAPI_VietnamOverimmersionNotification(s_onVietnamOverimmersionNotifyNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_VietnamOverimmersionNotification(null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.VIETNAM_OVER_IMMERSION_NOTIFICATION, exception), new CaldafenPCVietnamOverimmersionInfo());
                }
            }
        }
        
        /// <summary>
        ///Get Trace Hint
        ///</summary>
        ///
        public static Result Base_GetTraceHint(ref CaldafenPCTraceHint traceHint)
        {
            // The out value is reset before the call, so failures return default values rather
            // than stale ones.
            traceHint = new CaldafenPCTraceHint();
            try
            {
                IntPtr ptr = BaseUtil.ManagedStructToNativePtr<CaldafenTraceHintNative>();
                CaldafenAPIResultNative nativeResult = CaldafenAPI_GetTraceHint(ptr);

                var result = nativeResult.ToExtern();

                CaldafenTraceHintNative nativeTraceHint = Marshal.PtrToStructure<CaldafenTraceHintNative>(ptr);
                traceHint = nativeTraceHint.ToExtern();

                // Trace hint strings are owned natively when a deleter is set, and are released
                // before the HGlobal block is freed.
                if (nativeTraceHint.caldafenDeleter != IntPtr.Zero)
                {
                    CaldafenAPI_FreeStruct(ptr);
                }
                Marshal.FreeHGlobal(ptr);

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_TRACE_HINT, exception);
            }
        }

        /// <summary>
        /// Sends the world and character profile to the native side. The native copy is disposed
        /// once the result has been converted.
        /// </summary>
        public static Result Base_SetGameProfile(CaldafenPCGameProfile gameProfile)
        {
            try
            {
                CaldafenGameProfileNative nativeGameProfile = new CaldafenGameProfileNative().ToNative(gameProfile);

                CaldafenAPIResultNative nativeResult = CaldafenAPI_SetGameProfile(ref nativeGameProfile);

                var result = nativeResult.ToExtern();

                // Disposal happens only on the normal path. An exception before this line is
                // reported through the returned Result instead.
                nativeGameProfile.Dispose();

                return result;
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.SET_GAME_PROFILE, exception);
            }
        }

        /// <summary>
        /// You can call it to use internal browser in your game or launch 3rd party web site.
        /// After opening the browser, it allows you to open a 3rd-party web page from browser.
        /// Use the Caldafen official address for internal browser.
        /// </summary>
        ///
        public static void Base_OpenExternalUrl(string url, OnOpenExternalUrlFinished onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    var callback = new OnOpenExternalUrlFinishedWrapper(onFinished);
                    CaldafenAPI_OpenExternalUrl(url, s_onOpenExternalUrlNative, callback.CallerIdentifier);
                }
                else
                {
                    CaldafenAPI_OpenExternalUrl(url, null, IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("BaseSDK_NET", (uint)BaseSDKMethod.OPEN_EXTERNAL_URL, exception));
                }
            }
        }

        /// <summary>
        ///Returns SDK version.
        ///</summary>
        ///
        public static Result Base_GetVersion(ref string version, uint length)
        {
            try
            {
                Func<IntPtr, uint, Result> onApiCall = delegate (IntPtr nativePtr, uint innerSize)
                {
                    CaldafenAPIResultNative nativeResult = CaldafenAPI_BaseGetVersion(nativePtr, innerSize);
                    return nativeResult.ToExtern();
                };

                // The version string is copied into a managed string through a buffer of the given
                // length.
                return BaseUtil.NativePtrToManagedStr(ref version, onApiCall, length, true);
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_VERSION, exception);
            }
        }

        /// <summary>
        /// release memory of pointer 
        /// </summary>
        ///
        public static void CaldafenAPI_FreeStruct(IntPtr ptr)
        {
            try
            {
                // This forwards to the interop method of the same name. Only pass pointers whose
                // struct the native side filled and gave a deleter.
                BaseInteropV1.CaldafenAPI_FreeStruct(ptr);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///This function receives the path to cloud saving as a parameter.
        ///</summary>
        ///
        public static Result Base_GetCloudSavingPath(ref string cloudSavingPath, uint length)
        {
            try
            {
                Func<IntPtr, uint, Result> onApiCall = delegate (IntPtr nativePtr, uint innerSize)
                {
                    CaldafenAPIResultNative nativeResult = CaldafenAPI_GetCloudSavingPath(nativePtr, innerSize);
                    return nativeResult.ToExtern();
                };

                // The cloud-saving path is read through a buffer of the given length, using the
                // same helper as the token and version getters.
                return BaseUtil.NativePtrToManagedStr(ref cloudSavingPath, onApiCall, length, true);
            }
            catch (Exception exception)
            {
                return BaseUtil.CreateManagedExceptionV1("BaseSDK_NET", (uint)BaseSDKMethod.GET_CLOUD_SAVING_PATH, exception);
            }
        }
    }
}

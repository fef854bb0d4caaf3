#pragma warning disable CS1591
#pragma warning disable CS0419
#pragma warning disable CS0465

namespace Caldafen.PCSDK.V3
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using Caldafen.PCSDK.Interop;

    public static class Base
    {
        public enum ECaldafenResultCode : int
        {
            k_ECaldafenResultCode_LanguageNotSet = 300,
            k_ECaldafenResultCode_EmptyTranslatedString = 301,
            k_ECaldafenResultCode_NotFoundRequiredInformation = 302,
            k_ECaldafenResultCode_InvalidGdsInfo = 303,
            k_ECaldafenResultCode_NeedCaldafenLauncher = 304,
            k_ECaldafenResultCode_LauncherFailedCreateRequired = 305,
            k_ECaldafenResultCode_RenewTokenMaxRetryCountExceeded = 306,
            k_ECaldafenResultCode_IpcConnectFailed = 307,
            k_ECaldafenResultCode_IpcAesKeyNotReceived = 308,
            k_ECaldafenResultCode_IpcTimeout = 309,
            ///<summary>The order confirmation or purchase result page could not be launched because the Product Code is missing from the order information requested from the shop server. Please contact the CALDAFEN shop manager to change the order settings.</summary>
            k_ECaldafenResultCode_InvalidOrderProductInformation = 503,
            /// <summary>
            /// Max pins the enum's underlying range to int.MaxValue to match the native type size;
            /// it is not a real code.
            /// </summary>
            k_ECaldafenResultCode_Max = 2147483647,
        };

        public enum ECaldafenCommonResultCode : int
        {
            k_ECaldafenCommonResultCode_Success = 0,
            k_ECaldafenCommonResultCode_Fail = 1,
            k_ECaldafenCommonResultCode_InvalidConfig = 2,
            k_ECaldafenCommonResultCode_InvalidLogLevel = 3,
            k_ECaldafenCommonResultCode_InvalidLogPath = 4,
            k_ECaldafenCommonResultCode_InvalidParam = 5,
            k_ECaldafenCommonResultCode_BaseNotInitialized = 16,
            k_ECaldafenCommonResultCode_NotInitialized = 17,
            k_ECaldafenCommonResultCode_AlreadyInitialized = 18,
            k_ECaldafenCommonResultCode_InvalidAccessToken = 19,
            k_ECaldafenCommonResultCode_NullTokenEntity = 20,
            k_ECaldafenCommonResultCode_NullEntity = 21,
            k_ECaldafenCommonResultCode_HttpError = 22,
            k_ECaldafenCommonResultCode_ResponseError = 23,
            k_ECaldafenCommonResultCode_ResponseInvalidCode = 24,
            k_ECaldafenCommonResultCode_ResponseValueIsNull = 25,
            k_ECaldafenCommonResultCode_ResponseInvalidValueFormat = 26,
            k_ECaldafenCommonResultCode_AsyncOperationInProgress = 29,
            k_ECaldafenCommonResultCode_BaseUninitialized = 30,
            k_ECaldafenCommonResultCode_NotSupportedCountry = 31,
            k_ECaldafenCommonResultCode_PopupNotCreated = 33,
            k_ECaldafenCommonResultCode_WebviewClosedBeforeComplete = 34,
            k_ECaldafenCommonResultCode_LocalDbCreateWorkingDirectoryFailed = 40,
            k_ECaldafenCommonResultCode_LocalDbConnectFailed = 41,
            k_ECaldafenCommonResultCode_LocalDbCreateTableFailed = 42,
            k_ECaldafenCommonResultCode_LocalDbDisconnectFailed = 43,
            k_ECaldafenCommonResultCode_LocalDbWriteFailed = 44,
            k_ECaldafenCommonResultCode_ViewUiNotInitialized = 60,
            k_ECaldafenCommonResultCode_ViewUiUninitFailed = 61,
            k_ECaldafenCommonResultCode_WebviewCreateFail = 62,
            k_ECaldafenCommonResultCode_WebviewLoadUrlFail = 63,
            k_ECaldafenCommonResultCode_WebviewCreateCookieFail = 64,
            k_ECaldafenCommonResultCode_WebviewCloseAllFail = 65,
            k_ECaldafenCommonResultCode_WebviewCloseFail = 66,
            k_ECaldafenCommonResultCode_NoPopupData = 67,
            k_ECaldafenCommonResultCode_CloseAllPopupsFailed = 68,
            ///<summary>Indicates that the parameter string (level and algorithm) of the encrypt function exceeded the maximum length.</summary>
            k_ECaldafenCommonResultCode_ParameterLengthExceeded = 80,
            ///<summary>Indicates that an invalid (unable to parse the JSON) string was entered.</summary>
            k_ECaldafenCommonResultCode_InvalidJsonString = 81,
            ///<summary>Indicates that the string input value (string) of the encrypt function exceeded the maximum length (1 MB).</summary>
            k_ECaldafenCommonResultCode_PayloadSizeExceeded = 82,
            k_ECaldafenCommonResultCode_NetworkTransportError = 249,
            k_ECaldafenCommonResultCode_PcsdkDllNotFound = 251,
            k_ECaldafenCommonResultCode_NotImplemented = 252,
            k_ECaldafenCommonResultCode_UnmanagedException = 253,
            k_ECaldafenCommonResultCode_ManagedException = 254,
            k_ECaldafenCommonResultCode_UnknownError = 255,
            k_ECaldafenCommonResultCode_Max = 2147483647,
        };

        public enum ECaldafenBaseTypeKind : int
        {
            k_ECaldafenBaseTypeKind_Invalid = -1,
            k_ECaldafenBaseTypeKind_Base = 0,
            k_ECaldafenBaseTypeKind_CaldafenResult = 1,
            k_ECaldafenBaseTypeKind_CaldafenCallbackResult = 2,
            k_ECaldafenBaseTypeKind_CaldafenUser = 3,
            k_ECaldafenBaseTypeKind_CaldafenAccessToken = 4,
            k_ECaldafenBaseTypeKind_CaldafenGds = 5,
            k_ECaldafenBaseTypeKind_CaldafenSignin = 6,
            k_ECaldafenBaseTypeKind_CaldafenOverImmersionInfo = 7,

            k_ECaldafenBaseTypeKind_CaldafenVietnamAgeRatingInfo = 8,

            k_ECaldafenBaseTypeKind_CaldafenVietnamOverimmersionInfo = 9,

            k_ECaldafenBaseTypeKind_CaldafenShutdownInfo = 10,

            ///<summary>It returns the outcome of determining whether the CALDAFEN launcher needs to automatically update and proceed with the restart.</summary>
            k_ECaldafenBaseTypeKind_CaldafenRestartAppIfNecessaryOutcome = 11,
            /// <summary>
            /// Values from 500 up tag parameter objects the game sends to native code; values below
            /// 500 tag objects the native side returns.
            /// </summary>
            k_ECaldafenBaseTypeKind_RestartAppIfNecessaryParam = 500,
            k_ECaldafenBaseTypeKind_InitializeParam = 501,
            k_ECaldafenBaseTypeKind_SetGameProfileParam = 502,
            k_ECaldafenBaseTypeKind_Max = 2147483647,
        };

        public enum ECaldafenOverlayMode : int
        {
            k_ECaldafenOverlayMode_Invalid = -1,
            ///<summary>Display notification message first and then cover icon (10 secs) if the call interval is less than {notice_interval_minutes} minutes or {notice_interval_hours} hours.</summary>
            k_ECaldafenOverlayMode_Show = 0,
            ///<summary>Display cover icon only.</summary>
            k_ECaldafenOverlayMode_Hide = 1,
            ///<summary>Display notification message only.</summary>
            k_ECaldafenOverlayMode_Expanded = 2,
            k_ECaldafenOverlayMode_Max = 2147483647,
        };

        ///<summary>A locale of messages. Check the language-specific locale for the format.</summary>
        public enum ECaldafenLocale : int
        {
            k_ECaldafenLocale_Invalid = -1,
            k_ECaldafenLocale_System = 0,
            k_ECaldafenLocale_En = 1,
            k_ECaldafenLocale_Ko = 2,
            k_ECaldafenLocale_Ja = 3,
            k_ECaldafenLocale_ZhCn = 4,
            k_ECaldafenLocale_ZhTw = 5,
            k_ECaldafenLocale_De = 6,
            k_ECaldafenLocale_Fr = 7,
            k_ECaldafenLocale_Es = 8,
            k_ECaldafenLocale_Pt = 9,
            k_ECaldafenLocale_Th = 10,
            k_ECaldafenLocale_Vi = 11,
            k_ECaldafenLocale_Max = 2147483647,
        };

        ///<summary>WebView reference type.</summary>
        public enum ECaldafenWebViewMode : int
        {
            k_ECaldafenWebViewMode_Invalid = -1,
            k_ECaldafenWebViewMode_External = 0,
            k_ECaldafenWebViewMode_Internal = 1,
            k_ECaldafenWebViewMode_Max = 2147483647,
        };

        ///<summary>Code for each method when MethodTrace occurred</summary>
        public enum ECaldafenBaseMethodCode : int
        {
            k_ECaldafenBaseMethodCode_Invalid = -1,
            k_ECaldafenBaseMethodCode_BaseInitialize = 1,
            k_ECaldafenBaseMethodCode_BaseUninitialize = 2,
            k_ECaldafenBaseMethodCode_InternalSend81Plug = 3,
            k_ECaldafenBaseMethodCode_InternalUpdate81Plug = 4,
            k_ECaldafenBaseMethodCode_BaseGetVersion = 5,
            k_ECaldafenBaseMethodCode_GetAccessToken = 64,
            k_ECaldafenBaseMethodCode_AccessTokenRenewed = 65,
            k_ECaldafenBaseMethodCode_GetUser = 66,
            k_ECaldafenBaseMethodCode_SetLanguage = 67,
            k_ECaldafenBaseMethodCode_OverImmersionNotification = 68,
            k_ECaldafenBaseMethodCode_ShutdownNotification = 69,
            k_ECaldafenBaseMethodCode_SetGameProfile = 72,
            k_ECaldafenBaseMethodCode_GetGds = 73,
            k_ECaldafenBaseMethodCode_GetSignin = 74,
            k_ECaldafenBaseMethodCode_RestartAppIfNecessary = 75,
            k_ECaldafenBaseMethodCode_RestartAppIfNecessaryAsync = 76,
            k_ECaldafenBaseMethodCode_OpenExternalUrl = 77,

            ///<summary>Code for (Caldafen_GetCloudSavingPath)</summary>
            k_ECaldafenBaseMethodCode_GetCloudSavingPath = 78,

            k_ECaldafenBaseMethodCode_VietnamAgeRatingNotification = 79,

            k_ECaldafenBaseMethodCode_VietnamOverimmersionNotification = 80,

            k_ECaldafenBaseMethodCode_CloseAllPopups = 81,
            k_ECaldafenBaseMethodCode_InternalSetPlaytimeReport = 96,
            k_ECaldafenBaseMethodCode_InternalOperatorReportPlaytime = 97,
            k_ECaldafenBaseMethodCode_InternalGameExitReportPlaytime = 98,
            k_ECaldafenBaseMethodCode_InternalFileSaveUnsetPlaytime = 99,
            k_ECaldafenBaseMethodCode_InternalFailedPlaytimeTransfers = 100,
            k_ECaldafenBaseMethodCode_InternalOperatorReportConcurrentUser = 101,
            k_ECaldafenBaseMethodCode_InternalServerConfig = 102,
            k_ECaldafenBaseMethodCode_InternalGdsInfo = 103,
            k_ECaldafenBaseMethodCode_InternalGameCheckerLogin = 104,
            k_ECaldafenBaseMethodCode_InternalEldavexLogin = 105,
            k_ECaldafenBaseMethodCode_InternalFunction = 106,
            k_ECaldafenBaseMethodCode_InternalRenewGuidToken = 107,
            k_ECaldafenBaseMethodCode_InternalRenewToken = 108,
            k_ECaldafenBaseMethodCode_InternalTranslateLanguage = 110,
            k_ECaldafenBaseMethodCode_InternalGetGamemeta = 111,
            k_ECaldafenBaseMethodCode_InternalForceRefreshToken = 112,
            k_ECaldafenBaseMethodCode_InternalAccessTokenRenewedToPrivate = 113,
            k_ECaldafenBaseMethodCode_InternalGetTokenToPrivate = 114,
            k_ECaldafenBaseMethodCode_GetEnvPrivate = 115,
            k_ECaldafenBaseMethodCode_GetGameIdPrivate = 116,
            k_ECaldafenBaseMethodCode_GetMemberNoPrivate = 117,
            k_ECaldafenBaseMethodCode_GetPublicIp = 118,
            k_ECaldafenBaseMethodCode_GetTranslateLanguage = 119,
            k_ECaldafenBaseMethodCode_Max = 2147483647,
        };

        #region Custom delegates

        public delegate void OnRestartAppIfNecessaryCallback(ICaldafenCallbackResult callbackResult, ICaldafenRestartAppIfNecessaryOutcome outcome);
        ///<summary>It is called with the Access Token and its expiration time (in seconds) whenever the Token is issued or the Token is renewed.</summary>
        public delegate void OnAccessTokenRenewedCallback(ICaldafenCallbackResult callbackResult, ICaldafenAccessToken token);
        ///<summary>It is called whenever an event occurs in the web view that is no longer displayed because a popup in progress is closed by CloseAllPopups.</summary>
        public delegate void OnOpenExternalUrlCallback(ICaldafenCallbackResult callbackResult);
        ///<summary>It is called whenever the notification_type is OVER_IMMERSION.</summary>
        public delegate void OnOverImmersionNotificationCallback(ICaldafenCallbackResult callbackResult, ICaldafenOverImmersionInfo overImmersion);
        ///<summary>It is called whenever the notification_type is SHUTDOWN.</summary>
        public delegate void OnShutdownNotificationCallback(ICaldafenCallbackResult callbackResult, ICaldafenShutdownInfo shutdown);
        ///<summary>The game uses this information to set the overlay display mode then trigger the Vietnam age-suitable use management notification for users aged below 16.</summary>
        public delegate void OnVietnamAgeRatingNotificationCallback(ICaldafenCallbackResult callbackResult, ICaldafenVietnamAgeRatingInfo ageRatingInfo);
        ///<summary>This callback is called under the following circumstances.
        ///1. When the notification_type is OVER_IMMERSION.
        ///2. When the notification message changes as the play time changes.</summary>
        public delegate void OnVietnamOverimmersionNotificationCallback(ICaldafenCallbackResult callbackResult, ICaldafenVietnamOverimmersionInfo overimmersionInfo);
        #endregion

        #region Interop bridging interfaces

        public readonly struct ICaldafenResult
        {
            public uint MethodCode { get; }
            public uint ResultCode { get; }
            public string ExceptionMessage { get; }

            public ICaldafenResult(uint methodCode, uint resultCode, string exceptionMessage)
            {
                MethodCode = methodCode;
                ResultCode = resultCode;
                ExceptionMessage = exceptionMessage;
            }
            /// <summary>
            /// Only code 0 counts as success; every other value, including unknown native codes,
            /// counts as failure.
            /// </summary>
            public bool IsSuccessful => ResultCode == (uint)ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_Success;
            /// <summary>
            /// Keeps the original method and result codes and replaces only the message, so the
            /// failure still reports its native cause.
            /// </summary>
            public ICaldafenResult WithManagedExceptionMsg(string exceptionMessage)
            {
                return new ICaldafenResult(this.MethodCode, this.ResultCode, exceptionMessage);
            }
            /// <summary>
            /// Replaces the result code with ManagedException (254) as well as the message, marking
            /// the failure as raised in managed code.
            /// </summary>
            public ICaldafenResult WithManagedExceptionMsgAndCode(string exceptionMessage)
            {
                return new ICaldafenResult(this.MethodCode, Convert.ToUInt32(ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_ManagedException), exceptionMessage);
            }
           public override string ToString()
            {
                return $"ICaldafenResult[MethodCode={MethodCode},\nResultCode={ResultCode},\nExceptionMessage={ExceptionMessage}]";
            }
        }

        public readonly struct ICaldafenCallbackResult
        {
            public ICaldafenResult Result { get; }
            public string ErrorMessage { get; }
            public int ExternalError { get; }

            public ICaldafenCallbackResult(ICaldafenResult result, string errorMessage, int externalError)
            {
                Result = result;
                ErrorMessage = errorMessage;
                ExternalError = externalError;
            }

            public ICaldafenCallbackResult WithManagedExceptionMsg(string exceptionMessage)
            {
                return new ICaldafenCallbackResult(Result.WithManagedExceptionMsg(exceptionMessage), this.ErrorMessage, this.ExternalError);
            }
            public ICaldafenCallbackResult WithManagedExceptionMsgAndCode(string exceptionMessage)
            {
                return new ICaldafenCallbackResult(Result.WithManagedExceptionMsgAndCode(exceptionMessage), this.ErrorMessage, this.ExternalError);
            }
            public override string ToString()
            {
                return $"ICaldafenCallbackResult[Result={Result},\nErrorMessage={ErrorMessage},\nExternalError={ExternalError}]";
            }
        }

        ///<summary>ICaldafenRestartAppIfNecessaryOutcome is the result of Base.Caldafen_RestartAppIfNecessary.
        ///Indicates whether the game needs to restart.</summary>
        public readonly struct ICaldafenRestartAppIfNecessaryOutcome
        {
            ///<summary>Indicates whether a restart is required. In this case, the game must be restarted by its launcher.</summary>
            public bool IsRestartRequired { get; }

            public ICaldafenRestartAppIfNecessaryOutcome(bool isRestartRequired)
            {
                IsRestartRequired = isRestartRequired;
            }

            public override string ToString()
            {
                return $"ICaldafenRestartAppIfNecessaryOutcome[IsRestartRequired={IsRestartRequired}]";
            }
        }

        ///<summary>ICaldafenAccessToken is the callback result for the Base.Caldafen_AccessTokenRenewed method.
        ///Contains the Access Token and its time to live(TTL), in seconds.</summary>
        public readonly struct ICaldafenAccessToken
        {
            ///<summary>A string containing everything to authenticate the client with.</summary>
            public string AccessToken { get; }
            ///<summary>A value that represents time to live(TTL), in seconds.</summary>
            public int ExpireIn { get; }

            public ICaldafenAccessToken(string accessToken, int expireIn)
            {
                AccessToken = accessToken;
                ExpireIn = expireIn;
            }

            public override string ToString()
            {
                return $"ICaldafenAccessToken[AccessToken={AccessToken},\nExpireIn={ExpireIn}]";
            }
        }

        ///<summary>ICaldafenUser is the CALDAFEN user information required for login.
        ///This information identifies the CALDAFEN user using the game.
        ///This is important so that the publisher server can match the game's users with the corresponding CALDAFEN user.
        ///Publishers should identify users by USER_NO. This number may be changed by the publisher's policy, but it's a number that represents users uniquely and doesn't change.
        ///USER_ID or NICKNAME are not numbers that represent users uniquely, so it shouldn't be used.
        ///USER_ID is fixed after initial creation but USER_NO may change over time at the developer’s request.
        ///If you use token, there is no problem because the user MEMBER_NO is fixed when authenticating token. Game developers should consider this aspect when developing services.
        ///USER_ID is a unique number identifying a user, but its data type is 64 bit.So if you use USER_ID as Int32 in C/C++, the number may be converted into an undesired number because of overflow.
        ///Care should be taken when using that. (USER_ID as type Int64, Number in JavaScript)</summary>
        public readonly struct ICaldafenUser
        {
            ///<summary>Nickname of CALDAFEN user.</summary>
            public string NickName { get; }
            ///<summary>CALDAFEN user identification number that represents a user uniquely and the number does not change during the service period. USER_ID is created when the CALDAFEN user signs up and is fixed afterwards.</summary>
            public ulong UserId { get; }

            public ICaldafenUser(string nickName, ulong userId)
            {
                NickName = nickName;
                UserId = userId;
            }

            public override string ToString()
            {
                return $"ICaldafenUser[NickName={NickName},\nUserId={UserId}]";
            }
        }

        ///<summary>ICaldafenGds contains the information reported for confirming the user's age and restricting the period of playing for minors.</summary>
        public readonly struct ICaldafenGds
        {
            ///<summary>Default GDS setting is used. Nation and Regulation will be empty.</summary>
            public bool IsDefault { get; }
            ///<summary>Country code. Includes country code with the KR-K․NN or KR-A․NN format in Korea. (NN means age.)</summary>
            public string Nation { get; }
            ///<summary>GDS policy code on age and age. Includes the value of game rating with the KR-G․NN format in Korea. (NN means age.)</summary>
            public string Regulation { get; }
            ///<summary>Time zone that should be applied for the regulation. It is defined in the regulation. If there is no definition, the time information that it uses as a starting point in the offset value.</summary>
            public string Timezone { get; }
            ///<summary>Time information that is applied after UTC in the form of minutes. e.g) UTC+9=540</summary>
            public int UtcOffset { get; }
            ///<summary>Language of user's data source.</summary>
            public string Lang { get; }

            public ICaldafenGds(bool isDefault, string nation, string regulation, string timezone, int utcOffset, string lang)
            {
                IsDefault = isDefault;
                Nation = nation;
                Regulation = regulation;
                Timezone = timezone;
                UtcOffset = utcOffset;
                Lang = lang;
            }

            public override string ToString()
            {
                return $"ICaldafenGds[IsDefault={IsDefault},\nNation={Nation},\nRegulation={Regulation},\n" +
                    $"Timezone={Timezone},\nUtcOffset={UtcOffset},\nLang={Lang}]";
            }
        }

        
        ///<summary>ICaldafenInitializeParam is the CALDAFEN initialization parameter required for game integration.</summary>
        public struct ICaldafenInitializeParam
        {
            ///<summary>The SHOP_KEY given by your shop manager.</summary>
            public string ShopKey { get; set; }
            ///<summary>Main window handle of the game (must be specified as 0 if UI is not available).</summary>
            public IntPtr MainWndHandle { get; set; }

        }

        ///<summary>ICaldafenRestartAppIfNecessaryParam is the CALDAFEN initialization parameter required for automatically update and restart.</summary>
        public struct ICaldafenRestartAppIfNecessaryParam
        {
            ///<summary>sandbox, development, review, production</summary>
            public string Environment { get; set; }
            ///<summary>The GAME_ID given by your shop manager.</summary>
            public string GameId { get; set; }
            ///<summary>The APP_KEY of the "Environment" given by your CALDAFEN contact.</summary>
            public string AppKey { get; set; }
            ///<summary>Maximum time to wait in milliseconds.</summary>
            public uint WaitTimeMilliSec { get; set; }
            ///<summary>Indicates whether to execute the CALDAFEN launcher regardless of the update result.</summary>
            public bool LaunchCaldafenLauncher { get; set; }
            ///<summary>Supports CALDAFEN standalone(default) or Google ("GooglePlay") as platform</summary>
            public string PlatformName { get; set; }
        }

        ///<summary>Signin information confirmed from the CALDAFEN sign-up page.</summary>
        public readonly struct ICaldafenSignin
        {
            ///<summary>person name verification</summary>
            public bool IsPersonVerified { get; }
            ///<summary>Email verification</summary>
            public bool IsEmailVerified { get; }
            ///<summary>Country code</summary>
            public string RegisteredCountryCode { get; }
            ///<summary>S : Support Store E : Email code G : Google code F : FACEBOOK code A : APPLE code</summary>
            public string ProviderCode { get; }
            ///<summary>AD_OWNER : Admin AD_GESTER : Guest user AD_MEMBER : Email authenticated user GS_MEMBER : Support store login user GAME_SERVER_USER : Game server user ST_DEVELOPER : Developer ST_MEMBER : CALDAFEN general user</summary>
            public int AccountType { get; }

            public ICaldafenSignin(bool isPersonVerified, bool isEmailVerified, string registrationCountryCode, string providerCode, int accountType)
            {
                IsPersonVerified = isPersonVerified;
                IsEmailVerified = isEmailVerified;
                RegisteredCountryCode = registrationCountryCode;
                ProviderCode = providerCode;
                AccountType = accountType;
            }

            public override string ToString()
            {
                return $"ICaldafenSignin[IsPersonVerified={IsPersonVerified},\nIsEmailVerified={IsEmailVerified},\n" +
                    $"RegisteredCountryCode={RegisteredCountryCode},\nProviderCode={ProviderCode},\nAccountType={AccountType}]";
            }
        }

        ///<summary>Notification information for the callback to be called when delivered in over-immersion situation.</summary>
        public readonly struct ICaldafenOverImmersionInfo
        {
            ///<summary>Notification message that the localized over-immersion situation will be noticed.(UTF-8)</summary>
            public string Msg { get; }
            ///<summary>Elapsed hours ({timeElapsedHourValue}).</summary>
            public int ElapsedHours { get; }
            ///<summary>Player play time in seconds from when the notification in overimmersion situation is delivered.</summary>
            public int ExposureTime { get; }

            public ICaldafenOverImmersionInfo(string msg, int elapsedHours, int exposureTime)
            {
                Msg = msg;
                ElapsedHours = elapsedHours;
                ExposureTime = exposureTime;
            }

            public override string ToString()
            {
                return $"ICaldafenOverImmersionInfo[Msg={Msg},\nElapsedHours={ElapsedHours},\nExposureTime={ExposureTime}]";
            }
        }
        ///<summary>Notification information for the callback to be called when NotificationType is SHUTDOWN,
        ///which provides an integrated gametime notification service for users(under 16 years old only) connected to the CALDAFEN Launcher.</summary>
        public readonly struct ICaldafenShutdownInfo
        {
            ///<summary>A notification message to notify that is over-immersed or approaching offline status.</summary>
            public string Msg { get; }
            ///<summary>The total play time in seconds accumulated since the user logged on.</summary>
            public int ExposureTime { get; }
            ///<summary>The amount of time in minutes left until the game is automatically closed.</summary>
            public int InadvanceMinutes { get; }

            public ICaldafenShutdownInfo(string msg, int exposureTime, int inadvanceMinutes)
            {
                Msg = msg;
                ExposureTime = exposureTime;
                InadvanceMinutes = inadvanceMinutes;
            }

            public override string ToString()
            {
                return $"ICaldafenShutdownInfo[Msg={Msg},\nExposureTime={ExposureTime},\nInadvanceMinutes={InadvanceMinutes}]";
            }
        }

        ///<summary>ICaldafenVietnamAgeRatingInfo is the callback result for the Base.Caldafen_VietnamAgeRatingNotification function.
        ///Contains information delivered from the notification. The user without the ageRating confirmed from CALDAFEN sign-up will be under the 16-year-old age rating.</summary>
        public readonly struct ICaldafenVietnamAgeRatingInfo
        {
            ///<summary>Overlay display mode. (ECaldafenOverlayMode)</summary>
            public int OverlayMode { get; }
            ///<summary>Overlay icon type.</summary>
            public int OverlayType { get; }
            ///<summary>Overlay icon scale.</summary>
            public float OverlayScale { get; }
            ///<summary>Overlay icon opacity.</summary>
            public float OverlayOpacity { get; }
            ///<summary>Display age rating group. The criteria for 13-16-year-old age rating group is the age rating attribute information that the user has.</summary>
            public int AgeRating { get; }
            ///<summary>Message deliverd to the users according to the age rating. ({notice_message_upto16})</summary>
            public string Msg { get; }
            ///<summary>X coordinate of overlay icon.</summary>
            public float DisplayPositionX { get; }
            ///<summary>Y coordinate of overlay icon.</summary>
            public float DisplayPositionY { get; }
            ///<summary>Pre-set language. It returns the value that corresponds to the locale defined in ECaldafenLocale.</summary>
            public string Language { get; }

            public ICaldafenVietnamAgeRatingInfo(int overlayMode, int overlayType, 
                                              float overlayScale, float overlayOpacity, 
                                              int ageRating, string msg, 
                                              float displayPositionX, float displayPositionY, 
                                              string language)
            {
                OverlayMode = overlayMode;
                OverlayType = overlayType;
                OverlayScale = overlayScale;
                OverlayOpacity = overlayOpacity;
                AgeRating = ageRating;
                Msg = msg;
                DisplayPositionX = displayPositionX;
                DisplayPositionY = displayPositionY;
                Language = language;
            }

            public override string ToString()
            {
                return $"ICaldafenVietnamAgeRatingInfo[OverlayMode={OverlayMode},\nOverlayType={OverlayType},\n" +
                    $"OverlayScale={OverlayScale},\nOverlayOpacity={OverlayOpacity},\nAgeRating={AgeRating},\n" +
                    $"Msg={Msg},\nDisplayPositionX={DisplayPositionX},\nDisplayPositionY={DisplayPositionY},\nLanguage={Language}]";
            }
        }

        ///<summary>ICaldafenVietnamOverimmersionInfo is the callback result for the Base.Caldafen_VietnamOverimmersionNotification function. Contains information delivered from the over-immersion notification. In this notification the user without the ageRating confirmed from the CALDAFEN sign-up is under the 16-year-old age rating.</summary>
        public readonly struct ICaldafenVietnamOverimmersionInfo
        {
            ///<summary>Overlay display mode. (ECaldafenOverlayMode)</summary>
            public int OverlayMode { get; }
            ///<summary>Overlay icon type.</summary>
            public int OverlayType { get; }
            ///<summary>Overlay icon scale.</summary>
            public float OverlayScale { get; }
            ///<summary>Overlay icon opacity.</summary>
            public float OverlayOpacity { get; }
            ///<summary>Display age rating group. The criteria for 13-16-year-old age rating group is the age rating attribute information that the user has.</summary>
            public int AgeRating { get; }
            ///<summary>Notification message ({timeElapsedHourValue}).</summary>
            public string Msg { get; }
            ///<summary>Styled notification message. ({timeElapsedHourValue}) {exposureTimeValue}.</summary>
            public string StyledMsg { get; }
            ///<summary>Elapsed minutes.</summary>
            public int ElapsedMinutes { get; }
            ///<summary>Player play time in seconds from when the notification in overimmersion situation is delivered.</summary>
            public int ExposureTime { get; }
            ///<summary>Animation time of the notification message appearing when the overlay icon is clicked.</summary>
            public float ExpandAnimationTime { get; }
            ///<summary>X coordinate of overlay icon.</summary>
            public float DisplayPositionX { get; }
            ///<summary>Y coordinate of overlay icon.</summary>
            public float DisplayPositionY { get; }
            ///<summary>Pre-set language. It returns the value that corresponds to the locale defined in ECaldafenLocale.</summary>
            public string Language { get; }

            public ICaldafenVietnamOverimmersionInfo(int overlayMode, int overlayType, 
                                                  float overlayScale, float overlayOpacity, 
                                                  int ageRating, string msg, string styledMsg, 
                                                  int elapsedMinutes, int exposureTime, 
                                                  float expandAnimationTime, 
                                                  float displayPositionX, float displayPositionY, 
                                                  string language)
            {
                OverlayMode = overlayMode;
                OverlayType = overlayType;
                OverlayScale = overlayScale;
                OverlayOpacity = overlayOpacity;
                AgeRating = ageRating;
                Msg = msg;
                StyledMsg = styledMsg;
                ElapsedMinutes = elapsedMinutes;
                ExposureTime = exposureTime;
                ExpandAnimationTime = expandAnimationTime;
                DisplayPositionX = displayPositionX;
                DisplayPositionY = displayPositionY;
                Language = language;
            }

            public override string ToString()
            {
                return $"ICaldafenVietnamOverimmersionInfo[OverlayMode={OverlayMode},\nOverlayType={OverlayType},\n" +
                    $"OverlayScale={OverlayScale},\nOverlayOpacity={OverlayOpacity},\nAgeRating={AgeRating},\n" +
                    $"Msg={Msg},\nStyledMsg={StyledMsg},\nElapsedMinutes={ElapsedMinutes},\nExposureTime={ExposureTime},\n" +
                    $"ExpandAnimationTime={ExpandAnimationTime},\nDisplayPositionX={DisplayPositionX},\n" +
                    $"DisplayPositionY={DisplayPositionY},\nLanguage={Language}]";
            }
        }

        ///<summary>ICaldafenSetGameProfileParam is to be used when the game can provide the information to be reported as statistics.</summary>
        public struct ICaldafenSetGameProfileParam
        {
            ///<summary>Game character world ID or a similar type used to categorize the characters.</summary>
            public string WorldId { get; set; }
            ///<summary>Character ID managed on game server.</summary>
            public long CharacterNo { get; set; }
        }

        #endregion

        /// <summary>
        /// Builds a native parameter object from initParam, field by field, and asks the native
        /// library whether the game must be restarted through its launcher. The answer arrives
        /// through onFinished, which is invoked from Caldafen_RunCallback or
        /// Caldafen_RunCallbackWithTimeout.
        /// </summary>
        public static void Caldafen_RestartAppIfNecessary(ICaldafenRestartAppIfNecessaryParam initParam, OnRestartAppIfNecessaryCallback onFinished)
        {
            // Declared outside the try so the finally block can destroy it; if CreateParamAs
            // throws, it is still the default handle when Destroy runs.
            BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw> paramHandle = default;
            try
            {
                paramHandle = BaseInteropV2.CreateParamAs<BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw>(ECaldafenBaseTypeKind.k_ECaldafenBaseTypeKind_RestartAppIfNecessaryParam);

                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetEnvironment(paramHandle, initParam.Environment);
                    
                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetGameId(paramHandle, initParam.GameId);
                    
                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetAppKey(paramHandle, initParam.AppKey);
                    
                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetWaitTimeMilliSec(paramHandle, initParam.WaitTimeMilliSec);
                    
                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetLaunchCaldafenLauncher(paramHandle, initParam.LaunchCaldafenLauncher);
                    
                BaseInteropV2.ICaldafenRestartAppIfNecessaryParamRaw.SetPlatformName(paramHandle, initParam.PlatformName);

                // With a callback, a wrapper is created and its CallerIdentifier is passed through
                // native code so the shared static raw callback can route the result back to this
                // delegate. Without one, the native call still runs with a null callback and zero
                // identifier, so the outcome is lost.
                if (onFinished != null)
                {
                    var callbackWrapper = new BaseInteropV2.OnRestartAppIfNecessaryCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_RestartAppIfNecessary(paramHandle, BaseInteropV2.s_onRestartAppIfNecessaryRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_RestartAppIfNecessary(paramHandle, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                // Managed exceptions are reported through the same callback instead of being
                // thrown, so callers handle every failure in one place. The outcome is default,
                // meaning IsRestartRequired is false; check the callback result before trusting
                // it. With no callback the exception is swallowed.
                if (onFinished != null)
                {
                    // The Async method code is reported here, not the synchronous
                    // RestartAppIfNecessary code, because this path always completes through a
                    // callback.
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_RestartAppIfNecessaryAsync), e), default);
                }
            }
            finally
            {
                // The param handle is destroyed after the native call returns, whether it
                // succeeded or threw, so the native side must have finished reading the parameters
                // synchronously by then.
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramHandle);
            }
        }

        /// <summary>
        /// Initializes with no parameter object, passing a zero pointer to the native side, so no
        /// shop key or window handle is supplied.
        /// </summary>
        public static ICaldafenResult Caldafen_Initialize()
        {
            try
            {
                // Every exception is converted into an ICaldafenResult carrying the BaseInitialize
                // method code, so this method never throws to the game.
                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_Initialize(IntPtr.Zero)));
            } catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_BaseInitialize), e);
            }
            
        }
        /// <summary>
        /// Initializes from a native parameter object that is always destroyed in finally, whether
        /// initialization succeeded or failed.
        /// </summary>
        public static ICaldafenResult Caldafen_Initialize(ICaldafenInitializeParam initParam)
        {
            BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenInitializeParamRaw> paramHandle = default;
            try
            {
                paramHandle = BaseInteropV2.CreateParamAs<BaseInteropV2.ICaldafenInitializeParamRaw>(ECaldafenBaseTypeKind.k_ECaldafenBaseTypeKind_InitializeParam);

                // A null ShopKey is sent as an empty string so the native setter never receives a
                // null string.
                BaseInteropV2.ICaldafenInitializeParamRaw.SetShopKey(paramHandle, initParam.ShopKey ?? string.Empty);
                    
                BaseInteropV2.ICaldafenInitializeParamRaw.SetMainWndHandle(paramHandle, initParam.MainWndHandle);

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_Initialize(paramHandle)));
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_BaseInitialize), e);
            } finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramHandle);
            }
        }
        /// <summary>
        /// Shuts down the native library and drops all pending managed callbacks; call it after the
        /// last Caldafen_RunCallback.
        /// </summary>
        public static ICaldafenResult Caldafen_Uninitialize()
        {
            try
            {
                // While this flag is set, callbacks arriving during native shutdown are meant to
                // be dropped instead of dispatched into a container that is about to be cleared;
                // the finally block always resets it so a later Initialize can receive callbacks
                // again.
                BaseCommon.ICallbackObject.discardingCallbacks = true;
                var result = BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_Uninitialize()));
                // The callback container is cleared only after the native uninitialize returns, so
                // wrappers registered for pending async calls stay reachable until the native side
                // has stopped using their identifiers. If the native call throws, this line is
                // skipped and the registered wrappers remain.
                BaseCommon.ICallbackObject.callbackContainer.Clear();
                return result;
            } catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_BaseUninitialize), e);
            } finally
            {
                // Runs on success and on exception alike; leaving the flag true would silently
                // discard every callback after the next Caldafen_Initialize.
                BaseCommon.ICallbackObject.discardingCallbacks = false;
            }
        }
        ///<summary>Calls the callback function for the Async method, executes the message loop, and waits for a callback containing the async result value.</summary>
        public static void Caldafen_RunCallback()
        {
            // Pending async callbacks, such as token renewal and notifications, are delivered only
            // from inside this call, on the calling thread, so the game must call it regularly.
            BaseInteropV2.Caldafen_RunCallback();
        }
        /// <summary>
        /// Like Caldafen_RunCallback, but waits for at most timeoutMillisec milliseconds.
        /// </summary>
        public static void Caldafen_RunCallbackWithTimeout(uint timeoutMillisec)
        {
            BaseInteropV2.Caldafen_RunCallbackWithTimeout(timeoutMillisec);
        }

        /// <summary>
        /// length is the buffer capacity handed to native code. The StringBuilder is sized to
        /// match, so a token longer than length characters is not returned in full. On an
        /// exception, accessToken stays empty.
        /// </summary>
        public static ICaldafenResult Caldafen_GetAccessToken(ref string accessToken, uint length)
        {
            accessToken = string.Empty;

            try
            {
                // Casting a uint above int.MaxValue gives a negative capacity, which makes the
                // StringBuilder constructor throw; the catch then turns this into a
                // managed-exception result.
                StringBuilder accessTokenSb = new StringBuilder((int)length);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_GetAccessToken(accessTokenSb, length));

                // The text is copied out before the result handle is marshalled and destroyed, so
                // the token is returned even when the result reports failure; check IsSuccessful
                // before using it.
                accessToken = accessTokenSb.ToString();

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_GetAccessToken), e);
            }
        }
        /// <summary>
        /// Registers a callback that is invoked when a token is issued or renewed. Passing null
        /// still makes the native call, but without any managed receiver.
        /// </summary>
        public static void Caldafen_AccessTokenRenewed(OnAccessTokenRenewedCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnAccessTokenRenewedCallbackWrapper callbackWrapper = new BaseInteropV2.OnAccessTokenRenewedCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_AccessTokenRenewed(IntPtr.Zero, BaseInteropV2.s_onAccessTokenRenewedRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_AccessTokenRenewed(IntPtr.Zero, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                // A failure to register is delivered through the callback with a default token,
                // whose AccessToken is null and ExpireIn is 0.
                if(onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_AccessTokenRenewed), e), default);
                }
            }
        }
        /// <summary>
        /// Always resets user first, so a stale value from an earlier call never survives a
        /// failure.
        /// </summary>
        public static ICaldafenResult Caldafen_GetUser(ref ICaldafenUser user)
        {
            user = default;

            try
            {
                // The native call returns two separate handles, one for the result and one for the
                // user; each is wrapped and released on its own.
                var originalResult = BaseInteropV2.Caldafen_GetUser(out var userRaw);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(originalResult);
                var userRaw_wrapper = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenUserRaw>(userRaw);

                var result = BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
                // The user handle is checked separately from the result, because on failure the
                // native call may return no user object; in that case the caller gets the default
                // ICaldafenUser set above (null NickName, UserId 0) together with the failure result.
                if (userRaw_wrapper.IsValid)
                {
                    user = BaseInteropV2.MarshalUserAndDestroyHandleIfNeed(userRaw_wrapper);
                }

                return result;
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_GetUser), e);
            }
        }

        public static ICaldafenResult Caldafen_GetGds(ref ICaldafenGds gds)
        {
            gds = default;

            try
            {
                var originalResult = BaseInteropV2.Caldafen_GetGds(out var gdsRaw);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(originalResult);
                var gdsRaw_wrapper = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenGdsRaw>(gdsRaw);

                var result = BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
                // As with GetUser, an invalid GDS handle leaves gds at its default, so IsDefault
                // is false and every string is null, not empty.
                if (gdsRaw_wrapper.IsValid)
                {
                    gds = BaseInteropV2.MarshalGdsAndDestroyHandleIfNeed(gdsRaw_wrapper);
                }

                return result;
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_GetGds), e);
            }
        }
        public static ICaldafenResult Caldafen_GetSignin(ref ICaldafenSignin signin)
        {
            signin = default;

            try
            {
                var originalResult = BaseInteropV2.Caldafen_GetSignin(out var signinRaw);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(originalResult);
                var signinRaw_wrapper = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenSigninRaw>(signinRaw);

                // Unlike GetUser and GetGds, the signin handle is marshalled before the result
                // handle. Both handles are read independently, so the order has no effect on the
                // returned values, but keep each handle marshalled exactly once.
                if (signinRaw_wrapper.IsValid)
                {
                    signin = BaseInteropV2.MarshalSigninAndDestroyHandleIfNeed(signinRaw_wrapper);
                }

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_GetSignin), e);
            }
        }

        /// <summary>
        /// Uses the same buffer rules as Caldafen_GetAccessToken: length caps the path the native side
        /// may write, and the path is left empty if an exception occurs.
        /// </summary>
        public static ICaldafenResult Caldafen_GetCloudSavingPath(ref string cloudSavingPath, uint length)
        {
            cloudSavingPath = string.Empty;

            try
            {
                StringBuilder cloudSavingPathSb = new StringBuilder((int)length);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_GetCloudSavingPath(cloudSavingPathSb, length));

                cloudSavingPath = cloudSavingPathSb.ToString();

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_GetCloudSavingPath), e);
            }
        }

        /// <summary>
        /// Kept for older callers; it maps the enum to a language string and then uses the same
        /// native call as Caldafen_SetLanguageEx.
        /// </summary>
        [Obsolete("Use Caldafen_SetLanguageEx(string language) instead.", false)]
        public static ICaldafenResult Caldafen_SetLanguage(ECaldafenLocale language)
        {
            try
            {
                var languageString = LocaleToString(language);

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_SetLanguage(languageString)));
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_SetLanguage), e);
            }
        }

        /// <summary>
        /// The language string goes to the native side unchanged, with no null substitution here,
        /// unlike the shop key and the URL.
        /// </summary>
        public static ICaldafenResult Caldafen_SetLanguageEx(string language)
        {
            try
            {
                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_SetLanguage(language)));
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_SetLanguage), e);
            }
        }
        /// <summary>
        /// Maps each locale to the lowercase code the native side expects, for example ZhCn becomes
        /// "zh-cn". Invalid, Max and any out-of-range value fall back to "system", so callers never
        /// send an unknown code.
        /// </summary>
        private static string LocaleToString(ECaldafenLocale language)
        {

            switch(language)
            {
                case ECaldafenLocale.k_ECaldafenLocale_En:
                    return "en";
                case ECaldafenLocale.k_ECaldafenLocale_Ko:
                    return  "ko";
                case ECaldafenLocale.k_ECaldafenLocale_Ja:
                    return  "ja";
                case ECaldafenLocale.k_ECaldafenLocale_ZhCn:
                    return  "zh-cn";
                case ECaldafenLocale.k_ECaldafenLocale_ZhTw:
                    return  "zh-tw";
                case ECaldafenLocale.k_ECaldafenLocale_De:
                    return  "de";
                case ECaldafenLocale.k_ECaldafenLocale_Fr:
                    return  "fr";
                case ECaldafenLocale.k_ECaldafenLocale_Es:
                    return  "es";
                case ECaldafenLocale.k_ECaldafenLocale_Pt:
                    return  "pt";
                case ECaldafenLocale.k_ECaldafenLocale_Th:
                    return  "th";
                case ECaldafenLocale.k_ECaldafenLocale_Vi:
                    return  "vi";
                case ECaldafenLocale.k_ECaldafenLocale_System:
                    return  "system";
                case ECaldafenLocale.k_ECaldafenLocale_Invalid:
                case ECaldafenLocale.k_ECaldafenLocale_Max:
                default:
                    return  "system";
            };
        }

        /// <summary>
        /// WorldId is passed unchanged, even when it is null, and the parameter object is always
        /// destroyed in finally.
        /// </summary>
        public static ICaldafenResult Caldafen_SetGameProfile(ICaldafenSetGameProfileParam gameProfile)
        {
            BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenSetGameProfileParamRaw> paramHandle = default;
            try
            {
                paramHandle = BaseInteropV2.CreateParamAs<BaseInteropV2.ICaldafenSetGameProfileParamRaw>(ECaldafenBaseTypeKind.k_ECaldafenBaseTypeKind_SetGameProfileParam);

                BaseInteropV2.ICaldafenSetGameProfileParamRaw.SetWorldId(paramHandle, gameProfile.WorldId);
                    
                BaseInteropV2.ICaldafenSetGameProfileParamRaw.SetCharacterNo(paramHandle, gameProfile.CharacterNo);
                    
                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_SetGameProfile(paramHandle)));
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_SetGameProfile), e);
            } finally
            {
                BaseInteropV2.ICaldafenTypeBaseRaw.Destroy(paramHandle);
            }
        }

        /// <summary>
        /// The notification registration pattern: with a callback, a wrapper's identifier routes
        /// native events back to onFinished; with null, the native side is still called but has no
        /// managed receiver. Registration exceptions are reported through the callback with default
        /// info.
        /// </summary>
        public static void Caldafen_OverImmersionNotification(OnOverImmersionNotificationCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnOverImmersionNotificationCallbackWrapper callbackWrapper = new BaseInteropV2.OnOverImmersionNotificationCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_OverImmersionNotification(IntPtr.Zero, BaseInteropV2.s_onOverImmersionNotificationRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_OverImmersionNotification(IntPtr.Zero, null, IntPtr.Zero);
                }
            }
            catch(Exception e)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_OverImmersionNotification), e), default);
                }
            }
        }

        /// <summary>
        /// Follows the same registration pattern as Caldafen_OverImmersionNotification, using the
        /// ShutdownNotification method code on failure.
        /// </summary>
        public static void Caldafen_ShutdownNotification(OnShutdownNotificationCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnShutdownNotificationCallbackWrapper callbackWrapper = new BaseInteropV2.OnShutdownNotificationCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_ShutdownNotification(IntPtr.Zero, BaseInteropV2.s_onShutdownNotificationRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_ShutdownNotification(IntPtr.Zero, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_ShutdownNotification), e), default);
                }
            }
        }
        /// <summary>
        /// Follows the same registration pattern; on failure ageRatingInfo is default, so
        /// OverlayMode is 0 and Msg is null.
        /// </summary>
        public static void Caldafen_VietnamAgeRatingNotification(OnVietnamAgeRatingNotificationCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnVietnamAgeRatingNotificationCallbackWrapper callbackWrapper = new BaseInteropV2.OnVietnamAgeRatingNotificationCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_VietnamAgeRatingNotification(IntPtr.Zero, BaseInteropV2.s_onVietnamAgeRatingNotificationRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_VietnamAgeRatingNotification(IntPtr.Zero, null, IntPtr.Zero);

                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_VietnamAgeRatingNotification), e), default);
                }
            }
        }

        /// <summary>
        /// Follows the same registration pattern, using the VietnamOverimmersionNotification method
        /// code on failure.
        /// </summary>
        public static void Caldafen_VietnamOverimmersionNotification(OnVietnamOverimmersionNotificationCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnVietnamOverimmersionNotificationCallbackWrapper callbackWrapper = new BaseInteropV2.OnVietnamOverimmersionNotificationCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_VietnamOverimmersionNotification(IntPtr.Zero, BaseInteropV2.s_onVietnamOverimmersionNotificationRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_VietnamOverimmersionNotification(IntPtr.Zero, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_VietnamOverimmersionNotification), e), default);
                }
            }
        }

        /// <summary>
        /// A null url is sent as an empty string. This callback type has no payload, so the failure
        /// path passes only the result.
        /// </summary>
        public static void Caldafen_OpenExternalUrl(string url, OnOpenExternalUrlCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    BaseInteropV2.OnOpenExternalUrlCallbackWrapper callbackWrapper = new BaseInteropV2.OnOpenExternalUrlCallbackWrapper(onFinished);
                    BaseInteropV2.Caldafen_OpenExternalUrl(url ?? string.Empty, BaseInteropV2.s_onOpenExternalUrlRaw, callbackWrapper.CallerIdentifier);
                }
                else
                {
                    BaseInteropV2.Caldafen_OpenExternalUrl(url ?? string.Empty, null, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                if (onFinished != null)
                {
                    onFinished(BaseUtil.CreateManagedCallbackResultV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_OpenExternalUrl), e));
                }
            }
        }

        /// <summary>
        /// Uses the same buffer rules as Caldafen_GetAccessToken, with the BaseGetVersion method code
        /// on failure.
        /// </summary>
        public static ICaldafenResult Caldafen_GetVersion(ref string version, uint length)
        {
            version = string.Empty;

            try
            {
                StringBuilder versionSb = new StringBuilder((int)length);

                var resultRaw = new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_GetVersion(versionSb, length));

                version = versionSb.ToString();

                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(resultRaw);
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_BaseGetVersion), e);
            }
        }

        /// <summary>
        /// Only the status result is returned; events from webviews closed by this call are
        /// reported through any earlier OpenExternalUrl callback.
        /// </summary>
        public static ICaldafenResult Caldafen_CloseAllPopups()
        {
            try
            {
                return BaseInteropV2.MarshalResultAndDestroyHandleIfNeed(new BaseInteropV2.NativeHandle<BaseInteropV2.ICaldafenResultRaw>(BaseInteropV2.Caldafen_CloseAllPopups()));
            }
            catch (Exception e)
            {
                return BaseUtil.CreateManagedExceptionV2("BaseSDK_NET", Convert.ToUInt32(ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_CloseAllPopups), e);
            }
        }
    };
#pragma warning restore CS1591
}

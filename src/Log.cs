using Caldafen.PCSDK.Interop;
using System;

namespace Caldafen.PCSDK
{
    /// <summary>
    /// Entry points for the Log module. Each one wraps the native call in try/catch so a managed
    /// exception comes back as a Result or callback instead of propagating to the game.
    /// </summary>
    public static class Log
    {
        #region enum

        /// <summary>
        /// Each value is reported as the method id when a managed exception is turned into a
        /// result. Renumbering changes what callers see for a failure.
        /// </summary>
        public enum LogSDKMethod : int
        {
            INITIALIZE = 1,
            UNINITIALIZE = 2,
            GET_VERSION = 5,

            SEND = 80,              // 로그 서버로 로그 전송

        }

        /// <summary>
        /// Values after an explicit number are implicit. ALREADY_INITIALIZED is 18 and
        /// NOT_SUPPORTED_COUNTRY is 31. Inserting or reordering a member shifts every value after
        /// it.
        /// </summary>
        public enum LogSDKResultCode : int
        {
            // 기본
            SUCCESS = 0,
            FAIL = 1,
            INVALID_CONFIG = 2,
            INVALID_LOG_LEVEL = 3,
            INVALID_LOG_PATH = 4,
            INVALID_PARAM = 5,
            BASE_NOT_INITIALIZED = 16,
            NOT_INITIALIZED = 17,
            /// <summary>
            /// Implicit numbering continues from NOT_INITIALIZED = 17, so this member is 18.
            /// </summary>
            ALREADY_INITIALIZED,
            INVALID_ACCESS_TOKEN,
            NULL_TOKEN_ENTITY,
            NULL_ENTITY,
            HTTP_ERROR,
            RESPONSE_ERROR,
            RESPONSE_INVALID_CODE,
            RESPONSE_VALUE_IS_NULL,
            RESPONSE_INVALID_VALUE_FORMAT,
            LOG_81PLUG_ERROR,
            UPDATE_81PLUG_FEED_ERROR,
            ASYNC_OPERATION_IN_PROGRESS,
            BASE_UNINITIALIZED,
            NOT_SUPPORTED_COUNTRY,

            // DLL INTERNAL
            PCSDK_DLL_NOT_FOUND = 251,
            /// <summary>
            /// NOT_IMPLEMENTED is 252, UNMANAGED_EXCEPTION is 253 and MANAGED_EXCEPTION is 254.
            /// UNKNOWN_ERROR stays pinned at 255 even if this run changes.
            /// </summary>
            NOT_IMPLEMENTED,
            UNMANAGED_EXCEPTION,
            MANAGED_EXCEPTION,
            UNKNOWN_ERROR = 255,

            // LogSDK Native Internal Start
            LOCAL_DB_CREATE_WORKING_DIRECTORY_FAILED = 80,
            /// <summary>
            /// This run counts up from 80, so LOG_SIZE_EXCEEDED is 86. It sits in its own range,
            /// apart from the shared 0–31 and 251–255 codes.
            /// </summary>
            LOCAL_DB_CONNECT_FAILED,
            LOCAL_DB_CREATE_TABLE_FAILED,
            LOCAL_DB_DISCONNECT_FAILED,
            LOCAL_DB_BACKUP_LOG_FAILED,
            INVALID_LOG_PARAMETER,
            LOG_SIZE_EXCEEDED,
        }

        #endregion

        #region delegate

        /// <summary>
        /// 로그 보내기 작업 완료 콜백 델리게이트.
        /// </summary>
        /// <param name="callbackResult">콜백 결과</param>
        public delegate void OnLogSendFinished(Base.CallbackResult callbackResult);

        #endregion

        #region struct

        /// <summary>
        /// PC Log 보내기에 필요한 파라미터 구조체.
        /// </summary>
        public struct CaldafenPCLogSendParam
        {
            /// <summary>
            /// 유저 인덱스.
            /// </summary>
            public Int64 auid;

            /// <summary>
            /// 단말 인덱스.
            /// </summary>
            public Int64 cuid;

            /// <summary>
            /// 마케팅 정보 - 입력 유형.
            /// </summary>
            public string mktType1;

            /// <summary>
            /// 마케팅 정보 - 광고 ID.
            /// </summary>
            public string mktId1;

            /// <summary>
            /// 마케팅 정보 - 웨어하우스.
            /// </summary>
            public string mktType2;

            /// <summary>
            /// 마케팅 정보 - 웨어하우스 ID.
            /// </summary>
            public string mktId2;

            /// <summary>
            /// 게임 버전.
            /// </summary>
            public string gameVersion;

            ///<summary>
            ///로그 모아보기 ID (로그 초기화 시 입력했던 로그 그룹 코드가 설정됨)
            /// </summary>
            public string logGroupId;

            /// <summary>
            /// 유저 서버 코드.
            /// </summary>
            public string serverCd;

            /// <summary>
            /// 유저 서버 상세 코드.
            /// </summary>
            public string serverCdDet;

            /// <summary>
            /// 유저 서버 상세 코드.
            /// 기본적으로 level 이라고 넣으시면 됩니다.
            /// </summary>
            public string lvCd;

            /// <summary>
            /// 유저 설정 값.
            /// </summary>
            public string lvCdDet;

            /// <summary>
            /// 로그 내용.
            /// </summary>
            public string contents;

            /// <summary>
            /// All thirteen fields are formatted, including contents, so the output can be as long
            /// as the log body itself.
            /// </summary>
            public override string ToString()
            {
                return string.Format("CaldafenPCLogSendParam[auid={0}, cuid={1}, mktType1={2}, mktId1={3}, mktType2={4}, mktId2={5}, gameVersion={6}, logGroupId={7}, serverCd={8}, serverCdDet={9}, lvCd={10}, lvCdDet={11}, contents={12}]", auid, cuid, mktType1, mktId1, mktType2, mktId2, gameVersion, logGroupId, serverCd, serverCdDet, lvCd, lvCdDet, contents);
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// LOG SDK 초기화 함수.
        /// Base에서 초기화 이벤트를 받아서 초기화가 끝나는 ON_POST_LAUNCH_PROCESS 이후 부터 호출되어야합니다.
        /// <para>응용 프로그램의 시작 코드에서 1회 호출되어야 하며 Base_Initialize 호출 이후, 다른 PC Log 관련 함수 호출 전에 호출되어야 합니다.</para>
        /// <para>※ 패치파일 다운로드 등으로 인해 엔진 부팅이 진행중인 상태에서 PC SDK 또는 PC Log SDK 초기화를 수행할 경우,
        /// CALDAFEN_AUTH_ERR_CODE_INTEGRITY_ERROR 코드를 수신하므로, 일정시간 대기 후 초기화를 시도해야 합니다.
        /// (파일 다운로드 완료하기 전까지 대기. 다운로드가 완료되었다는 확답을 받진 못했기 때문에 대기를 하는 것이며 대기시간은 조정이 필요합니다.)</para>
        /// <para>※ 보이스팩 설치 시, 엔진 종료 후 인스톨러에서 보이스팩을 설치하므로 보이스팩 설치 및 엔진 업데이트가 완료될 때까지 대기 후 초기화를 시도해야 합니다.
        /// (Base SDK가 Unverified Status 으로 초기화되어 BeginAsync() API 함수를 통해서만 Base SDK의 Feature API들이 동작합니다.,
        /// 보이스팩 설치가 완료된 이후 Base SDK userTokenUpdated 콜백에서 CaldafenAccessTokenState 값이 Verified 상태인 경우 PC SDK를 초기화해야하므로,
        /// PC SDK 초기화 시점은 보이스팩 설치 및 게임 리부팅 이후가 됩니다.)</para>     
        /// </summary>
        /// <returns>로그 SDK 초기화 실행 결과</returns>
        /// @see <a href = "internal/LogSDK_Certification.html#init">PC LOG SDK 인증</a> | <a href = "internal/Logsdk_Intro.html#init">초기화 상태</a>      
        public static Base.Result Log_Initialize()
        {
            // Any exception is turned into a MANAGED_EXCEPTION style Result tagged with method
            // INITIALIZE, so the caller gets a Result on every path.
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = LogInteropV1.CaldafenAPI_LogInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("LogSDK_NET", Convert.ToUInt32(LogSDKMethod.INITIALIZE), ex);
            }
        }

        /// <summary>
        /// LOG SDK 종료 함수.
        /// <para>응용 프로그램의 종료 코드에서 1회 호출되어야 하며, Base_UnInitialize 호출 이전, 모든 PC SDK 함수 호출 이후에 호출되어야 합니다.</para>
        /// </summary>
        /// <returns>로그 SDK 종료 실행 결과</returns>
        /// @see <a href = "internal/Logsdk_Intro.html#start">시작하기</a>
        public static Base.Result Log_UnInitialize()
        {
            // Same pattern as Log_Initialize. Exceptions become a Result tagged with method
            // UNINITIALIZE.
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = LogInteropV1.CaldafenAPI_LogUnInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("LogSDK_NET", Convert.ToUInt32(LogSDKMethod.UNINITIALIZE), ex);
            }
        }


        /// <summary>
        /// PC 로그를 보관함과(DB 1일치) 동시에 eBiz/ActiONE Log로 전송하는 함수.
        /// </summary>
        /// <param name="logSendParam">로그 전송에 필요한 파라미터</param>
        /// <param name="onFinished">로그 전송 작업 완료 콜백</param>
        /// @see <a href = "internal/LogSDK_Certification.html#eBiz">eBiz/ActiONE Log로 PC Log 전송</a>
        public static void Log_Send(
            CaldafenPCLogSendParam logSendParam,
            OnLogSendFinished onFinished
        )
        {
            try
            {
                // The managed parameter struct is converted into its native layout. The converted
                // copy is passed by ref and disposed after the call returns.
                LogInteropV1.CaldafenLogSendParamNative nativeLogSendParam = new LogInteropV1.CaldafenLogSendParamNative().ToNative(logSendParam);

                try
                {
                    // With no callback, the native call still runs but gets no function pointer and a
                    // zero caller id, so the result is never delivered.
                    if (onFinished != null)
                    {
                        // The wrapper's CallerIdentifier is what the shared static native callback
                        // uses to find this particular onFinished.
                        LogInteropV1.OnLogSendFinishedWrapper wrapper = new LogInteropV1.OnLogSendFinishedWrapper(onFinished);
                        LogInteropV1.CaldafenAPI_LogSend(ref nativeLogSendParam, LogInteropV1.s_onLogSendNative, wrapper.CallerIdentifier);
                    }
                    else
                    {
                        LogInteropV1.CaldafenAPI_LogSend(ref nativeLogSendParam, null, IntPtr.Zero);
                    }
                }
                finally
                {
                    // Dispose runs whether the native call returns or throws.
                    nativeLogSendParam.Dispose();
                }
            }
            catch (Exception ex)
            {
                // A failure is reported only through the callback. When onFinished is null, the
                // exception is dropped with no other signal.
                if (onFinished != null)
                {
                    // This callback runs synchronously on the caller's thread, not from the native
                    // side.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("LogSDK_NET", Convert.ToUInt32(LogSDKMethod.SEND), ex));
                }
            }
        }

        /// <summary>
        /// LOG SDK 버전 획득 함수.
        /// </summary>
        /// <param name="version">버전 정보 버퍼</param>
        /// <param name="length">버전 정보 버퍼 길이</param>
        /// <returns>SDK 버전 획득 실행 결과</returns>
        public static Base.Result Log_GetVersion(ref string version, uint length)
        {
            try
            {
                // The delegate lets NativePtrToManagedStr own the native buffer of the given
                // length. The native call only fills the pointer it is handed.
                Func<IntPtr, uint, Base.Result> nativeLogGetVersion = delegate (IntPtr nativePtr, uint innerSize) { return LogInteropV1.CaldafenAPI_LogGetVersion(nativePtr, innerSize).ToExtern(); };
                return BaseUtil.NativePtrToManagedStr(ref version, nativeLogGetVersion, length, true);
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("LogSDK_NET", Convert.ToUInt32(LogSDKMethod.GET_VERSION), ex);
            }
        }

        #endregion
    }

}

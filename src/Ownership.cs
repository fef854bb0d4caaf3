using Caldafen.PCSDK.Interop;
using System;

namespace Caldafen.PCSDK
{
    /// <summary>
    /// Entry points for the Ownership module. They follow the same Result and callback error
    /// conventions as Log.
    /// </summary>
    public static class Ownership
    {
        #region enum
        public enum OwnershipGameCode : int
        {
            /// <summary>
            /// 알 수 없는 타입.
            /// </summary>
            NONE = 0,

            /// <summary>
            /// 구매를 통해 정식판을 획득한 계정.
            /// </summary>
            BASIC = 3,

            /// <summary>
            /// 게임 클라이언트의 설치 목적이 체험판 다운로드인 경우.
            /// </summary>
            DEMO = 4,

            /// <summary>
            /// 정식판 이용 계정으로, DLC 구매 유저.
            /// </summary>
            DLC = 5,
        }

        /// <summary>
        /// The values describe whether the game was acquired or returned. NONE (0) is also what a
        /// default struct holds.
        /// </summary>
        public enum OwnershipCode : int
        {
            NONE = 0,

            /// <summary>
            /// 게임을 획득한 경우.
            /// </summary>
            ACQUIRE = 1,

            /// <summary>
            /// 게임을 반납한 경우.
            /// </summary>
            LOSE = 2,
        }

        /// <summary>
        /// These values become the method id in managed-exception results. OWNERSHIP_LIST (80) is
        /// the tag for list failures.
        /// </summary>
        public enum OwnershipSDKMethod : int
        {
            INITIALIZE = 1,
            UNINITIALIZE = 2,
            INTERNAL_SEND_81PLUG = 3,
            INTERNAL_UPDATE_81PLUG = 4,
            GET_VERSION = 5,



            OWNERSHIP_LIST = 80,    // 유저가 소유한 게임의 라이선스 리스트 조회

        }

        /// <summary>
        /// Implicit members continue from 17, ending with NOT_SUPPORTED_COUNTRY = 31. Adding a
        /// member in the middle shifts every later value.
        /// </summary>
        public enum OwnershipSDKResultCode : int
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
            NOT_IMPLEMENTED,
            UNMANAGED_EXCEPTION,
            MANAGED_EXCEPTION,
            UNKNOWN_ERROR = 255,



        }


        #endregion


        #region delegate

        /// <summary>
        /// On a managed exception the ownership array is null, so handlers must check it before
        /// indexing.
        /// </summary>
        public delegate void OnOwnershipListFinished(Base.CallbackResult result, CaldafenPCOwnership[] ownership);

        #endregion


        #region struct

        public struct CaldafenPCOwnership
        {
            /// <summary>
            /// 라이선스가 포함하고 있는 게임 아이디.
            /// </summary>
            public string gameId;

            /// <summary>
            /// 게임의 라이선스 코드.
            /// </summary>
            public OwnershipGameCode gameCode;

            /// <summary>
            /// 게임 소유권 획득/반납 코드.
            /// </summary>
            public OwnershipCode ownershipCode;

            /// <summary>
            /// Unix 타임 (획득 또는 반환의 unix 시간)
            /// </summary>
            public UInt64 purchaseDate;

            /// <summary>
            /// purchaseDate is printed as the raw Unix number, not converted to a date.
            /// </summary>
            public override string ToString()
            {
                return String.Format("CaldafenPCOwnership[" +
                    "\ngameId={0}," +
                    "\ngameCode={1}," +
                    "\nownershipCode={2}," +
                    "\n", gameId, gameCode, ownershipCode) +
                    String.Format("purchaseDate={0}]", purchaseDate);
            }
        }

        #endregion

        #region public function


        /// <summary>
        /// Ownership SDK 초기화 함수.
        /// Base에서 초기화 이벤트를 받아서 초기화가 끝나는 ON_POST_LAUNCH_PROCESS 이후 부터 호출되어야합니다.
        /// <para>응용 프로그램의 시작 코드에서 1회 호출되어야 하며 Base_Initialize 호출 이후, 다른 Ownership 관련 함수 호출 전에 호출되어야 합니다.</para>
        /// <para>※ 패치파일 다운로드 등으로 인해 엔진 부팅이 진행중인 상태에서 PC SDK 또는 PCBang SDK 초기화를 수행할 경우,
        /// CALDAFEN_AUTH_ERR_CODE_INTEGRITY_ERROR 코드를 수신하므로, 일정시간 대기 후 초기화를 시도해야 합니다.
        /// (파일 다운로드 완료하기 전까지 대기. 다운로드가 완료되었다는 확답을 받진 못했기 때문에 대기를 하는 것이며 대기시간은 조정이 필요합니다.)</para>
        /// <para>※ 보이스팩 설치 시, 엔진 종료 후 인스톨러에서 보이스팩을 설치하므로 보이스팩 설치 및 엔진 업데이트가 완료될 때까지 대기 후 초기화를 시도해야 합니다.
        ///  (Base SDK가 Unverified Status 으로 초기화되어 BeginAsync() API 함수를 통해서만 Base SDK의 Feature API들이 동작합니다.,
        ///  보이스팩 설치가 완료된 이후 Base SDK userTokenUpdated 콜백에서 CaldafenAccessTokenState 값이 Verified 상태인 경우 PC SDK를 초기화해야하므로,
        ///  PC SDK 초기화 시점은 보이스팩 설치 및 게임 리부팅 이후가 됩니다.)</para>           
        /// </summary>
        /// <returns>Ownership Sdk 초기화 실행 결과.</returns>
        /// @see <a href = "internal/Ownership_Tut.html#start">시작하기</a>       
        public static Base.Result Ownership_Initialize()
        {
            // Exceptions are turned into a Result tagged INITIALIZE rather than thrown to the
            // game.
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = OwnershipInteropV1.CaldafenAPI_OwnershipInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("OwnershipSDK_NET", Convert.ToUInt32(OwnershipSDKMethod.INITIALIZE), ex);
            }
        }

        /// <summary>
        /// Ownership SDK 종료 함수.
        /// <para>응용 프로그램의 종료 코드에서 1회 호출 되어야 하며, Base_UnInitialize 호출 이전, 모든 Ownership SDK 함수 호출 이후에 호출되어야 합니다.</para>
        /// </summary>
        /// <returns>Ownership SDK 종료 실행 결과</returns>
        /// @see <a href = "internal/Ownership_Tut.html#start">시작하기</a>     
        public static Base.Result Ownership_UnInitialize()
        {
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = OwnershipInteropV1.CaldafenAPI_OwnershipUnInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("OwnershipSDK_NET", Convert.ToUInt32(OwnershipSDKMethod.UNINITIALIZE), ex);
            }
        }


        /// <summary>
        /// 유저 게임 소유권 조회 함수.
        /// <para>`액세스 토큰`을 이용하여 유저가 소유하고 있는 게임의 소유권 리스트 정보를 조회합니다.</para>
        /// </summary>
        /// <param name="onFinished">라이선스 리스트 정보 획득 완료 콜백</param>
        /// @see <a href = "internal/Ownership_Tut.html#default">게임 소유권 리스트를 조회하여 한국에서 무료로 배포한 게임인지 판별</a>
        public static void Ownership_OwnershipList(
            OnOwnershipListFinished onFinished
        )
        {
            try
            {
                // Without a callback the list request still goes to native with a null pointer and
                // zero id, and its result is lost.
                if (onFinished != null)
                {
                    OwnershipInteropV1.OnOwnershipListFinishedWrapper wrapper = new OwnershipInteropV1.OnOwnershipListFinishedWrapper(onFinished);
                    OwnershipInteropV1.CaldafenAPI_OwnershipList(OwnershipInteropV1.s_onOwnershipListNative, wrapper.CallerIdentifier);
                }
                else
                {
                    OwnershipInteropV1.CaldafenAPI_OwnershipList(null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                if (onFinished != null)
                {
                    // The array is null here, not empty, and this call runs synchronously on the
                    // caller's thread.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("OwnershipSDK_NET", Convert.ToUInt32(OwnershipSDKMethod.OWNERSHIP_LIST), ex), null);
                }
            }
        }

        /// <summary>
        /// Ownership SDK 버전 획득 함수.
        /// </summary>
        /// <param name="version">버전 정보 버퍼</param>
        /// <param name="length">버전 정보 버퍼 길이</param>
        /// <returns>SDK 버전 획득 실행 결과</returns>
        public static Base.Result Ownership_GetVersion(ref string version, uint length)
        {
            try
            {
                // The lambda lets NativePtrToManagedStr supply the buffer pointer and size and
                // convert the filled text back.
                var nativeOwnershipGetVersion = new Func<IntPtr, uint, Base.Result>(
                        (IntPtr nativePtr, uint innerSize) => { return OwnershipInteropV1.CaldafenAPI_OwnershipGetVersion(nativePtr, innerSize).ToExtern(); }
                    );

                return BaseUtil.NativePtrToManagedStr(ref version, nativeOwnershipGetVersion, length, true);
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("OwnershipSDK_NET", Convert.ToUInt32(OwnershipSDKMethod.GET_VERSION), ex);
            }
        }

        #endregion
    }

}

using static Caldafen.PCSDK.Base;
using Caldafen.PCSDK.Interop;
using System;

namespace Caldafen.PCSDK
{
    /// <summary>
    /// Entry points for the PCBang module. Login registers two callbacks at once, login and benefit
    /// refresh.
    /// </summary>
    public static class PCBang
    {
        #region enum
        /// <summary>
        /// PCBANG_ERROR is -1, but a default struct holds 0, which is not a named member. Handlers
        /// should treat unknown values as errors.
        /// </summary>
        public enum PCBangPremium : int
        {
            /// <summary>
            /// 에러 또는 상태 알 수 없음.
            /// </summary>
            PCBANG_ERROR = -1,

            /// <summary>
            /// 남은 PC방 이용 시간 있으면 premium.  무제한 프리패스
            /// </summary>
            PCBANG_PREMIUM = 1,

            /// <summary>
            /// 남은 PC방 이용 시간 없음.
            /// </summary>
            PCBANG_FREE = 2,

            /// <summary>
            /// 다른 종류의 유료전용 PC방에서 Login 시도 함, 부분유료화 트리거를 넣을 수 있음(차등 적용)
            /// </summary>
            PCBANG_FREE_OTHER = 3,
        }

        /// <summary>
        /// Login exceptions are tagged USER_LOGIN (80). Benefit-callback exceptions are tagged
        /// REFRESH_USER_BENEFITS (83).
        /// </summary>
        public enum PCBangSDKMethod : int
        {
            INITIALIZE = 1,
            UNINITIALIZE = 2,
            INTERNAL_SEND_81PLUG = 3,
            INTERNAL_UPDATE_81PLUG = 4,
            GET_VERSION = 5,


            USER_LOGIN = 80,                // PC Bang account 로 PC Bang 시간을 차감한다. 프리미엄 PC 매장 확인을 위한 Login
            USER_LOGOUT = 81,               // PCBang user login 상태를 Logout 으로 변경한다.
            CHECK_PCBANG_STATUS = 82,       // 프리미엄 PC 매장 확인을 위한 Login 상태 확인
            REFRESH_USER_BENEFITS = 83,

        }

        /// <summary>
        /// Implicit members run from 18 to 31, and 252–254 follow PCSDK_DLL_NOT_FOUND. Reordering
        /// changes the codes callers see.
        /// </summary>
        public enum PCBangSDKResultCode : int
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
        /// PCBang Login 요청에 대한 응답으로 요청 성공으로 처리되었을 경우 Status, 잔여 시간을 전달합니다.
        /// </summary>
        /// <param name="result">PCBang Login 요청에 대한 Callback Result</param>
        /// <param name="caldafenPCBangUserLogin">PCBang Login 실제 결과 내용</param>
        public delegate void OnPCBangUserLoginOnFinished(Base.CallbackResult result, CaldafenPCBangUserLogin caldafenPCBangUserLogin);

        /// <summary>
        /// User Login 상태를 Logout 상태로 변경하는 Callback함수
        /// </summary>
        /// <param name="result">User Login 상태 변경</param>
        public delegate void OnPCBangUserLogoutOnFinished(Base.CallbackResult result);

        /// <summary>
        /// 현재 PCBang 상태 조회 결과 전달
        /// </summary>
        /// <param name="result">상태 조회 결과</param>
        /// <param name="caldafenPCBangStatus">PCBang 상태 정보</param>
        public delegate void OnPCBangCheckPCBangStatusOnFinished(Base.CallbackResult result, CaldafenPCBangStatus caldafenPCBangStatus);

        /// <summary>
        /// User 혜택 정보 조회 결과
        /// </summary>
        /// <param name="result">Refresh 요청 콜백 결과</param>
        /// <param name="caldafenPCRefreshUserBenefits">User 혜택 정보</param>
        public delegate void OnPCBangRefreshUserBenefitsOnFinished(Base.CallbackResult result, CaldafenPCRefreshUserBenefits caldafenPCRefreshUserBenefits);
        #endregion


        #region struct

        ///<summary>
        /// CaldafenPCBangUserLogin Response Data Struct
        /// </summary>
        public struct CaldafenPCBangUserLogin
        {
            /// <summary>
            /// 프리미엄 PCBang으로 인정 여부
            /// </summary>
            public PCBangPremium premiumStatus;

            /// <summary>
            /// PC Bang 매장의 고유 번호
            /// </summary>
            public int pcBangSerialNumber;

            /// <summary>
            /// (int) remainTime 남은 시간, unit min (Premium, Other 인 경우에만 값이 있다.)
            /// </summary>
            public int remainTime;



            public override string ToString()
            {
                return String.Format("CaldafenPCBangUserLogin[" +
                    "\npremiumStatus={0}," +
                    "\npcBangSerialNumber={1}," +
                    "\nremainTime={2}]", premiumStatus, pcBangSerialNumber, remainTime);
            }
        }

        /// <summary>
        ///CaldafenPCBangStatus Response Data Struct
        /// </summary>
        public struct CaldafenPCBangStatus
        {
            /// <summary>
            /// 프리미엄 PCBang으로 인정 여부
            /// </summary>
            public PCBangPremium premiumStatus;

            /// <summary>
            /// PC Bang 매장의 고유 번호
            /// </summary>
            public int pcBangSerialNumber;

            /// <summary>
            /// 상품 코드 (Premium 인 경우에만 값이 있다.)
            /// </summary>
            public int productCode;


            public override string ToString()
            {
                return String.Format("CaldafenPCBangStatus[" +
                    "\npremiumStatus={0}," +
                    "\npcBangSerialNumber={1}," +
                    "\nproductCode={2}]", premiumStatus, pcBangSerialNumber, productCode);
            }
        }

        /// <summary>
        ///CaldafenPCRefreshUserBenefits Response Data Struct
        /// </summary>
        public struct CaldafenPCRefreshUserBenefits
        {
            /// <summary>
            /// 프리미엄 PCBang으로 인정 여부
            /// </summary>
            public PCBangPremium premiumStatus;

            /// <summary>
            /// (int) remainTime 남은 시간, unit min (Premium, Other 인 경우에만 값이 있다.)
            /// </summary>
            public int remainTime;


            public override string ToString()
            {
                return String.Format("CaldafenPCRefreshUserBenefits[" +
                    "\npremiumStatus={0}," +
                    "\nremainTime={1}]", premiumStatus, remainTime);
            }

        }

        #endregion


        #region public function

        /// <summary>
        /// PCBang SDK 초기화 함수.
        /// Base에서 초기화 이벤트를 받아서 초기화가 끝나는 ON_POST_LAUNCH_PROCESS 이후 부터 호출되어야합니다.
        /// <para>응용 프로그램의 시작 코드에서 1회 호출되어야 하며 Base_Initialize 호출 이후, 다른 PC Bang 관련 함수 호출 전에 호출되어야 합니다.</para>
        /// <para>※ 패치파일 다운로드 등으로 인해 엔진 부팅이 진행중인 상태에서 PC SDK 또는 PCBang SDK 초기화를 수행할 경우,
        /// CALDAFEN_AUTH_ERR_CODE_INTEGRITY_ERROR 코드를 수신하므로, 일정시간 대기 후 초기화를 시도해야 합니다.
        /// (파일 다운로드 완료하기 전까지 대기. 다운로드가 완료되었다는 확답을 받진 못했기 때문에 대기를 하는 것이며 대기시간은 조정이 필요합니다.)</para>
        /// <para>※ 보이스팩 설치 시, 엔진 종료 후 인스톨러에서 보이스팩을 설치하므로 보이스팩 설치 및 엔진 업데이트가 완료될 때까지 대기 후 초기화를 시도해야 합니다.
        /// (Base SDK가 Unverified Status 으로 초기화되어 BeginAsync() API 함수를 통해서만 Base SDK의 Feature API들이 동작합니다.,
        /// 보이스팩 설치가 완료된 이후 Base SDK userTokenUpdated 콜백에서 CaldafenAccessTokenState 값이 Verified 상태인 경우 PC SDK를 초기화해야하므로,
        /// PC SDK 초기화 시점은 보이스팩 설치 및 게임 리부팅 이후가 됩니다.)</para>        
        /// </summary>
        /// <returns>PCBang 초기화 실행 결과</returns>
        /// @see <a href = "internal/PCBang_tuto.html#start"> 시작하기 </a>
        public static Base.Result PCBang_Initialize()
        {
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = PCBangInteropV1.CaldafenAPI_PCBangInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.INITIALIZE), ex);
            }
        }

        /// <summary>
        /// PCBang SDK 종료 함수.
        /// <para>응용 프로그램의 종료 코드에서 1회 호출되어야 하며, Base_UnInitialize 호출 이전, 모든 PCBang SDK 함수 호출 이후에 호출되어야 합니다.</para>
        /// </summary>
        /// <returns>PCBang SDK 종료 실행 결과</returns>
        /// @see <a href = "internal/PCBang_tuto.html#start"> 시작하기 </a>
        public static Base.Result PCBang_UnInitialize()
        {
            try
            {
                BaseInteropV1.CaldafenAPIResultNative nativeResult = PCBangInteropV1.CaldafenAPI_PCBangUnInitialize();
                return nativeResult.ToExtern();
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.UNINITIALIZE), ex);
            }
        }


        /// <summary>
        /// 스토브 인증 PCBang 프리미엄 매장 확인 함수.
        /// <para>'윈도우 계정(PCBang 유저 계정)'과 '스토브 계정(PCBang 유저의 대표 계정)'을 연동한 후 해당 PC방 유저의 로그인 시도가 이루어진 것으로 처리하여 해당 계정으로 남은 이용시간을 차감합니다</para>
        /// </summary>
        /// <param name="onUserLoginFinished">로그인 작업 완료 콜백</param>
        /// <param name="onRefreshBenefitsFinished">User 혜택 정보 획득 완료 콜백</param>
        /// @see <a href = "internal/PCBang_tuto.html#default"> PCBang User login 하기 </a>
        public static void PCBang_UserLogin(
            OnPCBangUserLoginOnFinished onUserLoginFinished,
            OnPCBangRefreshUserBenefitsOnFinished onRefreshBenefitsFinished
        )
        {
            try
            {
                // Both callbacks must be non-null. If either is null, the native login runs with
                // no callbacks at all, and the one that was given is never called unless an
                // exception occurs.
                if (onUserLoginFinished != null && onRefreshBenefitsFinished != null)
                {
                    // Any earlier benefit-refresh callback is removed first, so only the one from
                    // this login stays registered.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnPCBangRefreshUserBenefitsOnFinished>();

                    PCBangInteropV1.OnPCBangUserLoginOnFinishedWrapper wrapperLogin = new PCBangInteropV1.OnPCBangUserLoginOnFinishedWrapper(onUserLoginFinished);
                    PCBangInteropV1.OnPCBangRefreshUserBenefitsOnFinishedWrapper wrapperBenefit = new PCBangInteropV1.OnPCBangRefreshUserBenefitsOnFinishedWrapper(onRefreshBenefitsFinished);

                    // Login and benefit results arrive through separate static native callbacks,
                    // each matched by its own wrapper id.
                    PCBangInteropV1.CaldafenAPI_PCBangLogin(PCBangInteropV1.s_onPCBangLoginNative, PCBangInteropV1.s_onRefreshPCBangUserBenefitNative, wrapperLogin.CallerIdentifier, wrapperBenefit.CallerIdentifier);
                }
                else
                {
                    PCBangInteropV1.CaldafenAPI_PCBangLogin(null, null, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {

                // Each non-null callback gets its own error result with a default data struct.
                // This can happen even when the other callback was null.
                if (onUserLoginFinished != null)
                {
                    onUserLoginFinished(BaseUtil.CreateManagedCallbackResultV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.USER_LOGIN), ex), default(CaldafenPCBangUserLogin));
                }
                if (onRefreshBenefitsFinished != null)
                {
                    // The benefits struct is default here, so remainTime is 0 and premiumStatus is
                    // 0.
                    onRefreshBenefitsFinished(BaseUtil.CreateManagedCallbackResultV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.REFRESH_USER_BENEFITS), ex), default(PCBang.CaldafenPCRefreshUserBenefits));
                }
            }
        }

        /// <summary>
        /// 스토브 인증 PCBang 프리미엄 매장 로그아웃.
        /// User Login 상태만 Logout 상태로 변경합니다.
        /// </summary>
        /// <param name="onFinished">User Login 상태 변경 콜백</param>
        public static void PCBang_UserLogout(
            PCBang.OnPCBangUserLogoutOnFinished onFinished 
        )
        {
            try
            {
                // With a null callback the logout request is still sent, but no result reaches the
                // game.
                if (onFinished != null)
                {
                    PCBangInteropV1.OnPCBangUserLogoutOnFinishedWrapper wrapper = new PCBangInteropV1.OnPCBangUserLogoutOnFinishedWrapper(onFinished);
                    PCBangInteropV1.CaldafenAPI_PCBangUserLogout(PCBangInteropV1.s_onPCBangLogoutNative, wrapper.CallerIdentifier);
                }
                else
                {
                    PCBangInteropV1.CaldafenAPI_PCBangUserLogout(null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {

                if (onFinished != null)
                {
                    // Failures reach the game only through this callback. With a null callback the
                    // exception is dropped.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.USER_LOGOUT), ex));
                }
            }
        }


        /// <summary>
        /// 스토브 인증 PCBang 프리미엄 매장 상태 확인
        /// </summary>
        /// <param name="onFinished">PCBang 상태 확인 완료 콜백</param>
        public static void PCBang_CheckPCBangStatus(
            PCBang.OnPCBangCheckPCBangStatusOnFinished onFinished 
        )
        {
            try
            {
                if (onFinished != null)
                {
                    PCBangInteropV1.OnPCBangCheckPCBangStatusOnFinishedWrapper wrapper = new PCBangInteropV1.OnPCBangCheckPCBangStatusOnFinishedWrapper(onFinished);
                    // The status result is delivered later through the static native callback,
                    // matched by the wrapper's id.
                    PCBangInteropV1.CaldafenAPI_CheckPCBangUserStatus(PCBangInteropV1.s_onCheckPCBangUserStatusNative, wrapper.CallerIdentifier);
                }
                else
                {
                    PCBangInteropV1.CaldafenAPI_CheckPCBangUserStatus(null, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {

                if (onFinished != null)
                {
                    // The status struct is default here, so pcBangSerialNumber and productCode are
                    // 0.
                    onFinished(BaseUtil.CreateManagedCallbackResultV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.CHECK_PCBANG_STATUS), ex), default(PCBang.CaldafenPCBangStatus));
                }
            }
        }

        /// <summary>
        /// PCBang SDK 버전 획득 함수.
        /// </summary>
        /// <param name="version">버전 정보 버퍼</param>
        /// <param name="length">버전 정보 버퍼 길이</param>
        /// <returns>SDK 버전 획득 실행 결과</returns>
        public static Base.Result PCBang_GetVersion(ref string version, uint length)
        {
            try
            {
                // NativePtrToManagedStr owns the buffer of the given length. This lambda only
                // forwards the pointer and size to native.
                var nativePCBangGetVersion = new Func<IntPtr, uint, Base.Result>(
                        (IntPtr nativePtr, uint innerSize) => { return PCBangInteropV1.CaldafenAPI_PCBangGetVersion(nativePtr, innerSize).ToExtern(); }
                    );

                return BaseUtil.NativePtrToManagedStr(ref version, nativePCBangGetVersion, length, true);
            }
            catch (Exception ex)
            {
                return BaseUtil.CreateManagedExceptionV1("PCBangSDK_NET", Convert.ToUInt32(PCBangSDKMethod.GET_VERSION), ex);
            }
        }



        #endregion
    }

}

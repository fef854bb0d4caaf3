using System;
using static Caldafen.PCSDK.Interop.BaseInteropV2;

using static Caldafen.PCSDK.Interop.PCBangInteropV2;
using ICaldafenPCBangLoginOutcomeRaw = Caldafen.PCSDK.Interop.PCBangInteropV2.ICaldafenPCBangLoginOutcomeRaw;
using ICaldafenPCBangBenefitInfoRaw = Caldafen.PCSDK.Interop.PCBangInteropV2.ICaldafenPCBangBenefitInfoRaw;
using ICaldafenPCBangStatusRaw = Caldafen.PCSDK.Interop.PCBangInteropV2.ICaldafenPCBangStatusRaw;

namespace Caldafen.PCSDK.V3
{
    /// <summary>
    /// PCBang SDK 모듈
    ///
    /// </summary>
    public static class PCBang
    {

        /// <summary>
        /// PC방 측정 시작/유료PC방 혜택 갱신
        ///
        /// Caldafen_PCBangLogin()은 게임에서 CALDAFEN PC SDK 사용 방법과 규칙에 맞게 정상적으로 인증처리를 진행한 시점에서 호출할 수 있다.
        /// 게임에서는 PC방 측정 시 게이머가 무료PC방, 유료PC방인지 여부와 유료PC방에 따른 사용 가능한 혜택시간을 제공해 주기 위해 PCBang_Login 함수를 호출하여 처리해야 된다. (단, 호출 간 2분 이상의 Delay를 가지면 내부적으로  타임머신 이용)
        /// </summary>
        /// <param name="onUserLogin"> 조회결과를 전달하기 위한 콜백</param>
        /// <param name="onRefreshBenefit"> 이후 지속적으로 상태 변경에 대해 알릴 콜백</param>
        public static void Caldafen_PCBangLogin(OnPCBangLoginCallback onUserLogin, OnRefreshPCBangBenefitCallback onRefreshBenefit)
        {
            try
            {
                // The refresh callback is only registered when both callbacks are given. If either
                // is null, both are sent as null and no result reaches the non-null one.
                if(onUserLogin != null && onRefreshBenefit != null)
                {
                    // Any earlier refresh registration is dropped first, so repeated logins leave
                    // only one live refresh callback. This must happen before the new wrapper is
                    // created, or the new one would be removed too.
                    BaseCommon.ICallbackObject.callbackContainer.RemoveByType<OnRefreshPCBangBenefitCallback>();
                    var pOnUserLogin = new OnPCBangLoginCallbackWrapper(onUserLogin);
                    var pOnRefreshBenefit = new OnRefreshPCBangBenefitCallbackWrapper(onRefreshBenefit);
                    // The login callback fires once with the outcome; the refresh callback stays
                    // registered for later benefit changes, each found by its own caller
                    // identifier.
                    Interop.PCBangInteropV2.Caldafen_PCBangLogin(default, s_onPCBangLoginRaw, s_onRefreshPCBangBenefitRaw, 
                        pOnUserLogin.CallerIdentifier, pOnRefreshBenefit.CallerIdentifier);
                }
                else
                {
                    Interop.PCBangInteropV2.Caldafen_PCBangLogin(default, null, null,
                        default, default);
                }

            }
            catch (Exception e)
            {
                // Both callbacks receive an error, each tagged with its own method code, so a
                // caller waiting on either is told of the failure.
                onUserLogin?.Invoke(
                    BaseUtil.CreateManagedCallbackResultV2("PCBangSDK_NET", Convert.ToUInt32(ECaldafenPCBangMethodCode.k_ECaldafenPCBangMethodCode_Login), e),
                    default
                    );
                // Invoked even when the login callback was null; in that case the native call was
                // made with null callbacks, so only an exception reaches here.
                onRefreshBenefit?.Invoke(
                    BaseUtil.CreateManagedCallbackResultV2("PCBangSDK_NET", Convert.ToUInt32(ECaldafenPCBangMethodCode.k_ECaldafenPCBangMethodCode_RefreshBenefit), e),
                    default
                    );
            }
        }

        /// <summary>
        /// PC방 측정 종료
        ///
        /// Caldafen_PCBangLogout()은 게임에서 CALDAFEN PC SDK 사용 방법과 규칙에 맞게 정상적으로 인증처리를 진행한 시점에서 호출할 수 있다.
        /// 게임에서는 PC방 측정 시 게이머가 종료 후 접속종료 처리를 해주기 위해 Caldafen_PCBangLogout 함수를 호출하여 처리해야 된다. (다만, 서버에서 60분 타임아웃 시 자동으로 접속 종료한다)
        /// </summary>
        /// <param name="onFinished"> 조회결과를 전달하기 위한 콜백</param>
        public static void Caldafen_PCBangLogout(OnPCBangLogoutCallback onFinished)
        {
            // Logout removes no refresh registration here, so an earlier refresh callback stays in
            // the container after this call.
            try
            {
                if (onFinished != null)
                {
                    var pOnFinished = new OnPCBangLogoutCallbackWrapper(onFinished);
                    Interop.PCBangInteropV2.Caldafen_PCBangLogout(default, s_onPCBangLogoutRaw, pOnFinished.CallerIdentifier);
                }
                else
                {
                    Interop.PCBangInteropV2.Caldafen_PCBangLogout(default, null, default);
                }
            }
            catch (Exception e)
            {
                // The logout callback has no payload, so only the result is passed.
                onFinished?.Invoke(
                    BaseUtil.CreateManagedCallbackResultV2("PCBangSDK_NET", Convert.ToUInt32(ECaldafenPCBangMethodCode.k_ECaldafenPCBangMethodCode_Logout), e)
                    );
            }
        }

        /// <summary>
        /// PC방 로그인 상태 확인
        ///
        /// Caldafen_PCBangCheckStatus()은 게임에서 CALDAFEN PC SDK 사용 방법과 규칙에 맞게 정상적으로 인증처리를 진행한 시점에서 호출할 수 있다.
        /// 게임에서는 PC방 측정이 진행 중인 상태에서 Caldafen_PCBangCheckStatus 함수를 호출하면 현재 Gamer의 PC방 측정 상태와 혜택 여부에 대한 정보를 확인할 수 있다.
        /// </summary>
        /// <param name="onFinished"> 전송이 완료되면 결과가 전달된다</param>
        public static void Caldafen_PCBangCheckStatus(OnPCBangCheckStatusCallback onFinished)
        {
            try
            {
                if (onFinished != null)
                {
                    var pOnFinished = new OnPCBangCheckStatusCallbackWrapper(onFinished);
                    Interop.PCBangInteropV2.Caldafen_PCBangCheckStatus(default, s_onPCBangCheckStatusRaw, pOnFinished.CallerIdentifier);
                }
                else
                {
                    Interop.PCBangInteropV2.Caldafen_PCBangCheckStatus(default, null, default);
                }
            }
            catch (Exception e)
            {
                // The default status carries PremiumCheck 0, which is not a declared
                // ECaldafenPCBangPremium member, so callers should check the result before reading
                // it.
                onFinished?.Invoke(
                    BaseUtil.CreateManagedCallbackResultV2("PCBangSDK_NET", Convert.ToUInt32(ECaldafenPCBangMethodCode.k_ECaldafenPCBangMethodCode_CheckStatus), e),
                    default
                    );
            }
        }

        /// <summary>
        /// Result of a login. RemainTime and Psn come back from native code as plain integers with
        /// no conversion here.
        /// </summary>
        public readonly struct ICaldafenPCBangLoginOutcome
        {
            public ECaldafenPCBangPremium PremiumCheck { get; }

            public int Psn { get; }

            public int RemainTime { get; }

            public ICaldafenPCBangLoginOutcome(ECaldafenPCBangPremium premiumCheck, int psn, int remainTime)
            {
                PremiumCheck = premiumCheck;
                Psn = psn;
                RemainTime = remainTime;
            }
            public override String ToString()
            {
                return $"{nameof(ICaldafenPCBangLoginOutcome)}[{nameof(PremiumCheck)}={PremiumCheck},\n" +
                    $"{nameof(Psn)}={Psn},\n{nameof(RemainTime)}={RemainTime}]";
            }
        }

        /// <summary>
        /// Payload delivered on each benefit refresh; it has no Psn, unlike the login outcome.
        /// </summary>
        public readonly struct ICaldafenPCBangBenefitInfo
        {
            public ECaldafenPCBangPremium PremiumCheck { get; }

            public int RemainTime { get; }

            public ICaldafenPCBangBenefitInfo(ECaldafenPCBangPremium premiumCheck, int remainTime)
            {
                PremiumCheck = premiumCheck;
                RemainTime = remainTime;
            }
            public override String ToString()
            {
                return $"{nameof(ICaldafenPCBangBenefitInfo)}[{nameof(PremiumCheck)}={PremiumCheck},\n" +
                    $"{nameof(RemainTime)}={RemainTime}]";
            }
        }

        /// <summary>
        /// Snapshot returned by CheckStatus; ProductCode is passed through without interpretation.
        /// </summary>
        public readonly struct ICaldafenPCBangStatus
        {
            public ECaldafenPCBangPremium PremiumCheck { get; }

            public int Psn { get; }

            public int ProductCode { get; }

            public ICaldafenPCBangStatus(ECaldafenPCBangPremium premiumCheck, int psn, int productCode)
            {
                PremiumCheck = premiumCheck;
                Psn = psn;
                ProductCode = productCode;
            }
            public override String ToString()
            {
                return $"{nameof(ICaldafenPCBangStatus)}[{nameof(PremiumCheck)}={PremiumCheck},\n" +
                    $"{nameof(Psn)}={Psn},\n{nameof(ProductCode)}={ProductCode}]";
            }
        }

        /// <summary>
        /// Method codes tag error results. RefreshBenefit has its own code because its callback
        /// outlives the login call.
        /// </summary>
        public enum ECaldafenPCBangMethodCode
        {
            // Invalid value checking
            k_ECaldafenPCBangMethodCode_Invalid = -1,

            /**
             * Start PC Bang measurement
            */
            k_ECaldafenPCBangMethodCode_Login = 3000,

            /**
             * End PC Bang/Log out
            */
            k_ECaldafenPCBangMethodCode_Logout = 3001,

            /**
             * Check PC Bang login status
            */
            k_ECaldafenPCBangMethodCode_CheckStatus = 3002,

            /**
             * Update paid PC Bang benefits
            */
            k_ECaldafenPCBangMethodCode_RefreshBenefit = 3003,

            // Enum maximum value (For adjusting the binary size)
            k_ECaldafenPCBangMethodCode_Max = int.MaxValue,
        }

        /// <summary>
        /// 0 is not a member, so a default-constructed payload holds an undeclared value; Error is
        /// -1.
        /// </summary>
        public enum ECaldafenPCBangPremium
        {
            k_ECaldafenPCBangPremium_Error = -1,
            k_ECaldafenPCBangPremium_Premium = 1,
            k_ECaldafenPCBangPremium_Free = 2,
            k_ECaldafenPCBangPremium_FreeOther = 3,
            k_ECaldafenPCBangPremium_Max = int.MaxValue,
        }

        /// <summary>
        /// Type kinds must match the native object kinds; they share the 3000 to 3002 values with
        /// the method codes but are a separate enum.
        /// </summary>
        public enum ECaldafenPCBangTypeKind
        {
            // Invalid value checking
            k_ECaldafenPCBangTypeKind_Invalid = -1,

            /**
             * Login information and PC Bang measurement outcome information
            */
            k_ECaldafenPCBangTypeKind_CaldafenPCBangLoginOutcome = 3000,

            /**
             * Benefit information (such as whether it is free or paid PC Bang, whether it is after hour PC Bang, or the type of paid PC Bang)
            */
            k_ECaldafenPCBangTypeKind_CaldafenPCBangBenefitInfo = 3001,

            /**
             * Datas for PC Bang Login status
            */
            k_ECaldafenPCBangTypeKind_CaldafenPCBangStatus = 3002,

            // Enum maximum value (For adjusting the binary size)
            k_ECaldafenPCBangTypeKind_Max = int.MaxValue,
        };



        /// <summary>
        /// PC Bang 로그인 상태 확인 최종결과 전달
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        /// <param name="status">로그인 상태 확인 결과</param>
        public delegate void OnPCBangCheckStatusCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenPCBangStatus status);

        /// <summary>
        /// PC방 측정 로그인 최종결과 전달
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        /// <param name="loginOutcome">로그인 정보 및 측정결과 정보</param>
        public delegate void OnPCBangLoginCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenPCBangLoginOutcome loginOutcome);

        /// <summary>
        /// PCBang 측정 종료 최종결과 전달
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        public delegate void OnPCBangLogoutCallback(Base.ICaldafenCallbackResult callbackResult);

        /// <summary>
        /// 로그인상태가 될 경우 지속적으로 혜택정보가 변경될 경우 전달
        /// </summary>
        /// <param name="callbackResult">처리요청에 대한 결과</param>
        /// <param name="benefitInfo">혜택여부 정보</param>
        public delegate void OnRefreshPCBangBenefitCallback(Base.ICaldafenCallbackResult callbackResult, ICaldafenPCBangBenefitInfo benefitInfo);
    }
}

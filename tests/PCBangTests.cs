/*
 * Checks the PC bang module through both the V1 and V3 calls: it starts only after the base and
 * only once, a session on this machine reports free status with no remaining time, and calls made
 * too early or without a login are refused with the expected code. Each asynchronous helper stores
 * its callback result in a nullable local. It then hands RunUntil a predicate on that local along
 * with the matching callback pump, so reading Value afterwards relies on RunUntil returning only
 * once the callback has fired.
 */
using Xunit;
using static Caldafen.PCSDK.PCBang;
using V3Base = Caldafen.PCSDK.V3.Base;
using V3PCBang = Caldafen.PCSDK.V3.PCBang;

namespace Caldafen.PCSDK.Tests
{
    public class PCBangTests : StandIn
    {
        /// <summary>
        /// Casting the enum to uint lets Assert.Equal compare it with the uint resultCode fields,
        /// because an enum and a uint argument would not share one generic type.
        /// </summary>
        static uint Code(PCBangSDKResultCode code) => (uint)code;
        static uint Code3(V3Base.ECaldafenCommonResultCode code) => (uint)code;

        static uint LogoutV1()
        {
            // Nullable so the wait can tell 'not called yet' apart from any result, including a
            // zero result code.
            Base.CallbackResult? got = null;
            PCBang_UserLogout(r => got = r);
            RunUntil(() => got.HasValue, Base.Base_RunCallback);
            return got.Value.result.resultCode;
        }

        static (Base.CallbackResult, CaldafenPCBangStatus) StatusV1()
        {
            (Base.CallbackResult, CaldafenPCBangStatus)? got = null;
            PCBang_CheckPCBangStatus((r, s) => got = (r, s));
            RunUntil(() => got.HasValue, Base.Base_RunCallback);
            return got.Value;
        }

        static uint LogoutV3()
        {
            V3Base.ICaldafenCallbackResult? got = null;
            // Same wait as LogoutV1, but the V3 call reports through ICaldafenCallbackResult and
            // has to be pumped with the V3 Caldafen_RunCallback.
            V3PCBang.Caldafen_PCBangLogout(r => got = r);
            RunUntil(() => got.HasValue, V3Base.Caldafen_RunCallback);
            return got.Value.Result.ResultCode;
        }

        static (V3Base.ICaldafenCallbackResult, V3PCBang.ICaldafenPCBangStatus) StatusV3()
        {
            (V3Base.ICaldafenCallbackResult, V3PCBang.ICaldafenPCBangStatus)? got = null;
            V3PCBang.Caldafen_PCBangCheckStatus((r, s) => got = (r, s));
            RunUntil(() => got.HasValue, V3Base.Caldafen_RunCallback);
            return got.Value;
        }

        [Fact]
        public void V1PCBangModuleStartsAfterBaseOnlyOnce()
        {
            // Before the base is started, initializing is refused with BASE_NOT_INITIALIZED. After
            // StartV1 the first call succeeds and a second reports ALREADY_INITIALIZED.
            Assert.Equal(Code(PCBangSDKResultCode.BASE_NOT_INITIALIZED), PCBang_Initialize().resultCode);
            StartV1();
            Assert.True(PCBang_Initialize().IsSuccessful());
            Assert.Equal(Code(PCBangSDKResultCode.ALREADY_INITIALIZED), PCBang_Initialize().resultCode);
            string version = "";
            // The version comes back through the ref string, with 64 passed as its length; the
            // test only requires it to be non-empty.
            Assert.True(PCBang_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
            Assert.True(PCBang_UnInitialize().IsSuccessful());
            // A second uninitialize reports NOT_INITIALIZED, so stopping also happens only once.
            Assert.Equal(Code(PCBangSDKResultCode.NOT_INITIALIZED), PCBang_UnInitialize().resultCode);
        }

        // This machine is no premium PC bang: free, no remaining time.
        [Fact]
        public void V1PCBangSessionIsFree()
        {
            StartV1();
            PCBang_Initialize();
            (Base.CallbackResult, CaldafenPCBangUserLogin)? login = null;
            (Base.CallbackResult, CaldafenPCRefreshUserBenefits)? benefits = null;
            // Login takes two callbacks, one for the login and one for the benefit refresh, and
            // the wait needs both. The refresh result carries REFRESH_USER_BENEFITS as its method
            // code.
            PCBang_UserLogin((r, l) => login = (r, l), (r, b) => benefits = (r, b));
            RunUntil(() => login.HasValue && benefits.HasValue, Base.Base_RunCallback);
            Assert.True(login.Value.Item1.result.IsSuccessful());
            Assert.Equal((uint)PCBangSDKMethod.REFRESH_USER_BENEFITS, benefits.Value.Item1.result.methodCode);
            Assert.Equal(PCBangPremium.PCBANG_FREE, login.Value.Item2.premiumStatus);
            Assert.Equal(0, login.Value.Item2.remainTime);
            Assert.Equal(PCBangPremium.PCBANG_FREE, benefits.Value.Item2.premiumStatus);
            Assert.Equal(0, benefits.Value.Item2.remainTime);

            var (result, status) = StatusV1();
            Assert.True(result.result.IsSuccessful());
            Assert.Equal(PCBangPremium.PCBANG_FREE, status.premiumStatus);
            Assert.Equal(0, status.productCode);
            Assert.Equal(Code(PCBangSDKResultCode.SUCCESS), LogoutV1());
        }

        [Fact]
        public void V3PCBangSessionIsFree()
        {
            // No separate PC bang initialize is called: StartV3 alone is expected to make login
            // usable.
            StartV3();
            (V3Base.ICaldafenCallbackResult, V3PCBang.ICaldafenPCBangLoginOutcome)? login = null;
            V3PCBang.ICaldafenPCBangBenefitInfo? benefits = null;
            V3PCBang.Caldafen_PCBangLogin((r, l) => login = (r, l), (r, b) => benefits = b);
            RunUntil(() => login.HasValue && benefits.HasValue, V3Base.Caldafen_RunCallback);
            Assert.True(login.Value.Item1.Result.IsSuccessful);
            Assert.Equal(V3PCBang.ECaldafenPCBangPremium.k_ECaldafenPCBangPremium_Free, login.Value.Item2.PremiumCheck);
            Assert.Equal(0, login.Value.Item2.RemainTime);
            Assert.Equal(V3PCBang.ECaldafenPCBangPremium.k_ECaldafenPCBangPremium_Free, benefits.Value.PremiumCheck);
            Assert.Equal(0, benefits.Value.RemainTime);

            var (result, status) = StatusV3();
            Assert.True(result.Result.IsSuccessful);
            Assert.Equal(V3PCBang.ECaldafenPCBangPremium.k_ECaldafenPCBangPremium_Free, status.PremiumCheck);
            Assert.Equal(Code3(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_Success), LogoutV3());
        }

        [Fact]
        public void PCBangCallsBeforeTheStartOrWithoutLoginAreRefused()
        {
            bool refreshed = false;
            Base.CallbackResult? login = null;
            // With the base not started, login reports BASE_NOT_INITIALIZED through its first
            // callback, and the benefit callback is never run.
            PCBang_UserLogin((r, l) => login = r, (r, b) => refreshed = true);
            RunUntil(() => login.HasValue, Base.Base_RunCallback);
            Assert.Equal(Code(PCBangSDKResultCode.BASE_NOT_INITIALIZED), login.Value.result.resultCode);
            Assert.False(refreshed);
            Assert.Equal(Code3(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), StatusV3().Item1.Result.ResultCode);

            StartV1();
            // After StartV1 but before PCBang_Initialize, logout is NOT_INITIALIZED. Once
            // initialized but never logged in, status and logout both report FAIL, and the V3
            // logout reports Fail too.
            Assert.Equal(Code(PCBangSDKResultCode.NOT_INITIALIZED), LogoutV1());
            PCBang_Initialize();
            Assert.Equal(Code(PCBangSDKResultCode.FAIL), StatusV1().Item1.result.resultCode);
            Assert.Equal(Code(PCBangSDKResultCode.FAIL), LogoutV1());
            Assert.Equal(Code3(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_Fail), LogoutV3());
        }
    }
}

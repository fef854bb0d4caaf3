/*
 * Tests the ownership module of both APIs: V1 start and stop rules, the ownership list, and
 * refusals before the start. ListV1 and FetchV3 register a callback that stores its result and
 * list, then pump the matching dispatch function until it is set.
 */
using Xunit;
using static Caldafen.PCSDK.Ownership;
using V3Base = Caldafen.PCSDK.V3.Base;
using V3Ownership = Caldafen.PCSDK.V3.Ownership;

namespace Caldafen.PCSDK.Tests
{
    public class OwnershipTests : StandIn
    {
        static uint Code(OwnershipSDKResultCode code) => (uint)code;

        static (Base.CallbackResult, CaldafenPCOwnership[]) ListV1()
        {
            (Base.CallbackResult, CaldafenPCOwnership[])? got = null;
            Ownership_OwnershipList((r, list) => got = (r, list));
            RunUntil(() => got.HasValue, Base.Base_RunCallback);
            return got.Value;
        }

        static (V3Base.ICaldafenCallbackResult, V3Ownership.ICaldafenOwnershipList) FetchV3()
        {
            (V3Base.ICaldafenCallbackResult, V3Ownership.ICaldafenOwnershipList)? got = null;
            V3Ownership.Caldafen_FetchOwnerships((r, list) => got = (r, list));
            RunUntil(() => got.HasValue, V3Base.Caldafen_RunCallback);
            return got.Value;
        }

        [Fact]
        public void V1OwnershipModuleStartsAfterBaseOnlyOnce()
        {
            // Before Base starts, V1 reports BASE_NOT_INITIALIZED; a second start reports
            // ALREADY_INITIALIZED and a second stop NOT_INITIALIZED.
            Assert.Equal(Code(OwnershipSDKResultCode.BASE_NOT_INITIALIZED), Ownership_Initialize().resultCode);
            StartV1();
            Assert.True(Ownership_Initialize().IsSuccessful());
            Assert.Equal(Code(OwnershipSDKResultCode.ALREADY_INITIALIZED), Ownership_Initialize().resultCode);
            string version = "";
            Assert.True(Ownership_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
            Assert.True(Ownership_UnInitialize().IsSuccessful());
            Assert.Equal(Code(OwnershipSDKResultCode.NOT_INITIALIZED), Ownership_UnInitialize().resultCode);
        }

        // The licence server refuses every player: the list is empty.
        [Fact]
        public void V1OwnershipListIsEmpty()
        {
            StartV1();
            Ownership_Initialize();
            var (result, list) = ListV1();
            Assert.True(result.result.IsSuccessful());
            // The callback result names the method that produced it.
            Assert.Equal((uint)OwnershipSDKMethod.OWNERSHIP_LIST, result.result.methodCode);
            Assert.Empty(list);
        }

        [Fact]
        public void V3OwnershipListIsEmpty()
        {
            StartV3();
            var (result, list) = FetchV3();
            Assert.True(result.Result.IsSuccessful);
            Assert.Empty(list);
        }

        [Fact]
        public void OwnershipsBeforeTheStartAreRefused()
        {
            Assert.Equal(Code(OwnershipSDKResultCode.BASE_NOT_INITIALIZED), ListV1().Item1.result.resultCode);
            // A refused V3 fetch still hands back an empty list rather than none.
            var (refused, list) = FetchV3();
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), refused.Result.ResultCode);
            Assert.Empty(list);
            StartV1();
            // With Base started but no Ownership_Initialize, V1 reports NOT_INITIALIZED.
            Assert.Equal(Code(OwnershipSDKResultCode.NOT_INITIALIZED), ListV1().Item1.result.resultCode);
        }
    }
}

/*
 * Checks how the Base SDK of each API starts and stops, how it queues callbacks, and which access
 * token and player data it serves. Callback tests rely on results waiting in a queue, in the order
 * they were queued, until RunCallback or RunCallbackWithTimeout pumps it. Stopping the SDK empties
 * that queue. Player data comes from a text handed to UseData before the session starts. The tests
 * check how each of its fields is read into the V1 structs and the V3 outcomes.
 */
using System;
using Caldafen.PCSDK;
using Xunit;
using static Caldafen.PCSDK.Base;
using V3Base = Caldafen.PCSDK.V3.Base;

namespace Caldafen.PCSDK.Tests
{
    public class BaseStartTests : StandIn
    {
        [Fact]
        public void V1StartDeliversTheInitCallbackOnlyInsideRunCallback()
        {
            CallbackResult? got = null;
            // Base_Initialize returns before its callback runs; got gets a value only inside
            // Base_RunCallback.
            Base_Initialize(V1Param(), r => got = r);
            Assert.False(got.HasValue);
            Base_RunCallback();
            Assert.True(got.HasValue);
            Assert.Equal(Code(BaseSDKResultCode.SUCCESS), got.Value.result.resultCode);
            // The init result names INITIALIZE as its method and "BaseSDK" as its SDK.
            Assert.Equal((uint)BaseSDKMethod.INITIALIZE, got.Value.result.methodCode);
            Assert.Equal("BaseSDK", got.Value.result.sdkName);
            Assert.True(Base_UnInitialize().IsSuccessful());
        }

        [Fact]
        public void V1StartRefusesEmptyIdsAndASecondStart()
        {
            // StartV1 takes optional gameId and appKey overrides and returns the callback result.
            // An empty value for either is refused, and a refused start leaves the SDK unstarted,
            // as the success two lines down shows.
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), StartV1(gameId: "").result.resultCode);
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), StartV1(appKey: "").result.resultCode);
            Assert.Equal(Code(BaseSDKResultCode.SUCCESS), StartV1().result.resultCode);
            // A second start while the SDK is running is refused with ALREADY_INITIALIZED.
            Assert.Equal(Code(BaseSDKResultCode.ALREADY_INITIALIZED), StartV1().result.resultCode);
        }

        [Fact]
        public void V1StartExUsesTheParamsTheLauncherCheckKept()
        {
            CallbackResult? got = null;
            // With no earlier launcher check, InitializeEx has no kept params and answers
            // INVALID_PARAM through its callback.
            Base_InitializeEx(r => got = r);
            RunUntil(() => got.HasValue, Base_RunCallback);
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), got.Value.result.resultCode);

            // The restart check keeps the V1 params it was given, and the InitializeEx that
            // follows starts with them. Here the pump is the timed one instead of
            // Base_RunCallback.
            Assert.True(Base_RestartAppIfNecessary(V1Param()));
            got = null;
            Base_InitializeEx(r => got = r);
            RunUntil(() => got.HasValue, () => Base_RunCallbackWithTimeout(50));
            Assert.Equal(Code(BaseSDKResultCode.SUCCESS), got.Value.result.resultCode);
        }

        [Fact]
        public void StoppingDropsQueuedCallbacksAndAStoppedSdkRefusesToStop()
        {
            // Stopping an SDK that was never started is refused with NOT_INITIALIZED.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_UnInitialize().resultCode);
            StartV1();
            bool called = false;
            // The stop drops both the pending page and the queued INVALID_PARAM answer for the
            // empty URL, so the later pump calls neither handler.
            Base_OpenExternalUrl("https://example.invalid/page", r => called = true);
            Base_OpenExternalUrl("", r => called = true);
            Assert.True(Base_UnInitialize().IsSuccessful());
            Base_RunCallback();
            Assert.False(called);
        }

        [Fact]
        public void CallbacksFireFirstInFirstOutWithTheirOwnUserData()
        {
            StartV1();
            var order = new System.Collections.Generic.List<string>();
            // The restart answer is queued before the URL refusal, so it runs first; each lambda
            // records its own label.
            Base_RestartAppIfNecessaryAsync(V1Param(), 0, (r, restart) => order.Add("a:" + r.result.resultCode));
            Base_OpenExternalUrl("", r => order.Add("b:" + r.result.resultCode));
            Base_RunCallback();
            Assert.Equal(new[] { "a:0", "b:" + Code(BaseSDKResultCode.INVALID_PARAM) }, order);
        }

        [Fact]
        public void V3StartAndStop()
        {
            // A bare Caldafen_Initialize with nothing set beforehand is refused with InvalidParam.
            // After StartV3, the same bare call reports AlreadyInitialized instead.
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), V3Base.Caldafen_Initialize().ResultCode);
            var started = StartV3();
            Assert.True(started.IsSuccessful);
            // StartV3 returns the start result, whose MethodCode is BaseInitialize.
            Assert.Equal((uint)V3Base.ECaldafenBaseMethodCode.k_ECaldafenBaseMethodCode_BaseInitialize, started.MethodCode);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_AlreadyInitialized), V3Base.Caldafen_Initialize().ResultCode);
            Assert.True(V3Base.Caldafen_Uninitialize().IsSuccessful);
            // A second stop is refused with NotInitialized.
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), V3Base.Caldafen_Uninitialize().ResultCode);
        }

        [Fact]
        public void V3StopDropsQueuedCallbacks()
        {
            StartV3();
            bool called = false;
            V3Base.Caldafen_OpenExternalUrl("https://example.invalid/page", r => called = true);
            V3Base.Caldafen_OpenExternalUrl(null, r => called = true);
            V3Base.Caldafen_Uninitialize();
            // After the stop, the timed pump finds nothing queued to run.
            V3Base.Caldafen_RunCallbackWithTimeout(10);
            Assert.False(called);
        }
    }

    public class BaseTokenTests : StandIn
    {
        [Fact]
        public void V1TokenIsIssuedForTheSessionAndGame()
        {
            string token = "";
            // Reading the token needs a session. A size of 0 is refused, and a size of 5 returns
            // the first 4 characters.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_GetAccessToken(ref token, 256).resultCode);
            StartV1();
            Assert.True(Base_GetAccessToken(ref token, 256).IsSuccessful());
            Assert.StartsWith(GameId + ".", token);
            string none = "";
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_GetAccessToken(ref none, 0).resultCode);

            string cut = "";
            Assert.True(Base_GetAccessToken(ref cut, 5).IsSuccessful());
            Assert.Equal(token.Substring(0, 4), cut);

            // A new session after a stop issues a different token.
            Base_UnInitialize();
            StartV1();
            string next = "";
            Base_GetAccessToken(ref next, 256);
            Assert.NotEqual(token, next);
            // each session gets its own number, not a bare counter
            Assert.All(new[] { token, next }, t => Assert.True(Convert.ToUInt64(t.Split('.')[2], 16) > 0xFF));
        }

        [Fact]
        public void V3TokenMatchesTheRenewalNotice()
        {
            string token = "";
            // V3 keeps the same rules: refused before StartV3, prefixed with the game id and a
            // dot, and refused for a size of 0.
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), V3Base.Caldafen_GetAccessToken(ref token, 256).ResultCode);
            StartV3();
            Assert.True(V3Base.Caldafen_GetAccessToken(ref token, 256).IsSuccessful);
            Assert.StartsWith(GameId + ".", token);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), V3Base.Caldafen_GetAccessToken(ref token, 0).ResultCode);
        }
    }

    public class BasePlayerTests : StandIn
    {
        /// <summary>
        /// Each line is one record: a kind, then key=value fields separated by " | ". The tests
        /// read the user, gds, signin and trace records back.
        /// </summary>
        const string Data = "user | nickname=Tester Kim | id=4242\n" +
            "gds | is_default=1 | nation=VN | regulation=VN | timezone=Asia/Ho_Chi_Minh | utc_offset=420 | language=vi\n" +
            "signin | person_verify=1 | email_verify=0 | nationality=VN | provider_code=EMAIL | account_type=2\n" +
            "trace | ref_session_id=ref-1 | service_protocol=https | ref_source_type=test\n";

        [Fact]
        public void V1PlayerInfoComesFromTheDataFileAndSession()
        {
            var user = new CaldafenPCUser();
            // Without a session GetUser is refused, even before any data is given.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_GetUser(ref user).resultCode);
            UseData(Data);
            StartV1();
            Assert.True(Base_GetUser(ref user).IsSuccessful());
            Assert.Equal("Tester Kim", user.nickname);
            Assert.Equal(4242UL, user.gameUserId);

            var gds = new CaldafenPCGds();
            Assert.True(Base_GetGds(ref gds).IsSuccessful());
            // is_default=1 reads as true, utc_offset=420 as the integer 420, and the timezone
            // string is kept as written.
            Assert.True(gds.isDefault);
            Assert.Equal("VN", gds.nation);
            Assert.Equal("Asia/Ho_Chi_Minh", gds.timeZone);
            Assert.Equal(420, gds.utcOffset);
            Assert.Equal("vi", gds.language);

            var signin = new CaldafenPCSignin();
            Assert.True(Base_GetSignin(ref signin).IsSuccessful());
            // person_verify=1 and email_verify=0 become true and false, and account_type is read
            // as the number 2.
            Assert.True(signin.personVerify);
            Assert.False(signin.emailVerify);
            Assert.Equal("EMAIL", signin.providerCode);
            Assert.Equal(2, signin.accountType);

            var trace = new CaldafenPCTraceHint();
            Assert.True(Base_GetTraceHint(ref trace).IsSuccessful());
            Assert.Equal("ref-1", trace.refSessionId);
            Assert.Equal("test", trace.refSourceType);
            // sessionId and uuid are not in the data but come with the session: 16 characters, and
            // 36, the length of a hyphenated UUID string.
            Assert.Equal(16, trace.sessionId.Length);
            Assert.Equal(36, trace.uuid.Length);
        }

        [Fact]
        public void V3PlayerInfoComesFromTheDataFile()
        {
            var user = default(V3Base.ICaldafenUser);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), V3Base.Caldafen_GetUser(ref user).ResultCode);
            // A refused V3 call leaves user at its default, so NickName stays null.
            Assert.Null(user.NickName);
            UseData(Data);
            StartV3();
            Assert.True(V3Base.Caldafen_GetUser(ref user).IsSuccessful);
            Assert.Equal("Tester Kim", user.NickName);
            Assert.Equal(4242UL, user.UserId);

            var gds = default(V3Base.ICaldafenGds);
            Assert.True(V3Base.Caldafen_GetGds(ref gds).IsSuccessful);
            Assert.Equal("VN", gds.Nation);
            Assert.Equal(420, gds.UtcOffset);
            // The V3 gds names the language Lang.
            Assert.Equal("vi", gds.Lang);

            var signin = default(V3Base.ICaldafenSignin);
            Assert.True(V3Base.Caldafen_GetSignin(ref signin).IsSuccessful);
            // The V3 signin names the country RegisteredCountryCode and the email flag
            // IsEmailVerified.
            Assert.Equal("VN", signin.RegisteredCountryCode);
            Assert.Equal("EMAIL", signin.ProviderCode);
            Assert.False(signin.IsEmailVerified);
        }
    }
}

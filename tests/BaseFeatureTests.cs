/*
 * Checks the Base feature calls of the V1 static API and the V3 API against the same scenarios:
 * the launcher restart check, the cloud saving path, language, game profile, version, pushed
 * notices and external pages. Tests that need a session start one with StartV1 or StartV3 and then
 * check the result code a call returns or hands to its callback. Callbacks and pushed notices
 * reach their handlers only when the test calls its API's RunCallback. So each test registers
 * handlers, triggers the event, pumps and only then asserts. Expected codes are built with Code
 * from each API's own result-code enum.
 */
using System.Collections.Generic;
using System.IO;
using Caldafen.PCSDK;
using Xunit;
using static Caldafen.PCSDK.Base;
using V3Base = Caldafen.PCSDK.V3.Base;

namespace Caldafen.PCSDK.Tests
{
    public class BaseLauncherTests : StandIn
    {
        [Fact]
        public void V1LauncherCheckAlwaysAsksForARestartAndRefusesEmptyParams()
        {
            // The synchronous V1 check answers true even with no session running, so a caller here
            // is always asked to restart.
            Assert.True(Base_RestartAppIfNecessary(V1Param()));
            var answers = new List<(uint code, bool restart)>();
            // The async answers go into one shared list. Nothing is added until Base_RunCallback,
            // which is what lets the final assertion check both their values and their order.
            Base_RestartAppIfNecessaryAsync(V1Param(), 0, (r, restart) => answers.Add((r.result.resultCode, restart)));
            Base_RestartAppIfNecessaryAsyncEx(V1Param(), 0, false, (r, restart) => answers.Add((r.result.resultCode, restart)));
            // Ex2 with a platform name answers like the other variants: code 0 with a restart.
            Base_RestartAppIfNecessaryAsyncEx2(new CaldafenPCInitializeParamEx2 { gameId = GameId, applicationKey = AppKey, platformName = "test" },
                (r, restart) => answers.Add((r.result.resultCode, restart)));
            // An empty applicationKey is refused with INVALID_PARAM, yet the answer still reports
            // restart as true, which the fourth expected tuple pins down.
            Base_RestartAppIfNecessaryAsyncEx2(new CaldafenPCInitializeParamEx2 { gameId = GameId, applicationKey = "" },
                (r, restart) => answers.Add((r.result.resultCode, restart)));
            Base_RunCallback();
            // Four answers, one per call, in the order the calls were made.
            Assert.Equal(new[] { (0u, true), (0u, true), (0u, true), (Code(BaseSDKResultCode.INVALID_PARAM), true) }, answers);

            // a check while the session runs leaves its game alone
            StartV1();
            // With a V1 session running, a check naming another game still asks for a restart. The
            // cloud saving path below still holds the session's own GameId, so the check does not
            // replace the running session's game.
            Assert.True(Base_RestartAppIfNecessary(V1Param("OTHER_GAME")));
            string path = "";
            Assert.True(Base_GetCloudSavingPath(ref path, 512).IsSuccessful());
            Assert.Contains("/" + GameId + "/", path);
        }

        [Fact]
        public void V3LauncherCheckAlwaysAsksForARestartAndRefusesEmptyParams()
        {
            var answers = new List<(uint code, bool restart)>();
            // Setting LaunchCaldafenLauncher to true does not change the answer, which is code 0
            // with a restart required.
            V3Base.Caldafen_RestartAppIfNecessary(new V3Base.ICaldafenRestartAppIfNecessaryParam { GameId = GameId, AppKey = AppKey, LaunchCaldafenLauncher = true },
                (r, o) => answers.Add((r.Result.ResultCode, o.IsRestartRequired)));
            // An empty GameId is refused with InvalidParam, but IsRestartRequired in the outcome
            // is still true.
            V3Base.Caldafen_RestartAppIfNecessary(new V3Base.ICaldafenRestartAppIfNecessaryParam { GameId = "", AppKey = AppKey },
                (r, o) => answers.Add((r.Result.ResultCode, o.IsRestartRequired)));
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { (0u, true), (Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), true) }, answers);
        }
    }

    public class BaseSettingsTests : StandIn
    {
        [Fact]
        public void V1CloudSavingPathIsAFolderOfTheGameAndPlayer()
        {
            string path = "";
            // Before any session the path call is refused with NOT_INITIALIZED.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_GetCloudSavingPath(ref path, 512).resultCode);
            StartV1();
            Assert.True(Base_GetCloudSavingPath(ref path, 512).IsSuccessful());
            // Once a session runs, the path ends in the game id followed by 100200300, and that
            // folder exists as soon as the path is returned.
            Assert.EndsWith("/" + GameId + "/100200300", path);
            Assert.True(Directory.Exists(path));
        }

        [Fact]
        public void V3CloudSavingPathIsAFolderOfTheGameAndPlayer()
        {
            StartV3();
            string path = "";
            Assert.True(V3Base.Caldafen_GetCloudSavingPath(ref path, 512).IsSuccessful);
            // V3 returns the same game-and-player suffix; unlike V1, the folder's existence is not
            // checked here.
            Assert.EndsWith("/" + GameId + "/100200300", path);
        }

        [Fact]
        public void V1LanguageIsStoredAndCarriedByTheVietnamNotices()
        {
            // Setting a language is refused until a session has started.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_SetLanguage(CaldafenLanguage.ko).resultCode);
            StartV1();
            // An integer cast to CaldafenLanguage is refused with INVALID_PARAM. SetLanguageEx
            // likewise refuses an empty code and an unrecognised one.
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_SetLanguage((CaldafenLanguage)12).resultCode);
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_SetLanguageEx("").resultCode);
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_SetLanguageEx("xx").resultCode);
            // The enum value zh_cn is carried in notices as the string "zh-cn".
            Assert.True(Base_SetLanguage(CaldafenLanguage.zh_cn).IsSuccessful());
            string language = null;
            // The handler is registered before the notice is pushed and runs only inside
            // Base_RunCallback, which is why the pump comes before the assertion.
            Base_VietnamAgeRatingNotification((r, info) => language = info.language);
            // The push reports true because a session is running; NoticesBeforeTheStartAreRefused
            // shows it returns false without one.
            Assert.True(CaldafenStub_PushNotice(3));
            Base_RunCallback();
            Assert.Equal("zh-cn", language);
            // A later SetLanguageEx replaces the stored language, and the next notice, of another
            // kind, carries the new value.
            Assert.True(Base_SetLanguageEx("vi").IsSuccessful());
            Base_VietnamOverimmersionNotification((r, info) => language = info.language);
            CaldafenStub_PushNotice(4);
            Base_RunCallback();
            Assert.Equal("vi", language);
        }

        [Fact]
        public void V3LanguageIsStoredAndCarriedByTheVietnamNotices()
        {
            StartV3();
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), V3Base.Caldafen_SetLanguageEx("").ResultCode);
            Assert.True(V3Base.Caldafen_SetLanguage(V3Base.ECaldafenLocale.k_ECaldafenLocale_Ja).IsSuccessful);
            V3Base.ICaldafenVietnamAgeRatingInfo info = default;
            V3Base.Caldafen_VietnamAgeRatingNotification((r, i) => info = i);
            CaldafenStub_PushNotice(3);
            V3Base.Caldafen_RunCallback();
            // Locale Ja is carried as "ja", and the same age-rating notice holds 12 as its
            // AgeRating.
            Assert.Equal("ja", info.Language);
            Assert.Equal(12, info.AgeRating);
            // V3 SetLanguageEx accepts "th", and the over-immersion notice then carries it.
            Assert.True(V3Base.Caldafen_SetLanguageEx("th").IsSuccessful);
            string language = null;
            V3Base.Caldafen_VietnamOverimmersionNotification((r, i) => language = i.Language);
            CaldafenStub_PushNotice(4);
            V3Base.Caldafen_RunCallback();
            Assert.Equal("th", language);
        }

        [Fact]
        public void GameProfileNeedsAWorldAndAStartedSdk()
        {
            var profile = new CaldafenPCGameProfile { worldId = "world-1", characterNumber = 7 };
            // The profile is refused before a session exists, accepted once StartV1 runs, and
            // refused for an empty worldId.
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), Base_SetGameProfile(profile).resultCode);
            StartV1();
            Assert.True(Base_SetGameProfile(profile).IsSuccessful());
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_SetGameProfile(new CaldafenPCGameProfile { worldId = "" }).resultCode);
        }

        [Fact]
        public void V3GameProfileNeedsAWorld()
        {
            StartV3();
            Assert.True(V3Base.Caldafen_SetGameProfile(new V3Base.ICaldafenSetGameProfileParam { WorldId = "world-1", CharacterNo = 7 }).IsSuccessful);
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam),
                V3Base.Caldafen_SetGameProfile(new V3Base.ICaldafenSetGameProfileParam { WorldId = "" }).ResultCode);
        }

        [Fact]
        public void V1VersionIsCutToTheBuffer()
        {
            string version = "", cut = "", none = "";
            // No session is started, so the version can be read at any time.
            Assert.True(Base_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
            // The buffer size counts one more than the characters returned: 64 fits the whole
            // version, 3 keeps its first 2 characters, and 0 is refused with INVALID_PARAM.
            Assert.True(Base_GetVersion(ref cut, 3).IsSuccessful());
            Assert.Equal(version.Substring(0, 2), cut);
            Assert.Equal(Code(BaseSDKResultCode.INVALID_PARAM), Base_GetVersion(ref none, 0).resultCode);
        }

        [Fact]
        public void V3VersionIsCutToTheBuffer()
        {
            string version = "", cut = "";
            Assert.True(V3Base.Caldafen_GetVersion(ref version, 64).IsSuccessful);
            // V3 cuts the same way: a size of 3 yields the first 2 characters of the full version.
            Assert.True(V3Base.Caldafen_GetVersion(ref cut, 3).IsSuccessful);
            Assert.Equal(version.Substring(0, 2), cut);
        }
    }

    public class BaseNoticeTests : StandIn
    {
        [Fact]
        public void V1NoticesReachTheLastRegisteredHandler()
        {
            StartV1();
            var seen = new List<string>();
            // This handler is replaced by the next registration for the same notice, so "first"
            // must never appear in seen.
            Base_AccessTokenRenewed((r, t) => seen.Add("first"));
            Base_AccessTokenRenewed((r, t) => seen.Add("token:" + t.accessToken + ":" + t.expireIn));
            Base_OverImmersionNotification((r, o) => seen.Add("immersion:" + o.elapsedTimeInHours + ":" + o.warningMessage));
            Base_ShutdownNotification((r, s) => seen.Add("shutdown:" + s.inadvanceTimeInMinutes));
            // Each push is queued. seen stays empty until Base_RunCallback delivers the three
            // notices in push order.
            Assert.True(CaldafenStub_PushNotice(0));
            Assert.True(CaldafenStub_PushNotice(1));
            Assert.True(CaldafenStub_PushNotice(2));
            Assert.Empty(seen);
            Base_RunCallback();
            string token = "";
            // The token read after the pump is the renewed one, ending in ".2". The renewal
            // handler saw exactly that value, with an expiry of 3600.
            Base_GetAccessToken(ref token, 256);
            Assert.EndsWith(".2", token);
            Assert.Equal(new[] { "token:" + token + ":3600", "immersion:1:You have been playing for a long time.", "shutdown:10" }, seen);
        }

        [Fact]
        public void V3NoticesReachTheLastRegisteredHandler()
        {
            StartV3();
            var seen = new List<string>();
            // As in V1, only the last handler registered for a notice is called. V3 outcomes carry
            // ExposureTime and a Msg text instead of the V1 hours and minutes.
            V3Base.Caldafen_AccessTokenRenewed((r, t) => seen.Add("first"));
            V3Base.Caldafen_AccessTokenRenewed((r, t) => seen.Add("token:" + t.AccessToken));
            V3Base.Caldafen_OverImmersionNotification((r, o) => seen.Add("immersion:" + o.ExposureTime));
            V3Base.Caldafen_ShutdownNotification((r, s) => seen.Add("shutdown:" + s.Msg));
            CaldafenStub_PushNotice(0);
            CaldafenStub_PushNotice(1);
            CaldafenStub_PushNotice(2);
            V3Base.Caldafen_RunCallback();
            string token = "";
            V3Base.Caldafen_GetAccessToken(ref token, 256);
            Assert.Equal(new[] { "token:" + token, "immersion:5", "shutdown:The game will shut down soon." }, seen);
        }

        [Fact]
        public void NoticesBeforeTheStartAreRefused()
        {
            uint code = 0;
            // Registering a handler before any session queues a NOT_INITIALIZED result to that
            // handler, which the next Base_RunCallback delivers.
            Base_ShutdownNotification((r, s) => code = r.result.resultCode);
            Base_RunCallback();
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), code);
            // Pushing a notice without a session is refused, and the push returns false.
            Assert.False(CaldafenStub_PushNotice(2));
        }
    }

    public class BaseExternalUrlTests : StandIn
    {
        [Fact]
        public void V1ExternalUrlCallsBackOnceWhenThePageClosesAndRefusesAnEmptyUrlAtOnce()
        {
            StartV1();
            var codes = new List<uint>();
            // A valid URL does not call back while its page is open. Only the empty URL gets an
            // answer at the next pump, and that answer is INVALID_PARAM.
            Base_OpenExternalUrl("https://example.invalid/notice", r => codes.Add(r.result.resultCode));
            Base_OpenExternalUrl("", r => codes.Add(r.result.resultCode));
            Base_RunCallback();
            Assert.Equal(new[] { Code(BaseSDKResultCode.INVALID_PARAM) }, codes);
            // Closing all popups through View ends the open page. The second close adds no second
            // answer, so the page callback fires once, with code 0, after the earlier refusal.
            Assert.True(View.View_Initialize().IsSuccessful());
            Assert.True(View.View_CloseAllPopups().IsSuccessful());
            Assert.True(View.View_CloseAllPopups().IsSuccessful());
            Base_RunCallback();
            Assert.Equal(new[] { Code(BaseSDKResultCode.INVALID_PARAM), 0u }, codes);
        }

        [Fact]
        public void V3ExternalUrlThenCloseAllPopups()
        {
            // V3 has its own CloseAllPopups on Base, which is refused before StartV3.
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), V3Base.Caldafen_CloseAllPopups().ResultCode);
            StartV3();
            var codes = new List<uint>();
            V3Base.Caldafen_OpenExternalUrl("https://example.invalid/notice", r => codes.Add(r.Result.ResultCode));
            // V3 refuses a null URL just as V1 refuses an empty one.
            V3Base.Caldafen_OpenExternalUrl(null, r => codes.Add(r.Result.ResultCode));
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam) }, codes);
            // One close is enough to queue the open page's success answer, which the next
            // Caldafen_RunCallback delivers after the refusal.
            Assert.True(V3Base.Caldafen_CloseAllPopups().IsSuccessful);
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_InvalidParam), 0u }, codes);
        }
    }
}

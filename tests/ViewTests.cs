/*
 * Exercises the view module's popups through V1 and V3 calls against a fixed data set given to
 * UseData. Every open or close callback comes from a small factory that appends a labelled line
 * with the result code to the per-test events list. One assertion on that list therefore checks
 * both which callbacks fired and in what order. Calls are issued first and the pump runs
 * afterwards, so the expected lists also require queued callbacks to fire in issue order. Popups
 * that never opened must report no close, and CloseAllPopups is what makes open popups report
 * their close and, for identity popups, their sim key.
 */
using System;
using System.Collections.Generic;
using Caldafen.PCSDK;
using Xunit;
using static Caldafen.PCSDK.Base;
using static Caldafen.PCSDK.View;
using V3Base = Caldafen.PCSDK.V3.Base;
using V3View = Caldafen.PCSDK.V3.View;

namespace Caldafen.PCSDK.Tests
{
    public abstract class ViewStandIn : StandIn
    {
        /// <summary>
        /// Matches the key of manual popup 2, which the tests expect to open, unlike the other two
        /// manual keys, whose windows have ended or not yet begun.
        /// </summary>
        public const string Key = "CHANNEL-EVENT-000001";
        /// <summary>
        /// One record per line with ' | '-separated fields: a user line, then popups with an id, a
        /// kind and an optional key, from and until. Ids 1 and 3 are the news and coupon popups
        /// that the disallow tests name by id.
        /// </summary>
        protected const string Data = "user | nickname=Viewer | id=777\n" +
            "popup | id=17 | kind=auto\n" +
            "popup | id=1 | kind=news | from=2020-01-01\n" +
            "popup | id=3 | kind=coupon | until=2099-12-31\n" +
            "popup | id=2 | kind=manual | key=" + Key + " | from=2020-01-01 | until=2099-12-31\n" +
            "popup | id=5 | kind=manual | key=CHANNEL-PAST-0000001 | from=2001-01-01 | until=2002-01-01\n" +
            "popup | id=6 | kind=manual | key=CHANNEL-NEXT-0000001 | from=2098-01-01\n";
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test starts with an empty
        /// list.
        /// </summary>
        protected readonly List<string> events = new List<string>();

        /// <summary>
        /// Records the label and the numeric result code, e.g. 'auto 0' on success or 'auto 16'
        /// when refused before start; the V3 form also appends IsPopupCreated.
        /// </summary>
        protected OnPopupFinished Opened(string what) => r => events.Add(what + " " + r.result.resultCode);
        protected OnViewPopupDestroyFinished Closed(string what) => r => events.Add(what + " closed " + r.result.resultCode);
        protected V3View.OnViewPopupCallback Opened3(string what) => (r, info) => events.Add($"{what} {r.Result.ResultCode} {info.IsPopupCreated}");
        protected V3View.OnViewPopupDestroyCallback Closed3(string what) => r => events.Add(what + " closed " + r.Result.ResultCode);

        /// <summary>
        /// Sets the popup data, starts the V1 base and requires View_Initialize to succeed.
        /// </summary>
        protected static void StartView()
        {
            UseData(Data);
            StartV1();
            Assert.True(View_Initialize().IsSuccessful());
        }

        /// <summary>
        /// V3 needs no separate view initialize; a successful StartV3 is enough.
        /// </summary>
        protected static void StartView3()
        {
            UseData(Data);
            Assert.True(StartV3().IsSuccessful);
        }

        /// <summary>
        /// Manual always uses the internal web view, so only the resource key varies between calls.
        /// </summary>
        protected static V3View.ICaldafenPopupParam Mode(V3Base.ECaldafenWebViewMode mode) => new V3View.ICaldafenPopupParam { WebViewMode = mode };
        protected static V3View.ICaldafenManualPopupParam Manual(string key) => new V3View.ICaldafenManualPopupParam { WebViewMode = V3Base.ECaldafenWebViewMode.k_ECaldafenWebViewMode_Internal, ResourceKey = key };
        protected const V3Base.ECaldafenWebViewMode Internal = V3Base.ECaldafenWebViewMode.k_ECaldafenWebViewMode_Internal;
    }

    public class ViewV1Tests : ViewStandIn
    {
        /// <summary>
        /// Kept numeric so interpolated expected strings show the same digits the callbacks record.
        /// </summary>
        const uint NoData = (uint)ViewSDKResultCode.NO_POPUP_DATA;

        [Fact]
        public void V1ViewStartsOnceAfterBaseAndStopsWithIt()
        {
            Assert.Equal(Code(BaseSDKResultCode.BASE_NOT_INITIALIZED), View_Initialize().resultCode);
            StartV1();
            // Initializing with a zero window handle is accepted like the plain initialize and
            // counts for the ALREADY_INITIALIZED check that follows.
            Assert.True(View_InitializeWithWndInfo(IntPtr.Zero).IsSuccessful());
            Assert.Equal(Code(BaseSDKResultCode.ALREADY_INITIALIZED), View_Initialize().resultCode);
            Assert.True(View_UnInitialize().IsSuccessful());
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), View_UnInitialize().resultCode);
            Assert.True(View_Initialize().IsSuccessful());
            // Stopping the base also drops the view's started state, so after a fresh StartV1 the
            // view initializes again instead of reporting ALREADY_INITIALIZED.
            Base_UnInitialize();
            StartV1();
            Assert.True(View_Initialize().IsSuccessful());
            string version = "";
            Assert.True(View_GetVersion(ref version, 64).IsSuccessful());
            Assert.NotEmpty(version);
        }

        [Fact]
        public void V1PopupsOpenTheActivePopupOfTheirKind()
        {
            StartView();
            // Ex variants also take a destroy callback, but none fires here because nothing closes
            // the popups. Every kind opens with code 0, including manual with the external mode,
            // and the single pump delivers all eight in issue order.
            View_AutoPopupEx(WebViewMode.INTERNAL, Opened("auto"), Closed("auto"));
            View_ManualPopupEx(Key, WebViewMode.EXTERNAL, Opened("manual"), Closed("manual"));
            View_NewsPopupEx(WebViewMode.INTERNAL, Opened("news"), Closed("news"));
            View_CouponPopupEx(WebViewMode.INTERNAL, Opened("coupon"), Closed("coupon"));
            View_AutoPopup(WebViewMode.INTERNAL, Opened("auto"));
            View_ManualPopup(Key, WebViewMode.INTERNAL, Opened("manual"));
            View_NewsPopup(WebViewMode.INTERNAL, Opened("news"));
            View_CouponPopup(WebViewMode.INTERNAL, Opened("coupon"));
            Base_RunCallback();
            Assert.Equal(new[] { "auto 0", "manual 0", "news 0", "coupon 0", "auto 0", "manual 0", "news 0", "coupon 0" }, events);
        }

        [Fact]
        public void V1PopupsNotOpenedAreRefusedAndHaveNoDestroy()
        {
            // Issued before the data and base are set up, so it reports 16. The news call after
            // StartV1 but before View_Initialize reports 17.
            View_AutoPopupEx(WebViewMode.INTERNAL, Opened("auto"), Closed("auto"));
            UseData(Data);
            StartV1();
            View_NewsPopupEx(WebViewMode.INTERNAL, Opened("news"), Closed("news"));
            View_Initialize();
            // An empty key and a mode cast from 7 both report 5. Keys whose window has ended or
            // not begun, and keys absent from the data, report NO_POPUP_DATA. No close lines are
            // expected for any of them.
            View_ManualPopupEx("", WebViewMode.INTERNAL, Opened("empty"), Closed("empty"));
            View_CouponPopupEx((WebViewMode)7, Opened("mode"), Closed("mode"));
            View_ManualPopupEx("CHANNEL-PAST-0000001", WebViewMode.INTERNAL, Opened("past"), Closed("past"));
            View_ManualPopupEx("CHANNEL-NEXT-0000001", WebViewMode.INTERNAL, Opened("next"), Closed("next"));
            View_ManualPopup("UNKNOWN", WebViewMode.INTERNAL, Opened("unknown"));
            Base_RunCallback();
            Assert.Equal(new[] { "auto 16", "news 17", "empty 5", "mode 5", $"past {NoData}", $"next {NoData}", $"unknown {NoData}" }, events);
        }

        [Fact]
        public void V1IdentityPopupGivesASimKeyWhenItCloses()
        {
            StartView();
            var keys = new List<string>();
            // The sim-key callback fires only when the popup closes, not when it opens. Each of
            // the two popups yields its own 40-character key.
            View_VerifyIdentificationPopup(true, WebViewMode.INTERNAL, Opened("verify"), (r, sim) => keys.Add(sim));
            View_VerifyIdentificationPopup(false, WebViewMode.INTERNAL, Opened("verify"), (r, sim) => keys.Add(sim));
            Base_RunCallback();
            Assert.Equal(new[] { "verify 0", "verify 0" }, events);
            Assert.Empty(keys);
            // Closing every popup is what delivers both keys.
            View_CloseAllPopups();
            Base_RunCallback();
            Assert.Equal(2, keys.Count);
            Assert.Equal(40, keys[0].Length);
            Assert.NotEqual(keys[0], keys[1]);
        }

        [Fact]
        public void V1DisallowedPopupsStayClosed()
        {
            // Before the start the disallow request reports 16; the same request after StartView
            // reports 0.
            View_SetPopupDisallowed(new CaldafenPCPopupDisallowed { popupId = 1, days = 7 }, r => events.Add("set " + r.result.resultCode));
            StartView();
            View_SetPopupDisallowed(new CaldafenPCPopupDisallowed { popupId = 1, days = 7 }, r => events.Add("set " + r.result.resultCode));
            // With id 1 disallowed, the news popup is refused with NO_POPUP_DATA, while the coupon
            // popup, id 3, still opens.
            View_NewsPopup(WebViewMode.INTERNAL, Opened("news"));
            View_CouponPopup(WebViewMode.INTERNAL, Opened("coupon"));
            // After id 0 is disallowed, the coupon and identity popups are both refused, so 0 is
            // expected to cover every popup rather than one id.
            View_SetPopupDisallowed(new CaldafenPCPopupDisallowed { popupId = 0, days = 1 }, r => events.Add("set " + r.result.resultCode));
            View_CouponPopup(WebViewMode.INTERNAL, Opened("coupon"));
            View_VerifyIdentificationPopup(false, WebViewMode.INTERNAL, Opened("verify"), null);
            Base_RunCallback();
            Assert.Equal(new[] { "set 16", "set 0", $"news {NoData}", "coupon 0", "set 0", $"coupon {NoData}", $"verify {NoData}" }, events);
        }

        [Fact]
        public void V1CloseAllClosesOpenPopupsOnce()
        {
            // CloseAllPopups returns its code directly rather than through a callback.
            Assert.Equal(Code(BaseSDKResultCode.BASE_NOT_INITIALIZED), View_CloseAllPopups().resultCode);
            StartView();
            // This popup has no open callback, and its close callback is expected never to fire,
            // since 'dropped' is absent from the list.
            View_AutoPopupEx(WebViewMode.INTERNAL, null, Closed("dropped"));
            View_ManualPopupEx(Key, WebViewMode.INTERNAL, Opened("manual"), Closed("manual"));
            View_CouponPopupEx(WebViewMode.INTERNAL, Opened("coupon"), Closed("coupon"));
            Base_RunCallback();
            Assert.True(View_CloseAllPopups().IsSuccessful());
            Base_RunCallback();
            // A second close-all still succeeds but adds no lines, so each popup reports its close
            // only once.
            Assert.True(View_CloseAllPopups().IsSuccessful());
            Base_RunCallback();
            Assert.Equal(new[] { "manual 0", "coupon 0", "manual closed 0", "coupon closed 0" }, events);
            // Once the view is stopped, close-all reports NOT_INITIALIZED rather than
            // BASE_NOT_INITIALIZED.
            View_UnInitialize();
            Assert.Equal(Code(BaseSDKResultCode.NOT_INITIALIZED), View_CloseAllPopups().resultCode);
        }

        [Fact]
        public void V1WebOpenKeyComesFromTheGameAndPlayer()
        {
            var keys = new List<string>();
            // Each entry is the result code, a space and the key. A success is '0 ' plus a
            // 40-character key, 42 characters in all; the call refused before start gives '16 '
            // with an empty key.
            OnFetchWebOpenKeyFinished got = (r, key) => keys.Add(r.result.resultCode + " " + key);
            View_FetchWebOpenKey(got);
            StartView();
            View_FetchWebOpenKey(got);
            // Asking twice with the same game and player yields the same key; after restarting
            // with another gameId the key differs.
            View_FetchWebOpenKey(got);
            Base_RunCallback();
            Base_UnInitialize();
            StartV1(gameId: "GAME_TEST_02");
            View_Initialize();
            View_FetchWebOpenKey(got);
            Base_RunCallback();
            Assert.Equal("16 ", keys[0]);
            Assert.Equal(42, keys[1].Length);
            Assert.Equal(keys[1], keys[2]);
            Assert.NotEqual(keys[1], keys[3]);
        }
    }

    public class ViewV3Tests : ViewStandIn
    {
        /// <summary>
        /// The V3 no-data code, kept numeric for the same string comparisons.
        /// </summary>
        const uint NoData = (uint)V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NoPopupData;

        [Fact]
        public void V3PopupsOpenTheActivePopupOfTheirKind()
        {
            StartView3();
            V3View.Caldafen_AutoPopup(Mode(Internal), Opened3("auto"), Closed3("auto"));
            // A null close callback is accepted. The V3 open callback also reports IsPopupCreated,
            // True for every popup that opened.
            V3View.Caldafen_ManualPopup(Manual(Key), Opened3("manual"), null);
            V3View.Caldafen_NewsPopup(Mode(V3Base.ECaldafenWebViewMode.k_ECaldafenWebViewMode_External), Opened3("news"), Closed3("news"));
            V3View.Caldafen_CouponPopup(Mode(Internal), Opened3("coupon"), Closed3("coupon"));
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { "auto 0 True", "manual 0 True", "news 0 True", "coupon 0 True" }, events);
        }

        [Fact]
        public void V3PopupsNotOpenedAreRefusedAndSaySo()
        {
            // Refusals follow the V1 codes: 16 before start, 5 for a null key or the Invalid mode,
            // no-data otherwise. Each reports IsPopupCreated False, and the later close-all adds
            // no 'closed' lines, so refused popups never report a close.
            V3View.Caldafen_AutoPopup(Mode(Internal), Opened3("auto"), Closed3("auto"));
            StartView3();
            V3View.Caldafen_ManualPopup(Manual(null), Opened3("empty"), Closed3("empty"));
            V3View.Caldafen_NewsPopup(Mode(V3Base.ECaldafenWebViewMode.k_ECaldafenWebViewMode_Invalid), Opened3("mode"), Closed3("mode"));
            V3View.Caldafen_ManualPopup(Manual("CHANNEL-PAST-0000001"), Opened3("past"), Closed3("past"));
            V3View.Caldafen_ManualPopup(Manual("UNKNOWN"), Opened3("unknown"), Closed3("unknown"));
            V3Base.Caldafen_RunCallback();
            V3Base.Caldafen_CloseAllPopups();
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { "auto 16 False", "empty 5 False", "mode 5 False", $"past {NoData} False", $"unknown {NoData} False" }, events);
        }

        [Fact]
        public void V3IdentityPopupGivesASimKeyWhenItCloses()
        {
            StartView3();
            var keys = new List<string>();
            // Opens one identity popup with each CompareIdentifier value; as in V1, the keys only
            // arrive when the popups close.
            foreach (var compare in new[] { true, false })
            {
                V3View.Caldafen_VerifyIdentificationPopup(new V3View.ICaldafenVerifyIdentificationPopupParam { WebViewMode = Internal, CompareIdentifier = compare },
                    Opened3("verify"), (r, info) => keys.Add(info.SimKey));
            }
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { "verify 0 True", "verify 0 True" }, events);
            Assert.Empty(keys);
            V3Base.Caldafen_CloseAllPopups();
            V3Base.Caldafen_RunCallback();
            Assert.Equal(2, keys.Count);
            Assert.Equal(40, keys[0].Length);
            Assert.NotEqual(keys[0], keys[1]);
        }

        [Fact]
        public void V3DisallowedPopupsStayClosed()
        {
            V3View.OnSetPopupDisallowedCallback set = r => events.Add("set " + r.Result.ResultCode);
            // Before the start this reports 16. Afterwards, disallowing id 3 refuses the coupon
            // popup but leaves news open, and disallowing id 16 then refuses the identity popup.
            V3View.Caldafen_SetPopupDisallowed(new V3View.ICaldafenSetPopupDisallowedParam { PopupId = 3, Days = 2 }, set);
            StartView3();
            V3View.Caldafen_SetPopupDisallowed(new V3View.ICaldafenSetPopupDisallowedParam { PopupId = 3, Days = 2 }, set);
            V3View.Caldafen_CouponPopup(Mode(Internal), Opened3("coupon"), null);
            V3View.Caldafen_NewsPopup(Mode(Internal), Opened3("news"), null);
            V3View.Caldafen_SetPopupDisallowed(new V3View.ICaldafenSetPopupDisallowedParam { PopupId = 16, Days = 1 }, set);
            V3View.Caldafen_VerifyIdentificationPopup(new V3View.ICaldafenVerifyIdentificationPopupParam { WebViewMode = Internal }, Opened3("verify"), null);
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { "set 16", "set 0", $"coupon {NoData} False", "news 0 True", "set 0", $"verify {NoData} False" }, events);
        }

        [Fact]
        public void V3CloseAllClosesOpenPopupsOnce()
        {
            // Before the start the V3 close-all reports NotInitialized.
            Assert.Equal(Code(V3Base.ECaldafenCommonResultCode.k_ECaldafenCommonResultCode_NotInitialized), V3Base.Caldafen_CloseAllPopups().ResultCode);
            StartView3();
            // As in V1, the popup without an open callback never reports its close, and a second
            // close-all adds nothing.
            V3View.Caldafen_AutoPopup(Mode(Internal), null, Closed3("dropped"));
            V3View.Caldafen_NewsPopup(Mode(Internal), Opened3("news"), Closed3("news"));
            V3View.Caldafen_ManualPopup(Manual(Key), Opened3("manual"), Closed3("manual"));
            V3Base.Caldafen_RunCallback();
            Assert.True(V3Base.Caldafen_CloseAllPopups().IsSuccessful);
            V3Base.Caldafen_RunCallback();
            Assert.True(V3Base.Caldafen_CloseAllPopups().IsSuccessful);
            V3Base.Caldafen_RunCallback();
            Assert.Equal(new[] { "news 0 True", "manual 0 True", "news closed 0", "manual closed 0" }, events);
        }
    }
}

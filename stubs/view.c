/* Stand-in for the platform's native SDK: View module (popups), V1 (CaldafenAPI_*, ViewSDK) and
 * V3 (Caldafen_*), and the popup server behind it. Not the real SDK; see stub.h. The overlay that
 * draws popups is not rebuilt: this keeps which popups are open and answers as the overlay would.
 * The popup catalogue is the data file's "popup" rows: id (as in the disallow call), kind (auto,
 * manual, news, coupon), key (manual popups), from/until (active period, UTC dates YYYY-MM-DD).
 * The identity verification popup is not in the catalogue: it opens unless disallowed (id 16). */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SDK "ViewSDK"
enum { M_SET_POPUP_DISALLOWED = 160, M_CLOSE_ALL_POPUPS = 161, M_FETCH_WEB_OPEN_KEY = 162 };
enum { V1_NO_POPUP_DATA = 87, V3_METHOD_SET_POPUP_DISALLOWED = 1005 };
enum { P_AUTO, P_MANUAL, P_NEWS, P_COUPON, P_VERIFY };
static const char *const g_kinds[] = { "auto", "manual", "news", "coupon" };
static const uint32_t g_v1Method[] = { 81, 83, 85, 87, 91 };
static const uint32_t g_v3Method[] = { 1000, 1001, 1002, 1003, 1004 };
#define VERIFY_POPUP_ID 16
/* V3 kinds: the params the game creates, and the objects handed to callbacks */
enum { K_DISALLOWED_PARAM = 1500, K_POPUP_PARAM, K_MANUAL_PARAM, K_VERIFY_PARAM, K_VERIFY_DESTROY_INFO, K_POPUP_CREATION_INFO = 12 };

static bool g_viewInitialized; /* V1 View_Initialize */
static struct { uint32_t id; time_t until; } g_disallowed[32]; /* id 0: every popup */
static int g_ndisallowed;

static void view_reset(void) { g_viewInitialized = false; g_ndisallowed = 0; }
__attribute__((constructor)) static void reg(void) { register_reset(view_reset); }

static bool disallowed(uint32_t id)
{
    for (int i = 0; i < g_ndisallowed; i++)
        if ((g_disallowed[i].id == id || g_disallowed[i].id == 0) && g_disallowed[i].until > time(NULL)) return true;
    return false;
}

static void disallow(uint32_t id, uint32_t days)
{
    int i = 0;
    while (i < g_ndisallowed && g_disallowed[i].id != id) i++;
    if (i == 32) return;
    if (i == g_ndisallowed) g_ndisallowed++;
    g_disallowed[i].id = id;
    g_disallowed[i].until = time(NULL) + (time_t)days * 86400;
}

/* A missing date leaves that end of the period open. */
static bool date_passed(const Row *row, const char *key, bool passed_if_absent)
{
    struct tm t;
    memset(&t, 0, sizeof t);
    const char *v = row_get(row, key);
    if (!v || sscanf(v, "%d-%d-%d", &t.tm_year, &t.tm_mon, &t.tm_mday) != 3) return passed_if_absent;
    t.tm_year -= 1900; t.tm_mon -= 1;
    return timegm(&t) <= time(NULL);
}

/* The request's result: an unknown mode or empty manual key is refused, else the first active,
 * allowed popup of the kind is opened, else noData. */
static uint32_t find_popup(int kind, uint32_t mode, const u16 *key, uint32_t noData)
{
    if (mode > 1 || (kind == P_MANUAL && u16empty(key))) return RC_INVALID_PARAM;
    if (kind == P_VERIFY) return disallowed(VERIFY_POPUP_ID) ? noData : RC_SUCCESS;
    char *k = u8from(key);
    uint32_t rc = noData;
    for (const Row *r = data_first("popup"); r && rc != RC_SUCCESS; r = data_next(r)) {
        const char *rk = row_get(r, "kind"), *rkey = row_get(r, "key");
        if (rk && !strcmp(rk, g_kinds[kind]) && (kind != P_MANUAL || (rkey && !strcmp(rkey, k)))
            && date_passed(r, "from", true) && !date_passed(r, "until", false) && !disallowed((uint32_t)row_int(r, "id", 0)))
            rc = RC_SUCCESS;
    }
    free(k);
    return rc;
}

/* A 40 hex character key derived from the text (FNV-1a, three seeds). */
static u16 *derive_key(const char *fmt, unsigned long long a, const char *b)
{
    char *text = NULL, hex[49];
    if (asprintf(&text, fmt, a, b) < 0) return u16from("");
    for (int k = 0; k < 3; k++) {
        uint64_t h = 1469598103934665603ULL ^ (uint64_t)(k + 1);
        for (const char *c = text; *c; c++) h = (h ^ (unsigned char)*c) * 1099511628211ULL;
        snprintf(hex + k * 16, 17, "%016llx", (unsigned long long)h);
    }
    free(text);
    hex[40] = 0;
    return u16from(hex);
}
static u16 *sim_key(bool compare) { return derive_key("sim|%llu|%s", player_id(), compare ? "compare" : "plain"); }

/* ================= V1 ================= */
#pragma pack(push, 4)
typedef struct { uint32_t popupId, days; } DisallowedV1;
#pragma pack(pop)

static uint32_t v1_ready(void) { return module_ready(g_viewInitialized); }

EXPORT V1Result CaldafenAPI_ViewInitialize(void) { return module_start(SDK, &g_viewInitialized); }
EXPORT V1Result CaldafenAPI_ViewInitializeWithWndInfo(void *mainWnd) { (void)mainWnd; return module_start(SDK, &g_viewInitialized); } /* nothing is drawn */
EXPORT V1Result CaldafenAPI_ViewUnInitialize(void) { return module_stop(SDK, &g_viewInitialized); }
EXPORT V1Result CaldafenAPI_ViewGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

/* The finished callback; then an opened popup keeps its destroy job until it closes, and a popup
 * not opened gets its destroy callback at once with POPUP_NOT_CREATED. */
static void v1_popup(int kind, uint32_t mode, const u16 *key, bool compare, void *onFinished, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = v1_ready();
    if (rc == RC_SUCCESS) rc = find_popup(kind, mode, key, V1_NO_POPUP_DATA);
    job_push(v1_job(onFinished, 1, SDK, g_v1Method[kind], rc, userData, 0, 0, 0));
    u16 *sim = kind == P_VERIFY && rc == RC_SUCCESS ? sim_key(compare) : NULL;
    Job *j = v1_job(onDestroy, 2, SDK, g_v1Method[kind], rc == RC_SUCCESS ? RC_SUCCESS : RC_POPUP_NOT_CREATED, userData2, (intptr_t)sim, 0, 0);
    job_own(j, sim, free);
    if (rc == RC_SUCCESS) popup_open(j);
    else job_push(j);
}
EXPORT void CaldafenAPI_AutoPopup(uint32_t mode, void *fn, void *ud) { v1_popup(P_AUTO, mode, NULL, false, fn, NULL, ud, NULL); }
EXPORT void CaldafenAPI_AutoPopupEx(uint32_t mode, void *fn, void *destroy, void *ud, void *ud2) { v1_popup(P_AUTO, mode, NULL, false, fn, destroy, ud, ud2); }
EXPORT void CaldafenAPI_ManualPopup(const u16 *key, uint32_t mode, void *fn, void *ud) { v1_popup(P_MANUAL, mode, key, false, fn, NULL, ud, NULL); }
EXPORT void CaldafenAPI_ManualPopupEx(const u16 *key, uint32_t mode, void *fn, void *destroy, void *ud, void *ud2) { v1_popup(P_MANUAL, mode, key, false, fn, destroy, ud, ud2); }
EXPORT void CaldafenAPI_NewsPopup(uint32_t mode, void *fn, void *ud) { v1_popup(P_NEWS, mode, NULL, false, fn, NULL, ud, NULL); }
EXPORT void CaldafenAPI_NewsPopupEx(uint32_t mode, void *fn, void *destroy, void *ud, void *ud2) { v1_popup(P_NEWS, mode, NULL, false, fn, destroy, ud, ud2); }
EXPORT void CaldafenAPI_CouponPopup(uint32_t mode, void *fn, void *ud) { v1_popup(P_COUPON, mode, NULL, false, fn, NULL, ud, NULL); }
EXPORT void CaldafenAPI_CouponPopupEx(uint32_t mode, void *fn, void *destroy, void *ud, void *ud2) { v1_popup(P_COUPON, mode, NULL, false, fn, destroy, ud, ud2); }
EXPORT void CaldafenAPI_VerifyIdentificationPopup(bool compare, uint32_t mode, void *fn, void *destroy, void *ud, void *ud2) { v1_popup(P_VERIFY, mode, NULL, compare, fn, destroy, ud, ud2); }

EXPORT void CaldafenAPI_SetPopupDisallowed(const DisallowedV1 *p, void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    if (rc == RC_SUCCESS && !p) rc = RC_INVALID_PARAM;
    if (rc == RC_SUCCESS) disallow(p->popupId, p->days);
    job_push(v1_job(fn, 1, SDK, M_SET_POPUP_DISALLOWED, rc, userData, 0, 0, 0));
}

EXPORT V1Result CaldafenAPI_ViewCloseAllPopups(void)
{
    uint32_t rc = v1_ready();
    if (rc == RC_SUCCESS) popups_close_all();
    return v1_result(SDK, M_CLOSE_ALL_POPUPS, rc);
}

/* The key the game's web views open with, from the game and the player; no sign-in needed. */
EXPORT void CaldafenAPI_FetchWebOpenKey(void *fn, void *userData)
{
    uint32_t rc = v1_ready();
    char *game = u8from(g_base.gameId);
    u16 *key = rc == RC_SUCCESS ? derive_key("web|%llu|%s", player_id(), game) : u16from("");
    free(game);
    Job *j = v1_job(fn, 2, SDK, M_FETCH_WEB_OPEN_KEY, rc, userData, (intptr_t)key, 0, 0);
    job_own(j, key, free);
    job_push(j);
}

/* ================= V3 ================= */
/* PopupParam i0 mode; ManualPopupParam i0 mode, s0 key; VerifyIdentificationPopupParam i0 mode,
 * i1 compare; SetPopupDisallowedParam i0 popup id, i1 days; VerifyIdentificationPopupDestroyInfo
 * s0 sim key; PopupCreationInfo i0 created */
V3_GET_I(ICaldafenPopupParam, GetWebViewMode, int32_t, 0)
V3_SET_I(ICaldafenPopupParam, SetWebViewMode, int32_t, 0)
V3_GET_I(ICaldafenManualPopupParam, GetWebViewMode, int32_t, 0)
V3_SET_I(ICaldafenManualPopupParam, SetWebViewMode, int32_t, 0)
V3_GET_S(ICaldafenManualPopupParam, GetResourceKey, 0)
V3_SET_S(ICaldafenManualPopupParam, SetResourceKey, 0)
V3_GET_I(ICaldafenVerifyIdentificationPopupParam, GetWebViewMode, int32_t, 0)
V3_SET_I(ICaldafenVerifyIdentificationPopupParam, SetWebViewMode, int32_t, 0)
V3_GET_I(ICaldafenVerifyIdentificationPopupParam, GetCompareIdentifier, bool, 1)
V3_SET_I(ICaldafenVerifyIdentificationPopupParam, SetCompareIdentifier, bool, 1)
V3_GET_I(ICaldafenSetPopupDisallowedParam, GetPopupId, uint32_t, 0)
V3_SET_I(ICaldafenSetPopupDisallowedParam, SetPopupId, uint32_t, 0)
V3_GET_I(ICaldafenSetPopupDisallowedParam, GetDays, uint32_t, 1)
V3_SET_I(ICaldafenSetPopupDisallowedParam, SetDays, uint32_t, 1)
V3_GET_S(ICaldafenVerifyIdentificationPopupDestroyInfo, GetSimKey, 0)
V3_GET_I(ICaldafenPopupCreationInfo, IsPopupCreated, bool, 0)

/* The finished callback carries the creation info; an opened popup keeps its destroy job until it
 * closes, and a popup not opened has no destroy callback (the creation info tells the game). */
static void v3_popup(int kind, int paramKind, Obj *p, void *onFinished, void *onDestroy, void *userData, void *userData2)
{
    uint32_t rc = !g_base.initialized ? RC_BASE_NOT_INITIALIZED : !p || p->kind != paramKind ? RC_INVALID_PARAM
                : find_popup(kind, (uint32_t)p->i[0], p->s[0], RC_NO_POPUP_DATA);
    Obj *info = obj_new(K_POPUP_CREATION_INFO, false);
    info->i[0] = rc == RC_SUCCESS;
    Job *j = v3_job(onFinished, 2, g_v3Method[kind], rc, userData, (intptr_t)info, 0, 0);
    job_own(j, info, release_obj);
    job_push(j);
    if (rc != RC_SUCCESS) return;
    Obj *destroyInfo = NULL;
    if (kind == P_VERIFY) { destroyInfo = obj_new(K_VERIFY_DESTROY_INFO, false); destroyInfo->s[0] = sim_key(p->i[1] != 0); }
    j = v3_job(onDestroy, 2, g_v3Method[kind], RC_SUCCESS, userData2, (intptr_t)destroyInfo, 0, 0);
    job_own(j, destroyInfo, release_obj);
    popup_open(j);
}
EXPORT void Caldafen_AutoPopup(Obj *p, void *fn, void *destroy, void *ud, void *ud2) { v3_popup(P_AUTO, K_POPUP_PARAM, p, fn, destroy, ud, ud2); }
EXPORT void Caldafen_ManualPopup(Obj *p, void *fn, void *destroy, void *ud, void *ud2) { v3_popup(P_MANUAL, K_MANUAL_PARAM, p, fn, destroy, ud, ud2); }
EXPORT void Caldafen_NewsPopup(Obj *p, void *fn, void *destroy, void *ud, void *ud2) { v3_popup(P_NEWS, K_POPUP_PARAM, p, fn, destroy, ud, ud2); }
EXPORT void Caldafen_CouponPopup(Obj *p, void *fn, void *destroy, void *ud, void *ud2) { v3_popup(P_COUPON, K_POPUP_PARAM, p, fn, destroy, ud, ud2); }
EXPORT void Caldafen_VerifyIdentificationPopup(Obj *p, void *fn, void *destroy, void *ud, void *ud2) { v3_popup(P_VERIFY, K_VERIFY_PARAM, p, fn, destroy, ud, ud2); }

EXPORT void Caldafen_SetPopupDisallowed(Obj *p, void *fn, void *userData)
{
    uint32_t rc = !g_base.initialized ? RC_BASE_NOT_INITIALIZED : !p || p->kind != K_DISALLOWED_PARAM ? RC_INVALID_PARAM : RC_SUCCESS;
    if (rc == RC_SUCCESS) disallow((uint32_t)p->i[0], (uint32_t)p->i[1]);
    job_push(v3_job(fn, 2, V3_METHOD_SET_POPUP_DISALLOWED, rc, userData, 0, 0, 0));
}

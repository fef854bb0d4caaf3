/* Stand-in for the platform's native SDK: Base module, V1 (CaldafenAPI_*) and V3 (Caldafen_*).
 * There is no launcher, overlay or token server here: the session, the token and the player
 * come from this stand-in and its data file. Not the real SDK; see stub.h. */
#define _GNU_SOURCE
#include "stub.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define SDK "BaseSDK"
enum {
    M_INITIALIZE = 1, M_UNINITIALIZE = 2, M_GET_VERSION = 5, M_GET_ACCESS_TOKEN = 64,
    M_ACCESS_TOKEN_RENEWED = 65, M_GET_USER = 66, M_SET_LANGUAGE = 67, M_OVER_IMMERSION = 68,
    M_SHUTDOWN = 69, M_GET_TRACE_HINT = 71, M_SET_GAME_PROFILE = 72, M_GET_GDS = 73,
    M_GET_SIGNIN = 74, M_RESTART = 75, M_RESTART_ASYNC = 76, M_OPEN_EXTERNAL_URL = 77,
    M_GET_CLOUD_SAVING_PATH = 78, M_VIETNAM_AGE_RATING = 79, M_VIETNAM_OVER_IMMERSION = 80,
    M_CLOSE_ALL_POPUPS = 81
};
/* V3 kinds of the objects Base returns */
enum {
    K_USER = 3, K_ACCESS_TOKEN = 4, K_GDS = 5, K_SIGNIN = 6, K_OVER_IMMERSION = 7,
    K_VIETNAM_AGE_RATING = 8, K_VIETNAM_OVER_IMMERSION = 9, K_SHUTDOWN = 10, K_RESTART_OUTCOME = 11
};

BaseState g_base;

/* The kinds of notice the servers push; one registration per kind and generation. */
enum { N_TOKEN, N_OVER_IMMERSION, N_SHUTDOWN, N_VIETNAM_AGE_RATING, N_VIETNAM_OVER_IMMERSION, N_COUNT };
static const uint32_t g_noticeMethod[N_COUNT] = { M_ACCESS_TOKEN_RENEWED, M_OVER_IMMERSION, M_SHUTDOWN, M_VIETNAM_AGE_RATING, M_VIETNAM_OVER_IMMERSION };
static struct { void *fn; void *userData; } g_v1Notice[N_COUNT], g_v3Notice[N_COUNT];

static const char *const g_languages[] = { "system", "en", "ko", "ja", "zh-cn", "zh-tw", "de", "fr", "es", "pt", "th", "vi" };

unsigned long long player_id(void) { return (unsigned long long)row_int(data_first("user"), "id", 0); }

static void set_held(u16 **field, const u16 *value) { free(*field); *field = u16dup(value ? value : U16_EMPTY); }

/* Keeps the params that a later start without params relies on; empty required params are refused.
 * A running session keeps the values it started with. */
static uint32_t hold_params(const u16 *env, const u16 *gameId, const u16 *appKey, const u16 *platform)
{
    if (u16empty(gameId) || u16empty(appKey)) return RC_INVALID_PARAM;
    if (g_base.initialized) return RC_SUCCESS;
    set_held(&g_base.environment, env);
    set_held(&g_base.gameId, gameId);
    set_held(&g_base.appKey, appKey);
    set_held(&g_base.platformName, platform);
    return RC_SUCCESS;
}

static void issue_token(void)
{
    char *game = u8from(g_base.gameId);
    free(g_base.token);
    g_base.token = u16fmt("%s.%llu.%llx.%d", game, player_id(), g_base.sessionNo, ++g_base.tokenSerial);
    free(game);
}
static int token_expire_in(void) { return (int)row_int(data_first("token"), "expire_in", 3600); }

static uint32_t start(void)
{
    if (g_base.initialized) return RC_ALREADY_INITIALIZED;
    if (u16empty(g_base.gameId) || u16empty(g_base.appKey)) return RC_INVALID_PARAM;
    data_load();
    g_base.initialized = true;
    static unsigned long long starts;
    g_base.sessionNo = ((unsigned long long)time(NULL) << 20) ^ ((unsigned long long)getpid() << 8) ^ ++starts;
    g_base.tokenSerial = 0;
    issue_token();
    return RC_SUCCESS;
}

static uint32_t stop(void)
{
    if (!g_base.initialized) return RC_NOT_INITIALIZED;
    queue_clear();
    popups_drop();
    memset(g_v1Notice, 0, sizeof g_v1Notice);
    memset(g_v3Notice, 0, sizeof g_v3Notice);
    run_resets();
    /* the session ends: the held params go with it */
    u16 **held[] = { &g_base.environment, &g_base.gameId, &g_base.appKey, &g_base.platformName, &g_base.token, &g_base.shopKey };
    for (size_t i = 0; i < sizeof held / sizeof *held; i++) { free(*held[i]); *held[i] = NULL; }
    free(g_base.language); g_base.language = NULL;
    free(g_base.worldId); g_base.worldId = NULL;
    g_base.characterNo = 0;
    g_base.mainWnd = NULL;
    g_base.initialized = false;
    return RC_SUCCESS;
}

static uint32_t copy_out(u16 *buf, uint32_t length, const u16 *text, bool needsStart)
{
    if (needsStart && !g_base.initialized) { if (buf && length) buf[0] = 0; return RC_NOT_INITIALIZED; }
    if (!buf || !length) return RC_INVALID_PARAM;
    u16copy(buf, length, text);
    return RC_SUCCESS;
}

static u16 *cloud_path(void)
{
    const char *root = row_get(data_first("cloud"), "root");
    char *game = u8from(g_base.gameId), *dir = NULL;
    if (asprintf(&dir, "%s/%s/%llu", root ? root : "/tmp/caldafen-cloud", game, player_id()) < 0) dir = NULL;
    for (char *p = dir ? dir + 1 : NULL; p && *p; p++)
        if (*p == '/') { *p = 0; mkdir(dir, 0755); *p = '/'; }
    if (dir) mkdir(dir, 0755);
    u16 *path = u16from(dir);
    free(game); free(dir);
    return path;
}

static const char *version_text(void) { return "3.0.0-stand-in"; }

V1Result module_start(const char *sdk, bool *started)
{
    uint32_t rc = !g_base.initialized ? RC_BASE_NOT_INITIALIZED : *started ? RC_ALREADY_INITIALIZED : RC_SUCCESS;
    if (rc == RC_SUCCESS) *started = true;
    return v1_result(sdk, M_INITIALIZE, rc);
}
uint32_t module_ready(bool started) { return !g_base.initialized ? RC_BASE_NOT_INITIALIZED : !started ? RC_NOT_INITIALIZED : RC_SUCCESS; }
V1Result module_stop(const char *sdk, bool *started)
{
    uint32_t rc = module_ready(*started);
    *started = false;
    return v1_result(sdk, M_UNINITIALIZE, rc);
}
V1Result module_version(const char *sdk, u16 *buf, uint32_t size)
{
    u16 *v = u16from(version_text());
    V1Result r = v1_result(sdk, M_GET_VERSION, copy_out(buf, size, v, false));
    free(v);
    return r;
}

static uint32_t set_language(const char *lang)
{
    for (size_t i = 0; i < sizeof g_languages / sizeof *g_languages; i++)
        if (lang && !strcasecmp(lang, g_languages[i])) {
            if (!g_base.initialized) return RC_NOT_INITIALIZED;
            free(g_base.language);
            g_base.language = u16from(g_languages[i]);
            return RC_SUCCESS;
        }
    return RC_INVALID_PARAM;
}
static u16 *language(void) { return u16dup(g_base.language ? g_base.language : U16_EMPTY); }

static uint32_t set_game_profile(const u16 *worldId, long long characterNo)
{
    if (!g_base.initialized) return RC_NOT_INITIALIZED;
    if (u16empty(worldId)) return RC_INVALID_PARAM;
    set_held(&g_base.worldId, worldId);
    g_base.characterNo = characterNo;
    return RC_SUCCESS;
}

/* An empty page is refused at once; an opened page stays open in the overlay, and its callback
 * fires when the page closes with the popups (or is dropped unfired when Base stops). */
static uint32_t open_url(const u16 *url) { return !g_base.initialized ? RC_NOT_INITIALIZED : u16empty(url) ? RC_INVALID_PARAM : RC_SUCCESS; }
static void open_page(Job *j, uint32_t rc) { if (rc == RC_SUCCESS) popup_open(j); else job_push(j); }

/* Registration before the start is answered NOT_INITIALIZED, with an empty payload, and kept
 * nowhere. */
static const int g_noticeKind[N_COUNT] = { K_ACCESS_TOKEN, K_OVER_IMMERSION, K_SHUTDOWN, K_VIETNAM_AGE_RATING, K_VIETNAM_OVER_IMMERSION };
static void register_notice(bool v3, int kind, void *fn, void *userData)
{
    if (!g_base.initialized) {
        void *empty = v3 ? (void *)obj_new(g_noticeKind[kind], false) : calloc(1, 256); /* zeroed: no deleter, no strings */
        Job *j = v3 ? v3_job(fn, 2, g_noticeMethod[kind], RC_NOT_INITIALIZED, userData, (intptr_t)empty, 0, 0)
                    : v1_job(fn, 2, SDK, g_noticeMethod[kind], RC_NOT_INITIALIZED, userData, (intptr_t)empty, 0, 0);
        job_own(j, empty, v3 ? release_obj : free);
        job_push(j);
        return;
    }
    (v3 ? g_v3Notice : g_v1Notice)[kind].fn = fn;
    (v3 ? g_v3Notice : g_v1Notice)[kind].userData = userData;
}

/* ================= V1 ================= */
#pragma pack(push, 4)
typedef struct { u16 *environment, *gameId, *applicationKey; } InitParam;
typedef struct {
    u16 *environment, *gameId, *applicationKey; uint32_t waitTimeMillisec; bool launchLauncher;
    u16 *platformName; uint64_t reserved[5];
} InitParamEx2;
typedef struct { void (*deleter)(void *); u16 *accessToken; int32_t expireIn; } TokenV1;
typedef struct { void (*deleter)(void *); u16 *nickname; uint64_t gameUserId; } UserV1;
typedef struct { void (*deleter)(void *); bool isDefault; u16 *nation, *regulation, *timeZone; int32_t utcOffset; u16 *language; } GdsV1;
typedef struct { void (*deleter)(void *); bool personVerify, emailVerify; u16 *nationality, *providerCode; int32_t accountType; } SigninV1;
typedef struct { void (*deleter)(void *); u16 *warningMessage; int32_t elapsedTimeInHours, minExposureTimeInSeconds; } OverImmersionV1;
typedef struct { void (*deleter)(void *); u16 *shutdownMessage; int32_t exposureTimeInSeconds, inadvanceTimeInMinutes; } ShutdownV1;
typedef struct { void (*deleter)(void *); u16 *sessionId, *refSessionId, *uuid, *serviceProtocol, *refSourceType; } TraceHintV1;
typedef struct { u16 *worldId; int64_t characterNumber; } GameProfileV1;
typedef struct {
    void (*deleter)(void *); uint32_t overlayMode; int32_t overlayType; float overlayScale, overlayOpacity;
    int32_t ageRating; u16 *message; float displayPositionX, displayPositionY; u16 *language; uint64_t reserved[10];
} AgeRatingV1;
typedef struct {
    void (*deleter)(void *); uint32_t overlayMode; int32_t overlayType; float overlayScale, overlayOpacity;
    int32_t ageRating; u16 *message, *styledMessage; int32_t elapsedTime, exposureTime; float expandAnimationTime,
    displayPositionX, displayPositionY; u16 *language; uint64_t reserved[10];
} OverimmersionInfoV1;
#pragma pack(pop)

static void free_token(void *p) { TokenV1 *t = p; free(t->accessToken); t->deleter = NULL; }
static void free_user(void *p) { UserV1 *u = p; free(u->nickname); u->deleter = NULL; }
static void free_gds(void *p) { GdsV1 *g = p; free(g->nation); free(g->regulation); free(g->timeZone); free(g->language); g->deleter = NULL; }
static void free_signin(void *p) { SigninV1 *s = p; free(s->nationality); free(s->providerCode); s->deleter = NULL; }
static void free_over_immersion(void *p) { OverImmersionV1 *o = p; free(o->warningMessage); o->deleter = NULL; }
static void free_shutdown(void *p) { ShutdownV1 *s = p; free(s->shutdownMessage); s->deleter = NULL; }
static void free_trace(void *p) { TraceHintV1 *t = p; free(t->sessionId); free(t->refSessionId); free(t->uuid); free(t->serviceProtocol); free(t->refSourceType); t->deleter = NULL; }
static void free_age_rating(void *p) { AgeRatingV1 *a = p; free(a->message); free(a->language); a->deleter = NULL; }
static void free_overimmersion_info(void *p) { OverimmersionInfoV1 *o = p; free(o->message); free(o->styledMessage); free(o->language); o->deleter = NULL; }

EXPORT bool CaldafenAPI_RestartAppIfNecessary(InitParam *p)
{
    if (p) hold_params(p->environment, p->gameId, p->applicationKey, NULL);
    return true; /* no launcher started this game: a restart through it is always needed */
}

static void restart_async(const u16 *env, const u16 *gameId, const u16 *appKey, const u16 *platform, void *fn, void *userData)
{
    uint32_t rc = hold_params(env, gameId, appKey, platform);
    job_push(v1_job(fn, 2, SDK, M_RESTART_ASYNC, rc, userData, true, 0, 0));
}
EXPORT void CaldafenAPI_RestartAppIfNecessaryAsync(InitParam *p, uint32_t wait, void *fn, void *userData)
{
    (void)wait;
    restart_async(p->environment, p->gameId, p->applicationKey, NULL, fn, userData);
}
EXPORT void CaldafenAPI_RestartAppIfNecessaryAsyncEx(InitParam *p, uint32_t wait, bool launchLauncher, void *fn, void *userData)
{
    (void)wait; (void)launchLauncher; /* nothing is launched here */
    restart_async(p->environment, p->gameId, p->applicationKey, NULL, fn, userData);
}
EXPORT void CaldafenAPI_RestartAppIfNecessaryAsyncEx2(InitParamEx2 *p, void *fn, void *userData)
{
    restart_async(p->environment, p->gameId, p->applicationKey, p->platformName, fn, userData);
}

EXPORT void CaldafenAPI_BaseInitialize(InitParam *p, void *fn, void *userData)
{
    uint32_t rc = g_base.initialized ? RC_ALREADY_INITIALIZED : hold_params(p->environment, p->gameId, p->applicationKey, NULL);
    if (rc == RC_SUCCESS) rc = start();
    job_push(v1_job(fn, 1, SDK, M_INITIALIZE, rc, userData, 0, 0, 0));
}
EXPORT void CaldafenAPI_BaseInitializeEx(void *fn, void *userData)
{
    job_push(v1_job(fn, 1, SDK, M_INITIALIZE, start(), userData, 0, 0, 0));
}
EXPORT V1Result CaldafenAPI_BaseUnInitialize(void) { return v1_result(SDK, M_UNINITIALIZE, stop()); }

EXPORT V1Result CaldafenAPI_GetAccessToken(u16 *buf, uint32_t length) { return v1_result(SDK, M_GET_ACCESS_TOKEN, copy_out(buf, length, g_base.token, true)); }
EXPORT V1Result CaldafenAPI_GetCloudSavingPath(u16 *buf, uint32_t length)
{
    u16 *path = g_base.initialized ? cloud_path() : NULL;
    V1Result r = v1_result(SDK, M_GET_CLOUD_SAVING_PATH, copy_out(buf, length, path, true));
    free(path);
    return r;
}
EXPORT V1Result CaldafenAPI_BaseGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

EXPORT V1Result CaldafenAPI_GetUser(UserV1 *u)
{
    memset(u, 0, sizeof *u);
    if (!g_base.initialized) return v1_result(SDK, M_GET_USER, RC_NOT_INITIALIZED);
    const Row *row = data_first("user");
    u->deleter = free_user;
    u->nickname = row_u16(row, "nickname");
    u->gameUserId = player_id();
    return v1_result(SDK, M_GET_USER, RC_SUCCESS);
}

static bool gds_is_default(const Row *row) { return row_int(row, "is_default", 0) != 0; }
EXPORT V1Result CaldafenAPI_GetGds(GdsV1 *g)
{
    memset(g, 0, sizeof *g);
    if (!g_base.initialized) return v1_result(SDK, M_GET_GDS, RC_NOT_INITIALIZED);
    const Row *row = data_first("gds");
    g->deleter = free_gds;
    g->isDefault = gds_is_default(row);
    g->nation = row_u16(row, "nation");
    g->regulation = row_u16(row, "regulation");
    g->timeZone = row_u16(row, "timezone");
    g->utcOffset = (int32_t)row_int(row, "utc_offset", 0);
    g->language = row_u16(row, "language");
    return v1_result(SDK, M_GET_GDS, RC_SUCCESS);
}

EXPORT V1Result CaldafenAPI_GetSignin(SigninV1 *s)
{
    memset(s, 0, sizeof *s);
    if (!g_base.initialized) return v1_result(SDK, M_GET_SIGNIN, RC_NOT_INITIALIZED);
    const Row *row = data_first("signin");
    s->deleter = free_signin;
    s->personVerify = row_int(row, "person_verify", 0) != 0;
    s->emailVerify = row_int(row, "email_verify", 0) != 0;
    s->nationality = row_u16(row, "nationality");
    s->providerCode = row_u16(row, "provider_code");
    s->accountType = (int32_t)row_int(row, "account_type", 0);
    return v1_result(SDK, M_GET_SIGNIN, RC_SUCCESS);
}

EXPORT V1Result CaldafenAPI_GetTraceHint(TraceHintV1 *t)
{
    memset(t, 0, sizeof *t);
    if (!g_base.initialized) return v1_result(SDK, M_GET_TRACE_HINT, RC_NOT_INITIALIZED);
    const Row *row = data_first("trace");
    t->deleter = free_trace;
    t->sessionId = u16fmt("%016llx", g_base.sessionNo);
    t->refSessionId = row_u16(row, "ref_session_id");
    t->uuid = u16fmt("%08llx-%04llx-4%03llx-8%03llx-%012llx", g_base.sessionNo & 0xffffffffULL, player_id() & 0xffff,
                     (g_base.sessionNo >> 32) & 0xfff, (unsigned long long)getpid() & 0xfff, g_base.sessionNo & 0xffffffffffffULL);
    t->serviceProtocol = row_u16(row, "service_protocol");
    t->refSourceType = row_u16(row, "ref_source_type");
    return v1_result(SDK, M_GET_TRACE_HINT, RC_SUCCESS);
}

EXPORT V1Result CaldafenAPI_SetLanguage(int32_t lang)
{
    return v1_result(SDK, M_SET_LANGUAGE, lang >= 0 && lang < (int32_t)(sizeof g_languages / sizeof *g_languages) ? set_language(g_languages[lang]) : RC_INVALID_PARAM);
}
EXPORT V1Result CaldafenAPI_SetLanguageEx(const u16 *lang)
{
    char *s = u8from(lang);
    V1Result r = v1_result(SDK, M_SET_LANGUAGE, set_language(s));
    free(s);
    return r;
}
EXPORT V1Result CaldafenAPI_SetGameProfile(GameProfileV1 *p) { return v1_result(SDK, M_SET_GAME_PROFILE, set_game_profile(p->worldId, p->characterNumber)); }

EXPORT void CaldafenAPI_OpenExternalUrl(const u16 *url, void *fn, void *userData)
{
    uint32_t rc = open_url(url);
    open_page(v1_job(fn, 1, SDK, M_OPEN_EXTERNAL_URL, rc, userData, 0, 0, 0), rc);
}

EXPORT void CaldafenAPI_AccessTokenRenewed(void *fn, void *userData) { register_notice(false, N_TOKEN, fn, userData); }
EXPORT void CaldafenAPI_OverImmersionNotification(void *fn, void *userData) { register_notice(false, N_OVER_IMMERSION, fn, userData); }
EXPORT void CaldafenAPI_ShutdownNotification(void *fn, void *userData) { register_notice(false, N_SHUTDOWN, fn, userData); }
EXPORT void CaldafenAPI_VietnamAgeRatingNotification(void *fn, void *userData) { register_notice(false, N_VIETNAM_AGE_RATING, fn, userData); }
EXPORT void CaldafenAPI_VietnamOverimmersionNotification(void *fn, void *userData) { register_notice(false, N_VIETNAM_OVER_IMMERSION, fn, userData); }

/* ================= V3 ================= */
/* RestartAppIfNecessaryParam: s0 environment, s1 game id, s2 app key, s3 platform, i0 wait, i1 launch
 * InitializeParam: s0 shop key, ptr window; SetGameProfileParam: s0 world, i0 character */
V3_GET_S(ICaldafenRestartAppIfNecessaryParam, GetEnvironment, 0)
V3_SET_S(ICaldafenRestartAppIfNecessaryParam, SetEnvironment, 0)
V3_GET_S(ICaldafenRestartAppIfNecessaryParam, GetGameId, 1)
V3_SET_S(ICaldafenRestartAppIfNecessaryParam, SetGameId, 1)
V3_GET_S(ICaldafenRestartAppIfNecessaryParam, GetAppKey, 2)
V3_SET_S(ICaldafenRestartAppIfNecessaryParam, SetAppKey, 2)
V3_GET_S(ICaldafenRestartAppIfNecessaryParam, GetPlatformName, 3)
V3_SET_S(ICaldafenRestartAppIfNecessaryParam, SetPlatformName, 3)
V3_GET_I(ICaldafenRestartAppIfNecessaryParam, GetWaitTimeMilliSec, uint32_t, 0)
V3_SET_I(ICaldafenRestartAppIfNecessaryParam, SetWaitTimeMilliSec, uint32_t, 0)
V3_GET_I(ICaldafenRestartAppIfNecessaryParam, GetLaunchCaldafenLauncher, bool, 1)
V3_SET_I(ICaldafenRestartAppIfNecessaryParam, SetLaunchCaldafenLauncher, bool, 1)
V3_GET_S(ICaldafenInitializeParam, GetShopKey, 0)
V3_SET_S(ICaldafenInitializeParam, SetShopKey, 0)
EXPORT void *Caldafen_ICaldafenInitializeParam_GetMainWndHandle(Obj *o) { return o ? o->ptr : NULL; }
EXPORT void Caldafen_ICaldafenInitializeParam_SetMainWndHandle(Obj *o, void *v) { if (o) o->ptr = v; }
V3_GET_S(ICaldafenSetGameProfileParam, GetWorldId, 0)
V3_SET_S(ICaldafenSetGameProfileParam, SetWorldId, 0)
V3_GET_I(ICaldafenSetGameProfileParam, GetCharacterNo, long long, 0)
V3_SET_I(ICaldafenSetGameProfileParam, SetCharacterNo, long long, 0)

/* returned objects: AccessToken s0 token i0 expiry; User s0 nickname i0 id; Gds i0 default s0 nation
 * s1 regulation s2 timezone i1 offset s3 language (UTF-8); Signin i0 person i1 email s0 country
 * s1 provider (both UTF-8) i2 account; RestartOutcome i0 restart required */
V3_GET_S(ICaldafenAccessToken, GetAccessToken, 0)
V3_GET_I(ICaldafenAccessToken, GetExpireIn, int32_t, 0)
V3_GET_S(ICaldafenUser, GetNickName, 0)
V3_GET_I(ICaldafenUser, GetUserId, uint64_t, 0)
V3_GET_I(ICaldafenGds, IsDefault, bool, 0)
V3_GET_S(ICaldafenGds, GetNation, 0)
V3_GET_S(ICaldafenGds, GetRegulation, 1)
V3_GET_S(ICaldafenGds, GetTimezone, 2)
V3_GET_I(ICaldafenGds, GetUtcOffset, int32_t, 1)
V3_GET_A(ICaldafenGds, GetLang, 3)
V3_GET_I(ICaldafenSignin, IsPersonVerified, bool, 0)
V3_GET_I(ICaldafenSignin, IsEmailVerified, bool, 1)
V3_GET_A(ICaldafenSignin, GetRegisteredCountryCode, 0)
V3_GET_A(ICaldafenSignin, GetProviderCode, 1)
V3_GET_I(ICaldafenSignin, GetAccountType, int32_t, 2)
V3_GET_I(ICaldafenRestartAppIfNecessaryOutcome, IsRestartRequired, bool, 0)

EXPORT void Caldafen_RestartAppIfNecessary(Obj *p, void *fn, void *userData)
{
    uint32_t rc = p ? hold_params(p->s[0], p->s[1], p->s[2], p->s[3]) : RC_INVALID_PARAM;
    Obj *outcome = obj_new(K_RESTART_OUTCOME, false);
    outcome->i[0] = true; /* no launcher started this game: a restart through it is always needed */
    Job *j = v3_job(fn, 2, M_RESTART_ASYNC, rc, userData, (intptr_t)outcome, 0, 0);
    job_own(j, outcome, release_obj);
    job_push(j);
}

EXPORT Obj *Caldafen_Initialize(Obj *p)
{
    uint32_t rc = start();
    if (rc == RC_SUCCESS && p) { set_held(&g_base.shopKey, p->s[0]); g_base.mainWnd = p->ptr; }
    return v3_result(M_INITIALIZE, rc);
}
EXPORT Obj *Caldafen_Uninitialize(void) { return v3_result(M_UNINITIALIZE, stop()); }

EXPORT Obj *Caldafen_GetAccessToken(u16 *buf, uint32_t length) { return v3_result(M_GET_ACCESS_TOKEN, copy_out(buf, length, g_base.token, true)); }
EXPORT Obj *Caldafen_GetCloudSavingPath(u16 *buf, uint32_t length)
{
    u16 *path = g_base.initialized ? cloud_path() : NULL;
    Obj *r = v3_result(M_GET_CLOUD_SAVING_PATH, copy_out(buf, length, path, true));
    free(path);
    return r;
}
EXPORT Obj *Caldafen_GetVersion(u16 *buf, uint32_t length)
{
    u16 *v = u16from(version_text());
    Obj *r = v3_result(M_GET_VERSION, copy_out(buf, length, v, false));
    free(v);
    return r;
}

EXPORT Obj *Caldafen_GetUser(Obj **out)
{
    *out = NULL;
    if (!g_base.initialized) return v3_result(M_GET_USER, RC_NOT_INITIALIZED);
    *out = obj_new(K_USER, true);
    (*out)->s[0] = row_u16(data_first("user"), "nickname");
    (*out)->i[0] = (int64_t)player_id();
    return v3_result(M_GET_USER, RC_SUCCESS);
}
/* a malloc'd UTF-8 copy for a V3_GET_A slot (absent gives "") */
static u16 *narrow(const Row *row, const char *key) { const char *v = row_get(row, key); return (u16 *)strdup(v ? v : ""); }
EXPORT Obj *Caldafen_GetGds(Obj **out)
{
    *out = NULL;
    if (!g_base.initialized) return v3_result(M_GET_GDS, RC_NOT_INITIALIZED);
    const Row *row = data_first("gds");
    Obj *g = *out = obj_new(K_GDS, true);
    g->i[0] = gds_is_default(row);
    g->s[0] = row_u16(row, "nation");
    g->s[1] = row_u16(row, "regulation");
    g->s[2] = row_u16(row, "timezone");
    g->i[1] = row_int(row, "utc_offset", 0);
    g->s[3] = narrow(row, "language");
    return v3_result(M_GET_GDS, RC_SUCCESS);
}
EXPORT Obj *Caldafen_GetSignin(Obj **out)
{
    *out = NULL;
    if (!g_base.initialized) return v3_result(M_GET_SIGNIN, RC_NOT_INITIALIZED);
    const Row *row = data_first("signin");
    Obj *s = *out = obj_new(K_SIGNIN, true);
    s->i[0] = row_int(row, "person_verify", 0) != 0;
    s->i[1] = row_int(row, "email_verify", 0) != 0;
    s->s[0] = narrow(row, "nationality");
    s->s[1] = narrow(row, "provider_code");
    s->i[2] = row_int(row, "account_type", 0);
    return v3_result(M_GET_SIGNIN, RC_SUCCESS);
}

EXPORT Obj *Caldafen_SetLanguage(const u16 *lang)
{
    char *s = u8from(lang);
    Obj *r = v3_result(M_SET_LANGUAGE, set_language(s));
    free(s);
    return r;
}
EXPORT Obj *Caldafen_SetGameProfile(Obj *p) { return v3_result(M_SET_GAME_PROFILE, p ? set_game_profile(p->s[0], p->i[0]) : RC_INVALID_PARAM); }

EXPORT void Caldafen_OpenExternalUrl(const u16 *url, void *fn, void *userData)
{
    uint32_t rc = open_url(url);
    open_page(v3_job(fn, 2, M_OPEN_EXTERNAL_URL, rc, userData, 0, 0, 0), rc);
}

EXPORT void Caldafen_AccessTokenRenewed(void *param, void *fn, void *userData) { (void)param; register_notice(true, N_TOKEN, fn, userData); }
EXPORT void Caldafen_OverImmersionNotification(void *param, void *fn, void *userData) { (void)param; register_notice(true, N_OVER_IMMERSION, fn, userData); }
EXPORT void Caldafen_ShutdownNotification(void *param, void *fn, void *userData) { (void)param; register_notice(true, N_SHUTDOWN, fn, userData); }
EXPORT void Caldafen_VietnamAgeRatingNotification(void *param, void *fn, void *userData) { (void)param; register_notice(true, N_VIETNAM_AGE_RATING, fn, userData); }
EXPORT void Caldafen_VietnamOverimmersionNotification(void *param, void *fn, void *userData) { (void)param; register_notice(true, N_VIETNAM_OVER_IMMERSION, fn, userData); }

/* notice payloads: OverImmersionInfo s0 message i0 hours i1 exposure; ShutdownInfo s0 message
 * i0 exposure i1 minutes; Vietnam infos i0 mode i1 type f0 scale f1 opacity i2 age s0 message
 * s1 styled i3 elapsed i4 exposure f2 animation f3 x f4 y s2 language */
V3_GET_S(ICaldafenOverImmersionInfo, GetMsg, 0)
V3_GET_I(ICaldafenOverImmersionInfo, GetElapsedHours, int32_t, 0)
V3_GET_I(ICaldafenOverImmersionInfo, GetExposureTime, int32_t, 1)
V3_GET_S(ICaldafenShutdownInfo, GetMsg, 0)
V3_GET_I(ICaldafenShutdownInfo, GetExposureTime, int32_t, 0)
V3_GET_I(ICaldafenShutdownInfo, GetInadvanceMinutes, int32_t, 1)
V3_GET_I(ICaldafenVietnamAgeRatingInfo, GetOverlayMode, int32_t, 0)
V3_GET_I(ICaldafenVietnamAgeRatingInfo, GetOverlayType, int32_t, 1)
V3_GET_F(ICaldafenVietnamAgeRatingInfo, GetOverlayScale, float, 0)
V3_GET_F(ICaldafenVietnamAgeRatingInfo, GetOverlayOpacity, float, 1)
V3_GET_I(ICaldafenVietnamAgeRatingInfo, GetAgeRating, int32_t, 2)
V3_GET_S(ICaldafenVietnamAgeRatingInfo, GetMsg, 0)
V3_GET_F(ICaldafenVietnamAgeRatingInfo, GetDisplayPositionX, float, 3)
V3_GET_F(ICaldafenVietnamAgeRatingInfo, GetDisplayPositionY, float, 4)
V3_GET_S(ICaldafenVietnamAgeRatingInfo, GetLanguage, 2)
V3_GET_I(ICaldafenVietnamOverimmersionInfo, GetOverlayMode, int32_t, 0)
V3_GET_I(ICaldafenVietnamOverimmersionInfo, GetOverlayType, int32_t, 1)
V3_GET_F(ICaldafenVietnamOverimmersionInfo, GetOverlayScale, float, 0)
V3_GET_F(ICaldafenVietnamOverimmersionInfo, GetOverlayOpacity, float, 1)
V3_GET_I(ICaldafenVietnamOverimmersionInfo, GetAgeRating, int32_t, 2)
V3_GET_S(ICaldafenVietnamOverimmersionInfo, GetMsg, 0)
V3_GET_S(ICaldafenVietnamOverimmersionInfo, GetStyledMsg, 1)
V3_GET_I(ICaldafenVietnamOverimmersionInfo, GetElapsedMinutes, int32_t, 3)
V3_GET_I(ICaldafenVietnamOverimmersionInfo, GetExposureTime, int32_t, 4)
V3_GET_F(ICaldafenVietnamOverimmersionInfo, GetExpandAnimationTime, float, 2)
V3_GET_F(ICaldafenVietnamOverimmersionInfo, GetDisplayPositionX, float, 3)
V3_GET_F(ICaldafenVietnamOverimmersionInfo, GetDisplayPositionY, float, 4)
V3_GET_S(ICaldafenVietnamOverimmersionInfo, GetLanguage, 2)

/* Builds a notice's payload from the data file's row of that kind, as one V3 object. */
static Obj *notice_payload(int kind)
{
    static const char *const rows[N_COUNT] = { "token", "notice_over_immersion", "notice_shutdown", "notice_vietnam_age_rating", "notice_vietnam_over_immersion" };
    const Row *row = data_first(rows[kind]);
    Obj *o = obj_new(g_noticeKind[kind], false);
    switch (kind) {
    case N_TOKEN: o->s[0] = u16dup(g_base.token); o->i[0] = token_expire_in(); break;
    case N_OVER_IMMERSION: o->s[0] = row_u16(row, "message"); o->i[0] = row_int(row, "elapsed_hours", 0); o->i[1] = row_int(row, "min_exposure_seconds", 0); break;
    case N_SHUTDOWN: o->s[0] = row_u16(row, "message"); o->i[0] = row_int(row, "exposure_seconds", 0); o->i[1] = row_int(row, "inadvance_minutes", 0); break;
    default:
        o->i[0] = row_int(row, "overlay_mode", 0); o->i[1] = row_int(row, "overlay_type", 0);
        o->f[0] = row_num(row, "overlay_scale", 1); o->f[1] = row_num(row, "overlay_opacity", 1);
        o->i[2] = row_int(row, "age_rating", 0); o->s[0] = row_u16(row, "message"); o->s[1] = row_u16(row, "styled_message");
        o->i[3] = row_int(row, "elapsed_minutes", 0); o->i[4] = row_int(row, "exposure_seconds", 0);
        o->f[2] = row_num(row, "expand_animation_seconds", 0); o->f[3] = row_num(row, "position_x", 0); o->f[4] = row_num(row, "position_y", 0);
        o->s[2] = language();
    }
    return o;
}

/* The same payload as a V1 struct with its deleter; freed after the callback. */
static void *notice_payload_v1(int kind, Obj *o)
{
    switch (kind) {
    case N_TOKEN: { TokenV1 *t = calloc(1, sizeof *t); t->deleter = free_token; t->accessToken = u16dup(o->s[0]); t->expireIn = (int32_t)o->i[0]; return t; }
    case N_OVER_IMMERSION: { OverImmersionV1 *t = calloc(1, sizeof *t); t->deleter = free_over_immersion; t->warningMessage = u16dup(o->s[0]); t->elapsedTimeInHours = (int32_t)o->i[0]; t->minExposureTimeInSeconds = (int32_t)o->i[1]; return t; }
    case N_SHUTDOWN: { ShutdownV1 *t = calloc(1, sizeof *t); t->deleter = free_shutdown; t->shutdownMessage = u16dup(o->s[0]); t->exposureTimeInSeconds = (int32_t)o->i[0]; t->inadvanceTimeInMinutes = (int32_t)o->i[1]; return t; }
    case N_VIETNAM_AGE_RATING: {
        AgeRatingV1 *t = calloc(1, sizeof *t); t->deleter = free_age_rating;
        t->overlayMode = (uint32_t)o->i[0]; t->overlayType = (int32_t)o->i[1]; t->overlayScale = (float)o->f[0]; t->overlayOpacity = (float)o->f[1];
        t->ageRating = (int32_t)o->i[2]; t->message = u16dup(o->s[0]); t->displayPositionX = (float)o->f[3]; t->displayPositionY = (float)o->f[4];
        t->language = u16dup(o->s[2]);
        return t;
    }
    default: {
        OverimmersionInfoV1 *t = calloc(1, sizeof *t); t->deleter = free_overimmersion_info;
        t->overlayMode = (uint32_t)o->i[0]; t->overlayType = (int32_t)o->i[1]; t->overlayScale = (float)o->f[0]; t->overlayOpacity = (float)o->f[1];
        t->ageRating = (int32_t)o->i[2]; t->message = u16dup(o->s[0]); t->styledMessage = u16dup(o->s[1]);
        t->elapsedTime = (int32_t)o->i[3]; t->exposureTime = (int32_t)o->i[4]; t->expandAnimationTime = (float)o->f[2];
        t->displayPositionX = (float)o->f[3]; t->displayPositionY = (float)o->f[4]; t->language = u16dup(o->s[2]);
        return t;
    }
    }
}
static void release_v1_payload(void *p) { CaldafenAPI_FreeStruct(p); free(p); }

/* Test-only: makes the stand-in's servers push a notice of the given kind (0 token renewal,
 * 1 over-immersion, 2 shutdown, 3 Vietnam age rating, 4 Vietnam over-immersion) to the handler
 * registered last for it in each generation. A renewal issues a new token. Returns false when
 * the SDK is not started or the kind is unknown. */
EXPORT bool CaldafenStub_PushNotice(int kind)
{
    if (!g_base.initialized || kind < 0 || kind >= N_COUNT) return false;
    if (kind == N_TOKEN) issue_token();
    if (g_v3Notice[kind].fn) {
        Obj *o = notice_payload(kind);
        Job *j = v3_job(g_v3Notice[kind].fn, 2, g_noticeMethod[kind], RC_SUCCESS, g_v3Notice[kind].userData, (intptr_t)o, 0, 0);
        job_own(j, o, release_obj);
        job_push(j);
    }
    if (g_v1Notice[kind].fn) {
        Obj *o = notice_payload(kind);
        void *p = notice_payload_v1(kind, o);
        obj_free(o);
        Job *j = v1_job(g_v1Notice[kind].fn, 2, SDK, g_noticeMethod[kind], RC_SUCCESS, g_v1Notice[kind].userData, (intptr_t)p, 0, 0);
        job_own(j, p, release_v1_payload);
        job_push(j);
    }
    return true;
}

/* Closes every popup and external page the stand-in's overlay holds open; their callbacks fire. */
EXPORT Obj *Caldafen_CloseAllPopups(void)
{
    if (!g_base.initialized) return v3_result(M_CLOSE_ALL_POPUPS, RC_NOT_INITIALIZED);
    popups_close_all();
    return v3_result(M_CLOSE_ALL_POPUPS, RC_SUCCESS);
}

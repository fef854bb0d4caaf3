/* Stand-in for the platform's native SDK: PCBang module, V1 (CaldafenAPI_PCBang*, the PCBangSDK
 * library) and V3 (Caldafen_PCBang*), and the PC bang server behind it. Not the real SDK; see
 * stub.h. PC bang benefits are an entitlement and stay in force: this server always answers that
 * the machine is no premium PC bang (PCBANG_FREE, no PC bang number, no remaining time, no
 * product). Login, logout and status are session state shared by both generations: a login
 * answers, then refreshes the benefits once through the refresh handler; logout and status
 * without a login fail. */
#include "stub.h"
#include <stdlib.h>

#define SDK "PCBangSDK"
enum {
    M_USER_LOGIN = 80, M_USER_LOGOUT = 81,
    M_CHECK_STATUS = 82, M_REFRESH_BENEFITS = 83,
    M3_LOGIN = 3000, M3_LOGOUT = 3001, M3_CHECK_STATUS = 3002, M3_REFRESH_BENEFIT = 3003
};
enum { K_LOGIN_OUTCOME = 3000, K_BENEFIT_INFO = 3001, K_STATUS = 3002 };
enum { PCBANG_FREE = 2 };

static bool g_started;  /* V1 module started (PCBang_Initialize) */
static bool g_loggedIn; /* the PC bang session */
static void reset(void) { g_started = false; g_loggedIn = false; }
__attribute__((constructor)) static void reg(void) { register_reset(reset); }

static uint32_t login(uint32_t rc) { if (rc == RC_SUCCESS) g_loggedIn = true; return rc; }
static uint32_t logout(uint32_t rc)
{
    if (rc == RC_SUCCESS && !g_loggedIn) return RC_FAIL;
    if (rc == RC_SUCCESS) g_loggedIn = false;
    return rc;
}
static uint32_t status(uint32_t rc) { return rc == RC_SUCCESS && !g_loggedIn ? RC_FAIL : rc; }

/* ================= V1 ================= */
/* Payloads live only during the callback; they hold no strings, so their deleter stays NULL. */
#pragma pack(push, 4)
typedef struct { void (*deleter)(void *); int32_t premiumStatus; } HeadV1; /* how each one starts */
typedef struct { void (*deleter)(void *); int32_t premiumStatus, pcBangSerialNumber, remainTime; } LoginV1;
typedef struct { void (*deleter)(void *); int32_t premiumStatus, pcBangSerialNumber, productCode; } StatusV1;
typedef struct { void (*deleter)(void *); int32_t premiumStatus, remainTime; } BenefitV1;
#pragma pack(pop)

static uint32_t gate_v1(void) { return module_ready(g_started); }

static void push_v1(void *fn, uint32_t method, uint32_t rc, void *userData, void *payload)
{
    Job *j = v1_job(fn, 2, SDK, method, rc, userData, (intptr_t)payload, 0, 0);
    job_own(j, payload, free);
    job_push(j);
}
/* a payload saying PCBANG_FREE, the rest 0 */
static void *free_v1(size_t size) { HeadV1 *p = calloc(1, size); p->premiumStatus = PCBANG_FREE; return p; }

EXPORT V1Result CaldafenAPI_PCBangInitialize(void) { return module_start(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_PCBangUnInitialize(void) { return module_stop(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_PCBangGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

EXPORT void CaldafenAPI_PCBangLogin(void *onLogin, void *onRefresh, void *userData1, void *userData2)
{
    uint32_t rc = login(gate_v1());
    push_v1(onLogin, M_USER_LOGIN, rc, userData1, free_v1(sizeof(LoginV1)));
    if (rc == RC_SUCCESS) push_v1(onRefresh, M_REFRESH_BENEFITS, rc, userData2, free_v1(sizeof(BenefitV1)));
}
EXPORT void CaldafenAPI_PCBangUserLogout(void *fn, void *userData) { push_v1(fn, M_USER_LOGOUT, logout(gate_v1()), userData, NULL); }
EXPORT void CaldafenAPI_CheckPCBangUserStatus(void *fn, void *userData) { push_v1(fn, M_CHECK_STATUS, status(gate_v1()), userData, free_v1(sizeof(StatusV1))); }

/* ================= V3 ================= */
/* LoginOutcome (kind 3000): i0 premium, i1 PC bang number, i2 remaining time; BenefitInfo (3001):
 * i0 premium, i1 remaining time; Status (3002): i0 premium, i1 PC bang number, i2 product code */
V3_GET_I(ICaldafenPCBangLoginOutcome, GetPremiumCheck, int32_t, 0)
V3_GET_I(ICaldafenPCBangLoginOutcome, GetPsn, int32_t, 1)
V3_GET_I(ICaldafenPCBangLoginOutcome, GetRemainTime, int32_t, 2)
V3_GET_I(ICaldafenPCBangBenefitInfo, GetPremiumCheck, int32_t, 0)
V3_GET_I(ICaldafenPCBangBenefitInfo, GetRemainTime, int32_t, 1)
V3_GET_I(ICaldafenPCBangStatus, GetPremiumCheck, int32_t, 0)
V3_GET_I(ICaldafenPCBangStatus, GetPsn, int32_t, 1)
V3_GET_I(ICaldafenPCBangStatus, GetProductCode, int32_t, 2)

static uint32_t gate_v3(void) { return g_base.initialized ? RC_SUCCESS : RC_NOT_INITIALIZED; }

/* the payload lives only during the callback */
static void push_v3(void *fn, uint32_t method, uint32_t rc, void *userData, int kind)
{
    Obj *o = kind ? obj_new(kind, false) : NULL;
    if (o) o->i[0] = PCBANG_FREE;
    Job *j = v3_job(fn, 2, method, rc, userData, (intptr_t)o, 0, 0);
    job_own(j, o, release_obj);
    job_push(j);
}

EXPORT void Caldafen_PCBangLogin(void *param, void *onLogin, void *onRefresh, void *userData1, void *userData2)
{
    (void)param;
    uint32_t rc = login(gate_v3());
    push_v3(onLogin, M3_LOGIN, rc, userData1, K_LOGIN_OUTCOME);
    if (rc == RC_SUCCESS) push_v3(onRefresh, M3_REFRESH_BENEFIT, rc, userData2, K_BENEFIT_INFO);
}
EXPORT void Caldafen_PCBangLogout(void *param, void *fn, void *userData) { (void)param; push_v3(fn, M3_LOGOUT, logout(gate_v3()), userData, 0); }
EXPORT void Caldafen_PCBangCheckStatus(void *param, void *fn, void *userData) { (void)param; push_v3(fn, M3_CHECK_STATUS, status(gate_v3()), userData, K_STATUS); }

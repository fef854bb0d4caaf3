/* Stand-in for the platform's native SDK: Ownership module, V1 (CaldafenAPI_Ownership*, the
 * OwnershipSDK library) and V3 (Caldafen_FetchOwnerships), and the licence server behind it.
 * Not the real SDK; see stub.h. Ownership is a licence check and stays in force: this licence
 * server always refuses, so the ownership list is empty for every player. No setting, data row
 * or test export changes that. */
#include "stub.h"
#include <stdlib.h>

#define SDK "OwnershipSDK"
enum { M_OWNERSHIP_LIST = 80, M3_FETCH_OWNERSHIPS = 4000 };
enum { K_OWNERSHIP_LIST = 4001 };

static bool g_started; /* V1 module started (Ownership_Initialize) */
static void reset(void) { g_started = false; }
__attribute__((constructor)) static void reg(void) { register_reset(reset); }

/* ================= V1 ================= */
EXPORT V1Result CaldafenAPI_OwnershipInitialize(void) { return module_start(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_OwnershipUnInitialize(void) { return module_stop(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_OwnershipGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

/* The callback gets (result, entries, count): always no entries. */
EXPORT void CaldafenAPI_OwnershipList(void *fn, void *userData)
{
    job_push(v1_job(fn, 3, SDK, M_OWNERSHIP_LIST, module_ready(g_started), userData, 0, 0, 0));
}

/* ================= V3 ================= */
/* Ownership (kind 4000): s0 game id, i0 game code, i1 ownership code, i2 purchase date; none is
 * ever made. OwnershipList (kind 4001): items. */
V3_GET_S(ICaldafenOwnership, GetGameId, 0)
V3_GET_I(ICaldafenOwnership, GetGameCode, int32_t, 0)
V3_GET_I(ICaldafenOwnership, GetOwnershipCode, int32_t, 1)
V3_GET_I(ICaldafenOwnership, GetPurchaseDate, uint64_t, 2)
V3_COUNT(ICaldafenOwnershipList, GetCount)
V3_AT(ICaldafenOwnershipList, GetAt)

/* The callback gets an empty list that lives only during the callback. */
EXPORT void Caldafen_FetchOwnerships(void *param, void *fn, void *userData)
{
    (void)param;
    Obj *list = obj_new(K_OWNERSHIP_LIST, false);
    Job *j = v3_job(fn, 2, M3_FETCH_OWNERSHIPS, g_base.initialized ? RC_SUCCESS : RC_NOT_INITIALIZED, userData, (intptr_t)list, 0, 0);
    job_own(j, list, release_obj);
    job_push(j);
}

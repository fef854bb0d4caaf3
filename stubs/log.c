/* Stand-in for the platform's native SDK: Log module, V1 (CaldafenAPI_Log*, the LogSDK library)
 * and V3 (Caldafen_SendLog), and the log server behind it. Not the real SDK; see stub.h.
 * The log server refuses a log without contents and appends each accepted log, all its fields,
 * as one line to the file CALDAFEN_STUB_LOG_FILE names (unset: the log is accepted and kept
 * nowhere). A line is tab-separated key=value fields in the order of g_keys, auid and cuid first;
 * backslash, tab, CR and LF in values are written as \\, \t, \r and \n. */
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>

#define SDK "LogSDK"
enum { M_SEND = 80, M3_SEND_LOG = 6000 };

static bool g_started; /* V1 module started (Log_Initialize) */
static void reset(void) { g_started = false; }
__attribute__((constructor)) static void reg(void) { register_reset(reset); }

/* the string fields of a log, in the order of the file's line and of the V3 slots */
static const char *const g_keys[12] = { "mktType1", "mktId1", "mktType2", "mktId2", "gameVersion", "logGroupId",
                                        "serverCd", "serverCdDet", "lvCd", "lvCdDet", "externalId", "contents" };

static void put_value(FILE *f, const u16 *v)
{
    char *s = u8from(v);
    for (const char *p = s; *p; p++) {
        if (*p == '\\') fputs("\\\\", f);
        else if (*p == '\t') fputs("\\t", f);
        else if (*p == '\r') fputs("\\r", f);
        else if (*p == '\n') fputs("\\n", f);
        else fputc(*p, f);
    }
    free(s);
}

/* The log server: a log without contents is refused; an accepted one is written as one line. */
static uint32_t send_log(int64_t auid, int64_t cuid, u16 *const s[12])
{
    if (u16empty(s[11])) return RC_INVALID_PARAM;
    const char *path = getenv("CALDAFEN_STUB_LOG_FILE");
    if (!path || !*path) return RC_SUCCESS;
    FILE *f = fopen(path, "a");
    if (!f) return RC_FAIL;
    fprintf(f, "auid=%lld\tcuid=%lld", (long long)auid, (long long)cuid);
    for (int i = 0; i < 12; i++) { fprintf(f, "\t%s=", g_keys[i]); put_value(f, s[i]); }
    fputc('\n', f);
    fclose(f);
    return RC_SUCCESS;
}

/* ================= V1 ================= */
#pragma pack(push, 4)
typedef struct {
    int64_t auid, cuid;
    u16 *mktType1, *mktId1, *mktType2, *mktId2, *gameVersion, *logGroupId, *serverCd, *serverCdDet, *lvCd, *lvCdDet, *contents;
} LogSendParamV1;
#pragma pack(pop)

EXPORT V1Result CaldafenAPI_LogInitialize(void) { return module_start(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_LogUnInitialize(void) { return module_stop(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_LogGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

EXPORT void CaldafenAPI_LogSend(LogSendParamV1 *p, void *fn, void *userData)
{
    uint32_t rc = module_ready(g_started);
    if (rc == RC_SUCCESS && !p) rc = RC_INVALID_PARAM;
    if (rc == RC_SUCCESS) {
        u16 *const s[12] = { p->mktType1, p->mktId1, p->mktType2, p->mktId2, p->gameVersion, p->logGroupId,
                             p->serverCd, p->serverCdDet, p->lvCd, p->lvCdDet, NULL, p->contents };
        rc = send_log(p->auid, p->cuid, s);
    }
    job_push(v1_job(fn, 1, SDK, M_SEND, rc, userData, 0, 0, 0));
}

/* ================= V3 ================= */
/* SendLogParam (kind 6500): i0 auid, i1 cuid, s0..s11 the string fields in the order of g_keys */
V3_GET_I(ICaldafenSendLogParam, GetAuid, int64_t, 0)
V3_SET_I(ICaldafenSendLogParam, SetAuid, int64_t, 0)
V3_GET_I(ICaldafenSendLogParam, GetCuid, int64_t, 1)
V3_SET_I(ICaldafenSendLogParam, SetCuid, int64_t, 1)
V3_GET_S(ICaldafenSendLogParam, GetMktType1, 0)
V3_SET_S(ICaldafenSendLogParam, SetMktType1, 0)
V3_GET_S(ICaldafenSendLogParam, GetMktId1, 1)
V3_SET_S(ICaldafenSendLogParam, SetMktId1, 1)
V3_GET_S(ICaldafenSendLogParam, GetMktType2, 2)
V3_SET_S(ICaldafenSendLogParam, SetMktType2, 2)
V3_GET_S(ICaldafenSendLogParam, GetMktId2, 3)
V3_SET_S(ICaldafenSendLogParam, SetMktId2, 3)
V3_GET_S(ICaldafenSendLogParam, GetGameVersion, 4)
V3_SET_S(ICaldafenSendLogParam, SetGameVersion, 4)
V3_GET_S(ICaldafenSendLogParam, GetLogGroupId, 5)
V3_SET_S(ICaldafenSendLogParam, SetLogGroupId, 5)
V3_GET_S(ICaldafenSendLogParam, GetServerCode, 6)
V3_SET_S(ICaldafenSendLogParam, SetServerCode, 6)
V3_GET_S(ICaldafenSendLogParam, GetServerCodeDetail, 7)
V3_SET_S(ICaldafenSendLogParam, SetServerCodeDetail, 7)
V3_GET_S(ICaldafenSendLogParam, GetLevelCode, 8)
V3_SET_S(ICaldafenSendLogParam, SetLevelCode, 8)
V3_GET_S(ICaldafenSendLogParam, GetLevelCodeDetail, 9)
V3_SET_S(ICaldafenSendLogParam, SetLevelCodeDetail, 9)
V3_GET_S(ICaldafenSendLogParam, GetExternalId, 10)
V3_SET_S(ICaldafenSendLogParam, SetExternalId, 10)
V3_GET_S(ICaldafenSendLogParam, GetContents, 11)
V3_SET_S(ICaldafenSendLogParam, SetContents, 11)

/* The param is the caller's (destroyed when the call returns): the log is sent at once. */
EXPORT void Caldafen_SendLog(Obj *p, void *fn, void *userData)
{
    uint32_t rc = !g_base.initialized ? RC_NOT_INITIALIZED : !p ? RC_INVALID_PARAM : send_log(p->i[0], p->i[1], p->s);
    job_push(v3_job(fn, 2, M3_SEND_LOG, rc, userData, 0, 0, 0));
}

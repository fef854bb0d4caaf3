/* Stand-in for the platform's native SDK (BaseSDK, IAPSDK, ViewSDK, GameSupportSDK,
 * GamingServicesSDK, LogSDK, OwnershipSDK, PCBangSDK), its launcher and its servers.
 * It is not the real SDK: it keeps the state the C# wrapper expects, reads the servers'
 * data from a plain data file and answers as they would, so the wrapper can run.
 * This header is shared by every module file of the stand-in. */
#ifndef CALDAFEN_STUB_H
#define CALDAFEN_STUB_H

#include <stdbool.h>
#include <stddef.h>
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

typedef uint16_t u16; /* the wrapper's strings are UTF-16 both ways */

/* Result codes shared by every module (Base.BaseSDKResultCode / ECaldafenCommonResultCode). */
enum {
    RC_SUCCESS = 0, RC_FAIL = 1, RC_INVALID_PARAM = 5, RC_BASE_NOT_INITIALIZED = 16,
    RC_NOT_INITIALIZED = 17, RC_ALREADY_INITIALIZED = 18, RC_POPUP_NOT_CREATED = 33,
    RC_NO_POPUP_DATA = 67
};

/* ---- UTF-16 strings ---- */
size_t u16len(const u16 *s);
u16 *u16dup(const u16 *s);                  /* malloc'd copy; NULL stays NULL */
u16 *u16from(const char *utf8);             /* malloc'd UTF-16 from UTF-8 (NULL gives "") */
char *u8from(const u16 *s);                 /* malloc'd UTF-8 from UTF-16 (NULL gives "") */
u16 *u16fmt(const char *fmt, ...);          /* printf into a malloc'd UTF-16 string */
bool u16empty(const u16 *s);
void u16copy(u16 *dst, uint32_t cap, const u16 *src); /* cut to cap-1 characters, terminated */
extern const u16 U16_EMPTY[1];

/* ---- server data: one plain data file of rows "kind | key=value | key=value" ---- */
typedef struct Row Row;
const Row *data_first(const char *kind);
const Row *data_next(const Row *row);       /* next row of the same kind */
const char *row_get(const Row *row, const char *key); /* NULL when absent */
long long row_int(const Row *row, const char *key, long long def);
double row_num(const Row *row, const char *key, double def);
u16 *row_u16(const Row *row, const char *key); /* malloc'd; absent gives "" */
void data_load(void);                       /* (re)reads the file; done at Base start */

/* ---- session state of Base, shared by the modules ---- */
typedef struct {
    bool initialized;
    u16 *environment, *gameId, *appKey, *platformName, *shopKey; /* held params */
    void *mainWnd;
    u16 *token;
    int tokenSerial;
    unsigned long long sessionNo;
    u16 *language;
    u16 *worldId;
    long long characterNo;
} BaseState;
extern BaseState g_base;
unsigned long long player_id(void);        /* the data file's user id */

/* ---- callback queue: jobs fire only inside RunCallback, FIFO, on the caller's thread ----
 * A job calls fn with up to four pointer-sized arguments (the callbacks take pointers,
 * ints and bools only), then frees what it owns. */
typedef struct Job Job;
Job *job_new(void *fn, int nargs, intptr_t a0, intptr_t a1, intptr_t a2, intptr_t a3);
void job_own(Job *job, void *ptr, void (*release)(void *)); /* freed after the call */
void job_push(Job *job);                    /* a NULL fn frees the job at once */
void queue_clear(void);

/* ---- popups and external pages the overlay holds open: closing one pushes the job it was given ---- */
void popup_open(Job *onClose);
void popups_close_all(void);
void popups_drop(void);                     /* frees them unpushed (Base stop) */

/* ---- V1: results by value and callback results (pack 4) ---- */
#pragma pack(push, 4)
typedef struct { u16 sdkName[32]; uint32_t methodCode; uint32_t resultCode; } V1Result;
typedef struct { V1Result result; u16 *errorMessage; int32_t externalError; void *userData; } V1CallbackResult;
#pragma pack(pop)
V1Result v1_result(const char *sdk, uint32_t method, uint32_t code);
void CaldafenAPI_FreeStruct(void *ptr);         /* calls the deleter a V1 out-struct starts with */
/* V1 module start and stop: only after Base (BASE_NOT_INITIALIZED), once (ALREADY_INITIALIZED);
 * *started is the module's flag. The version is the stand-in's, cut to the buffer. */
uint32_t module_ready(bool started);       /* a V1 module call: Base, then the module started */
V1Result module_start(const char *sdk, bool *started);
V1Result module_stop(const char *sdk, bool *started);
V1Result module_version(const char *sdk, u16 *buf, uint32_t size);
/* malloc'd callback result owned by the job; the message may be NULL */
V1CallbackResult *v1_cbresult(Job *job, const char *sdk, uint32_t method, uint32_t code, const char *message, void *userData);
/* a job calling fn(callbackResult, a1, a2, a3) for a V1 callback; give it to job_push */
Job *v1_job(void *fn, int nargs, const char *sdk, uint32_t method, uint32_t code, void *userData, intptr_t a1, intptr_t a2, intptr_t a3);

/* ---- V3 objects: one generic object with typed slots, read and written by the
 * Caldafen_I<Type>_Get/Set exports below ---- */
typedef struct Obj {
    int kind;
    bool shouldDestroy;
    u16 *s[12];
    int64_t i[16];
    double f[8];
    struct Obj *o[4];                       /* owned children */
    struct Obj **items; uint32_t count;     /* owned list */
    struct Obj **items2; uint32_t count2;   /* second owned list */
    int64_t *nums; uint32_t nnums;          /* owned numbers */
    void *ptr;                              /* not owned */
} Obj;
Obj *obj_new(int kind, bool shouldDestroy);
void obj_free(Obj *o);                      /* frees children and lists too */
void obj_add(Obj *list, Obj *item);         /* appends to items; the list owns it */
void obj_add2(Obj *list, Obj *item);
void obj_set_s(Obj *o, int slot, u16 *owned);
void release_obj(void *o);                  /* for job_own */

enum { KIND_RESULT = 1, KIND_CALLBACK_RESULT = 2 };
Obj *v3_result(uint32_t method, uint32_t code);  /* synchronous result: caller destroys */
/* a job calling fn(callbackResult, a1, a2, a3); Obj payloads handed in as a1..a3 are given
 * to job_own by the caller (they live only during the callback); then job_push */
Job *v3_job(void *fn, int nargs, uint32_t method, uint32_t code, void *userData, intptr_t a1, intptr_t a2, intptr_t a3);

#define V3_GET_S(T, N, slot) EXPORT const u16 *Caldafen_##T##_##N(Obj *o) { return o && o->s[slot] ? o->s[slot] : U16_EMPTY; }
/* a getter the wrapper declares const char*: the slot holds a narrow (UTF-8) string */
#define V3_GET_A(T, N, slot) EXPORT const char *Caldafen_##T##_##N(Obj *o) { return o && o->s[slot] ? (const char *)o->s[slot] : ""; }
#define V3_SET_S(T, N, slot) EXPORT void Caldafen_##T##_##N(Obj *o, const u16 *v) { if (o) obj_set_s(o, slot, u16dup(v)); }
#define V3_GET_I(T, N, type, slot) EXPORT type Caldafen_##T##_##N(Obj *o) { return o ? (type)o->i[slot] : (type)0; }
#define V3_SET_I(T, N, type, slot) EXPORT void Caldafen_##T##_##N(Obj *o, type v) { if (o) o->i[slot] = (int64_t)v; }
#define V3_GET_F(T, N, type, slot) EXPORT type Caldafen_##T##_##N(Obj *o) { return o ? (type)o->f[slot] : (type)0; }
#define V3_SET_F(T, N, type, slot) EXPORT void Caldafen_##T##_##N(Obj *o, type v) { if (o) o->f[slot] = (double)v; }
#define V3_GET_O(T, N, slot) EXPORT Obj *Caldafen_##T##_##N(Obj *o) { return o ? o->o[slot] : NULL; }
#define V3_COUNT(T, N) EXPORT uint32_t Caldafen_##T##_##N(Obj *o) { return o ? o->count : 0; }
#define V3_AT(T, N) EXPORT Obj *Caldafen_##T##_##N(Obj *o, uint32_t i) { return o && i < o->count ? o->items[i] : NULL; }
#define V3_COUNT2(T, N) EXPORT uint32_t Caldafen_##T##_##N(Obj *o) { return o ? o->count2 : 0; }
#define V3_AT2(T, N) EXPORT Obj *Caldafen_##T##_##N(Obj *o, uint32_t i) { return o && i < o->count2 ? o->items2[i] : NULL; }

/* A module registers a reset, run when Base stops, from a constructor function. */
void register_reset(void (*reset)(void));
void run_resets(void);

#endif

/* Stand-in for the platform's native SDK: shared core (strings, server data file, callback
 * queue, V1 results, V3 objects). Not the real SDK; see stub.h. */
#define _GNU_SOURCE
#include "stub.h"
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

const u16 U16_EMPTY[1] = {0};

size_t u16len(const u16 *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }
bool u16empty(const u16 *s) { return !s || !s[0]; }

u16 *u16dup(const u16 *s)
{
    if (!s) return NULL;
    size_t n = u16len(s);
    u16 *d = malloc((n + 1) * sizeof(u16));
    memcpy(d, s, (n + 1) * sizeof(u16));
    return d;
}

u16 *u16from(const char *u8)
{
    if (!u8) u8 = "";
    size_t n = strlen(u8), k = 0;
    u16 *d = malloc((n + 1) * sizeof(u16));
    for (const unsigned char *p = (const unsigned char *)u8; *p;) {
        uint32_t c = *p++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        while (extra-- && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; d[k++] = 0xD800 | (c >> 10); d[k++] = 0xDC00 | (c & 0x3FF); }
        else d[k++] = (u16)c;
    }
    d[k] = 0;
    return d;
}

char *u8from(const u16 *s)
{
    size_t n = u16len(s), k = 0;
    char *d = malloc(n * 3 + 1);
    for (size_t j = 0; j < n; j++) {
        uint32_t c = s[j];
        if (c >= 0xD800 && c < 0xDC00 && j + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (s[++j] - 0xDC00);
        if (c < 0x80) d[k++] = (char)c;
        else if (c < 0x800) { d[k++] = 0xC0 | (c >> 6); d[k++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { d[k++] = 0xE0 | (c >> 12); d[k++] = 0x80 | ((c >> 6) & 0x3F); d[k++] = 0x80 | (c & 0x3F); }
        else { d = realloc(d, n * 3 + k + 8); d[k++] = 0xF0 | (c >> 18); d[k++] = 0x80 | ((c >> 12) & 0x3F); d[k++] = 0x80 | ((c >> 6) & 0x3F); d[k++] = 0x80 | (c & 0x3F); }
    }
    d[k] = 0;
    return d;
}

u16 *u16fmt(const char *fmt, ...)
{
    char *buf = NULL;
    va_list ap;
    va_start(ap, fmt);
    if (vasprintf(&buf, fmt, ap) < 0) buf = NULL;
    va_end(ap);
    u16 *r = u16from(buf);
    free(buf);
    return r;
}

void u16copy(u16 *dst, uint32_t cap, const u16 *src)
{
    if (!dst || !cap) return;
    size_t n = u16len(src);
    if (n > cap - 1) n = cap - 1;
    if (n) memcpy(dst, src, n * sizeof(u16));
    dst[n] = 0;
}

/* ---- server data file ---- */
struct Row { char *kind; int nfields; char **keys; char **values; struct Row *next; };
static struct Row *g_rows;

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

static void data_free(void)
{
    while (g_rows) {
        struct Row *r = g_rows;
        g_rows = r->next;
        for (int i = 0; i < r->nfields; i++) { free(r->keys[i]); free(r->values[i]); }
        free(r->keys); free(r->values); free(r->kind); free(r);
    }
}

/* The data file is CALDAFEN_STUB_DATA, else server-data.txt beside this library. */
void data_load(void)
{
    char path[4096];
    const char *env = getenv("CALDAFEN_STUB_DATA");
    if (env && *env) snprintf(path, sizeof path, "%s", env);
    else {
        Dl_info info;
        dladdr((void *)data_load, &info);
        snprintf(path, sizeof path, "%s", info.dli_fname ? info.dli_fname : "");
        char *slash = strrchr(path, '/');
        snprintf(slash ? slash + 1 : path, sizeof path - (slash ? (size_t)(slash + 1 - path) : 0), "server-data.txt");
    }
    data_free();
    FILE *f = fopen(path, "r");
    if (!f) return;
    struct Row **tail = &g_rows;
    char line[8192];
    while (fgets(line, sizeof line, f)) {
        char *p = trim(line);
        if (!*p || *p == '#') continue;
        struct Row *r = calloc(1, sizeof *r);
        char *save = NULL, *tok = strtok_r(p, "|", &save);
        r->kind = strdup(trim(tok));
        while ((tok = strtok_r(NULL, "|", &save))) {
            char *eq = strchr(tok, '=');
            if (!eq) continue;
            *eq = 0;
            r->keys = realloc(r->keys, (r->nfields + 1) * sizeof(char *));
            r->values = realloc(r->values, (r->nfields + 1) * sizeof(char *));
            r->keys[r->nfields] = strdup(trim(tok));
            r->values[r->nfields++] = strdup(trim(eq + 1));
        }
        *tail = r;
        tail = &r->next;
    }
    fclose(f);
}

static const Row *find_from(const struct Row *r, const char *kind)
{
    for (; r; r = r->next) if (!strcmp(r->kind, kind)) return r;
    return NULL;
}
const Row *data_first(const char *kind) { return find_from(g_rows, kind); }
const Row *data_next(const Row *row) { return row ? find_from(row->next, row->kind) : NULL; }

const char *row_get(const Row *r, const char *key)
{
    for (int i = 0; r && i < r->nfields; i++) if (!strcmp(r->keys[i], key)) return r->values[i];
    return NULL;
}
long long row_int(const Row *r, const char *key, long long def) { const char *v = row_get(r, key); return v ? strtoll(v, NULL, 10) : def; }
double row_num(const Row *r, const char *key, double def) { const char *v = row_get(r, key); return v ? strtod(v, NULL) : def; }
u16 *row_u16(const Row *r, const char *key) { return u16from(row_get(r, key)); }

/* ---- callback queue ---- */
#define JOB_OWNED 8
struct Job {
    void *fn; int nargs; intptr_t a[4];
    void *owned[JOB_OWNED]; void (*release[JOB_OWNED])(void *); int nowned;
    struct Job *next;
};
static struct Job *g_head, **g_tail = &g_head;
static pthread_mutex_t g_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

Job *job_new(void *fn, int nargs, intptr_t a0, intptr_t a1, intptr_t a2, intptr_t a3)
{
    struct Job *j = calloc(1, sizeof *j);
    j->fn = fn; j->nargs = nargs; j->a[0] = a0; j->a[1] = a1; j->a[2] = a2; j->a[3] = a3;
    return j;
}

void job_own(Job *j, void *ptr, void (*release)(void *))
{
    if (ptr && j->nowned < JOB_OWNED) { j->owned[j->nowned] = ptr; j->release[j->nowned++] = release ? release : free; }
}

static void job_free(struct Job *j)
{
    for (int i = j->nowned - 1; i >= 0; i--) j->release[i](j->owned[i]);
    free(j);
}

void job_push(Job *j)
{
    if (!j->fn) { job_free(j); return; }
    pthread_mutex_lock(&g_lock);
    *g_tail = j; g_tail = &j->next;
    pthread_mutex_unlock(&g_lock);
}

void queue_clear(void)
{
    pthread_mutex_lock(&g_lock);
    struct Job *j = g_head;
    g_head = NULL; g_tail = &g_head;
    pthread_mutex_unlock(&g_lock);
    while (j) { struct Job *n = j->next; job_free(j); j = n; }
}

static struct Job *job_pop(void)
{
    pthread_mutex_lock(&g_lock);
    struct Job *j = g_head;
    if (j) { g_head = j->next; if (!g_head) g_tail = &g_head; }
    pthread_mutex_unlock(&g_lock);
    return j;
}

static long long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000LL + t.tv_nsec / 1000000;
}

/* Runs the jobs queued before the call; jobs that callbacks queue run on the next call. */
static void run_callbacks(long long timeout_ms)
{
    pthread_mutex_lock(&g_lock);
    int pending = 0;
    for (struct Job *j = g_head; j; j = j->next) pending++;
    pthread_mutex_unlock(&g_lock);
    long long start = now_ms();
    while (pending-- > 0) {
        if (timeout_ms >= 0 && now_ms() - start > timeout_ms) break;
        struct Job *j = job_pop();
        if (!j) break;
        ((void (*)(intptr_t, intptr_t, intptr_t, intptr_t))j->fn)(j->a[0], j->a[1], j->a[2], j->a[3]);
        job_free(j);
    }
}

EXPORT void CaldafenAPI_RunCallback(void) { run_callbacks(-1); }
EXPORT void CaldafenAPI_RunCallbackWithTimeout(uint32_t ms) { run_callbacks(ms); }
EXPORT void Caldafen_RunCallback(void) { run_callbacks(-1); }
EXPORT void Caldafen_RunCallbackWithTimeout(uint32_t ms) { run_callbacks(ms); }

/* ---- open popups and pages ---- */
static struct Job *g_popups;

void popup_open(Job *onClose)
{
    pthread_mutex_lock(&g_lock);
    onClose->next = g_popups;
    g_popups = onClose;
    pthread_mutex_unlock(&g_lock);
}

static struct Job *popups_take(void)
{
    pthread_mutex_lock(&g_lock);
    struct Job *j = g_popups, *rev = NULL;
    g_popups = NULL;
    pthread_mutex_unlock(&g_lock);
    while (j) { struct Job *n = j->next; j->next = rev; rev = j; j = n; } /* opening order */
    return rev;
}
void popups_close_all(void) { for (struct Job *j = popups_take(), *n; j; j = n) { n = j->next; j->next = NULL; job_push(j); } }
void popups_drop(void) { for (struct Job *j = popups_take(), *n; j; j = n) { n = j->next; job_free(j); } }

/* ---- V1 results ---- */
V1Result v1_result(const char *sdk, uint32_t method, uint32_t code)
{
    V1Result r;
    memset(&r, 0, sizeof r);
    for (int i = 0; sdk[i] && i < 31; i++) r.sdkName[i] = (u16)sdk[i];
    r.methodCode = method;
    r.resultCode = code;
    return r;
}

V1CallbackResult *v1_cbresult(Job *job, const char *sdk, uint32_t method, uint32_t code, const char *message, void *userData)
{
    V1CallbackResult *cb = calloc(1, sizeof *cb);
    cb->result = v1_result(sdk, method, code);
    cb->errorMessage = u16from(message ? message : "");
    cb->userData = userData;
    job_own(job, cb, free);
    job_own(job, cb->errorMessage, free);
    return cb;
}

Job *v1_job(void *fn, int nargs, const char *sdk, uint32_t method, uint32_t code, void *userData, intptr_t a1, intptr_t a2, intptr_t a3)
{
    Job *j = job_new(fn, nargs, 0, a1, a2, a3);
    j->a[0] = (intptr_t)v1_cbresult(j, sdk, method, code, NULL, userData);
    return j;
}

/* Frees a V1 out-struct's strings: every struct the stand-in fills starts with its deleter. */
EXPORT void CaldafenAPI_FreeStruct(void *ptr)
{
    if (ptr && *(void (**)(void *))ptr) (*(void (**)(void *))ptr)(ptr);
}

/* ---- V3 objects ---- */
Obj *obj_new(int kind, bool shouldDestroy)
{
    Obj *o = calloc(1, sizeof *o);
    o->kind = kind;
    o->shouldDestroy = shouldDestroy;
    return o;
}

void obj_free(Obj *o)
{
    if (!o) return;
    for (int i = 0; i < 12; i++) free(o->s[i]);
    for (int i = 0; i < 4; i++) obj_free(o->o[i]);
    for (uint32_t i = 0; i < o->count; i++) obj_free(o->items[i]);
    for (uint32_t i = 0; i < o->count2; i++) obj_free(o->items2[i]);
    free(o->items); free(o->items2); free(o->nums); free(o);
}
void release_obj(void *o) { obj_free(o); }

void obj_add(Obj *l, Obj *item) { l->items = realloc(l->items, (l->count + 1) * sizeof(Obj *)); l->items[l->count++] = item; item->shouldDestroy = false; }
void obj_add2(Obj *l, Obj *item) { l->items2 = realloc(l->items2, (l->count2 + 1) * sizeof(Obj *)); l->items2[l->count2++] = item; item->shouldDestroy = false; }
void obj_set_s(Obj *o, int slot, u16 *owned) { free(o->s[slot]); o->s[slot] = owned; }

EXPORT Obj *Caldafen_CreateParam(int kind) { return obj_new(kind, true); }
EXPORT int Caldafen_ICaldafenTypeBase_GetTypeKind(Obj *o) { return o ? o->kind : -1; }
EXPORT bool Caldafen_ICaldafenTypeBase_ShouldDestroy(Obj *o) { return o && o->shouldDestroy; }
EXPORT void Caldafen_ICaldafenTypeBase_Destroy(Obj *o) { obj_free(o); }

Obj *v3_result(uint32_t method, uint32_t code)
{
    Obj *r = obj_new(KIND_RESULT, true);
    r->i[0] = method;
    r->i[1] = code;
    return r;
}
V3_GET_I(ICaldafenResult, GetMethodCode, uint32_t, 0)
V3_GET_I(ICaldafenResult, GetResultCode, uint32_t, 1)

/* callback result: o[0] the result, s[0] the message, i[0] the external error, ptr the userData */
Job *v3_job(void *fn, int nargs, uint32_t method, uint32_t code, void *userData, intptr_t a1, intptr_t a2, intptr_t a3)
{
    Obj *cb = obj_new(KIND_CALLBACK_RESULT, false);
    cb->o[0] = v3_result(method, code);
    cb->o[0]->shouldDestroy = false;
    cb->ptr = userData;
    Job *j = job_new(fn, nargs, (intptr_t)cb, a1, a2, a3);
    job_own(j, cb, release_obj);
    return j;
}
V3_GET_O(ICaldafenCallbackResult, GetResult, 0)
V3_GET_S(ICaldafenCallbackResult, GetErrorMessage, 0)
V3_GET_I(ICaldafenCallbackResult, GetExternalError, int32_t, 0)
EXPORT void *Caldafen_ICaldafenCallbackResult_GetUserData(Obj *o) { return o ? o->ptr : NULL; }

/* ---- resets run when Base stops ---- */
static void (*g_resets[16])(void);
static int g_nresets;
void register_reset(void (*reset)(void)) { if (g_nresets < 16) g_resets[g_nresets++] = reset; }
void run_resets(void) { for (int i = 0; i < g_nresets; i++) g_resets[i](); }

/* Stand-in for the platform's native SDK: GameSupport module (stats, achievements, rankings),
 * V1 (CaldafenAPI_*, GameSupportSDK) and V3 (Caldafen_*), and the game-support server behind it.
 * Not the real SDK; see stub.h. The server's definitions are rows of the data file:
 *   stat | id | value (before the player sets one) | updated_at
 *   achievement | id | name | description | default_image | achieved_image | stat (the one it follows)
 *               | operation (GTE, GT, LTE, LT or EQ; the value against the goal) | type | goal
 *   leaderboard | id | stat (the player's score)     leaderboard_entry | leaderboard | nickname | profile_image | score
 * The values the player sets are kept for the session (until Base stops).
 * Each job builds its answer as V3 objects; V1 copies them into its pack(4) structs, whose strings
 * the managed side frees as it reads them (so they are malloc'd here and never freed here). */
#define _GNU_SOURCE
#include "stub.h"
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SDK "GameSupportSDK"
enum { M_STAT = 80, M_MODIFY_STAT = 81, M_ACHIEVEMENT = 82, M_ALL_ACHIEVEMENT = 83, M_RANK = 84 };
enum { M3_FETCH_STAT = 5000, M3_SET_STAT, M3_FETCH_ACHIEVEMENT, M3_FETCH_ACHIEVEMENTS, M3_FETCH_RANKING };
enum { K_STAT_FULL_ID = 5000, K_STAT, K_SET_STAT_OUTCOME, K_CONDITION, K_ACHIEVEMENT, K_RANK, K_ACHIEVEMENT_LIST, K_RANKING };

static bool g_started; /* GameSupport_Initialize (V1) */
typedef struct Value { char *stat; int32_t value; uint64_t updatedAt; struct Value *next; } Value;
static Value *g_values;  /* the stat values the player set */

static void reset(void)
{
    g_started = false;
    while (g_values) { Value *v = g_values; g_values = v->next; free(v->stat); free(v); }
}
__attribute__((constructor)) static void reg(void) { register_reset(reset); }

/* V1 calls need Base and this module started; V3 calls need Base. */
static uint32_t check(bool v1)
{
    return v1 ? module_ready(g_started) : g_base.initialized ? RC_SUCCESS : RC_NOT_INITIALIZED;
}

static const Row *find(const char *kind, const char *id)
{
    for (const Row *r = data_first(kind); r && id && *id; r = data_next(r))
        if (row_get(r, "id") && !strcmp(row_get(r, "id"), id)) return r;
    return NULL;
}
static const Row *find16(const char *kind, const u16 *id)
{
    char *s = u8from(id);
    const Row *r = find(kind, s);
    free(s);
    return r;
}

static Value *value_of(const char *stat)
{
    for (Value *v = g_values; v; v = v->next) if (!strcmp(v->stat, stat)) return v;
    return NULL;
}
static int32_t stat_value(const Row *def)
{
    Value *v = def ? value_of(row_get(def, "id")) : NULL;
    return v ? v->value : (int32_t)row_int(def, "value", 0);
}

/* ---- jobs: each gives its result code and always an object (empty on a refusal) ---- */
/* Stat: o0 full id (s0 game, s1 stat), i0 updated at (ms since 1970), i1 value */
static uint32_t fetch_stat(uint32_t rc, const u16 *id, Obj **out)
{
    Obj *o = *out = obj_new(K_STAT, false), *full = o->o[0] = obj_new(K_STAT_FULL_ID, false);
    const Row *def = rc ? NULL : find16("stat", id);
    if (rc || !def) return rc ? rc : RC_INVALID_PARAM;
    Value *v = value_of(row_get(def, "id"));
    full->s[0] = u16dup(g_base.gameId);
    full->s[1] = row_u16(def, "id");
    o->i[0] = v ? (int64_t)v->updatedAt : row_int(def, "updated_at", 0);
    o->i[1] = stat_value(def);
    return RC_SUCCESS;
}

/* SetStatOutcome: s0 error message, i0 value, i1 updated */
static uint32_t set_stat(uint32_t rc, const u16 *id, int32_t value, Obj **out)
{
    Obj *o = *out = obj_new(K_SET_STAT_OUTCOME, false);
    const Row *def = rc ? NULL : find16("stat", id);
    if (!rc && !def) rc = RC_INVALID_PARAM;
    if (rc) { o->s[0] = u16from(rc == RC_INVALID_PARAM ? "unknown stat" : "not started"); return rc; }
    Value *v = value_of(row_get(def, "id"));
    if (!v) { v = calloc(1, sizeof *v); v->stat = strdup(row_get(def, "id")); v->next = g_values; g_values = v; }
    struct timespec t;
    clock_gettime(CLOCK_REALTIME, &t);
    v->value = value;
    v->updatedAt = (uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000;
    o->i[0] = value;
    o->i[1] = true;
    return RC_SUCCESS;
}

/* Achievement: o0 condition (s0 operation, s1 type, i0 goal), i0 value, s0 id, s1 name,
 * s2 description, s3 default image, s4 achieved image, s5 status (ACHIEVED or IN_PROGRESS) */
static bool meets(const char *op, int64_t v, int64_t goal)
{
    if (!op || !strcmp(op, "GTE")) return v >= goal;
    if (!strcmp(op, "GT")) return v > goal;
    if (!strcmp(op, "LTE")) return v <= goal;
    if (!strcmp(op, "LT")) return v < goal;
    return v == goal;
}
static Obj *achievement(const Row *a)
{
    Obj *o = obj_new(K_ACHIEVEMENT, false), *c = o->o[0] = obj_new(K_CONDITION, false);
    if (!a) return o;
    c->s[0] = u16from(row_get(a, "operation") ? row_get(a, "operation") : "GTE");
    c->s[1] = row_u16(a, "type");
    c->i[0] = row_int(a, "goal", 0);
    o->i[0] = stat_value(find("stat", row_get(a, "stat")));
    static const char *const keys[] = { "id", "name", "description", "default_image", "achieved_image" };
    for (int i = 0; i < 5; i++) o->s[i] = row_u16(a, keys[i]);
    o->s[5] = u16from(meets(row_get(a, "operation"), o->i[0], c->i[0]) ? "ACHIEVED" : "IN_PROGRESS");
    return o;
}
static uint32_t fetch_achievement(uint32_t rc, const u16 *id, Obj **out)
{
    const Row *a = rc ? NULL : find16("achievement", id);
    *out = achievement(a);
    return rc ? rc : a ? RC_SUCCESS : RC_INVALID_PARAM;
}

/* AchievementList: items, i0 total count. The page holds the achievements after the one named
 * (from the first when none is), at most size of them (all when size is 0). */
static uint32_t fetch_achievements(uint32_t rc, const u16 *after, uint32_t size, Obj **out)
{
    Obj *list = *out = obj_new(K_ACHIEVEMENT_LIST, false);
    const Row *from = rc || u16empty(after) ? NULL : find16("achievement", after);
    if (!rc && !u16empty(after) && !from) rc = RC_INVALID_PARAM;
    if (rc) return rc;
    for (const Row *a = data_first("achievement"); a; a = data_next(a)) {
        list->i[0]++;
        if (from) { if (a == from) from = NULL; }
        else if (!size || list->count < size) obj_add(list, achievement(a));
    }
    return RC_SUCCESS;
}

/* Ranking: items (Rank: s0 nickname, s1 profile image, i0 score, i1 rank), i0 total count.
 * The leaderboard's entries and the player (score from the leaderboard's stat), best first,
 * equal scores sharing a rank; page index (from 0) and size (not 0) pick the page; the
 * player's entry is added after the page when asked and not on it. */
typedef struct { const Row *row; int32_t score; int order; } Entry;
static int by_score(const void *a, const void *b)
{
    const Entry *x = a, *y = b;
    return x->score != y->score ? (x->score < y->score ? 1 : -1) : x->order - y->order;
}
static Obj *rank_obj(const Entry *e, uint32_t rank)
{
    Obj *o = obj_new(K_RANK, false);
    o->s[0] = row_u16(e->row, "nickname");
    o->s[1] = row_u16(e->row, "profile_image");
    o->i[0] = e->score;
    o->i[1] = rank;
    return o;
}
static uint32_t fetch_ranking(uint32_t rc, const u16 *board, uint32_t index, uint32_t size, bool mine, Obj **out)
{
    Obj *list = *out = obj_new(K_RANKING, false);
    const Row *lb = rc ? NULL : find16("leaderboard", board);
    if (rc || !lb || !size) return rc ? rc : RC_INVALID_PARAM;
    const char *id = row_get(lb, "id");
    const Row *stat = find("stat", row_get(lb, "stat"));
    int n = 0, me = -1;
    for (const Row *r = data_first("leaderboard_entry"); r; r = data_next(r)) n++;
    Entry *e = calloc(n + 1, sizeof *e);
    n = 0;
    for (const Row *r = data_first("leaderboard_entry"); r; r = data_next(r))
        if (row_get(r, "leaderboard") && !strcmp(row_get(r, "leaderboard"), id)) { e[n] = (Entry){ r, (int32_t)row_int(r, "score", 0), n }; n++; }
    if (stat) { e[n] = (Entry){ data_first("user"), stat_value(stat), -1 }; n++; }
    qsort(e, n, sizeof *e, by_score);
    uint32_t *ranks = calloc(n + 1, sizeof *ranks);
    for (int i = 0; i < n; i++) {
        ranks[i] = i && e[i].score == e[i - 1].score ? ranks[i - 1] : (uint32_t)i + 1;
        if (e[i].order < 0) me = i;
    }
    uint64_t first = (uint64_t)index * size;
    for (uint64_t i = first; i < first + size && i < (uint64_t)n; i++) obj_add(list, rank_obj(&e[i], ranks[i]));
    if (mine && me >= 0 && ((uint64_t)me < first || (uint64_t)me >= first + size)) obj_add(list, rank_obj(&e[me], ranks[me]));
    list->i[0] = n;
    free(e);
    free(ranks);
    return RC_SUCCESS;
}

/* A failed call answers with its result alone: no payload object. */
static void push_v3(void *fn, uint32_t method, uint32_t rc, void *userData, Obj *o)
{
    if (rc) { obj_free(o); o = NULL; }
    Job *j = v3_job(fn, 2, method, rc, userData, (intptr_t)o, 0, 0);
    job_own(j, o, release_obj);
    job_push(j);
}

/* ================= V1 ================= */
#pragma pack(push, 4)
typedef struct { void *deleter; u16 *gameId, *statId; } StatFullIdV1;
typedef struct { void *deleter; StatFullIdV1 statFullId; uint64_t updatedAt; int32_t currentValue; } StatV1;
typedef struct { void *deleter; u16 *errorMessage; int32_t currentValue; bool updated; } ModifyStatV1;
typedef struct { void *deleter; u16 *valueOperation, *type; int32_t goalValue; } ConditionV1;
typedef struct {
    void *deleter; ConditionV1 condition; int32_t value;
    u16 *achievementId, *name, *description, *defaultImageUrl, *achievedImageUrl, *status;
} AchievementV1;
typedef struct { u16 *leaderboardId; uint32_t pageIndex, pageSize; bool includeMyRank; } RankParamsV1;
typedef struct { void *deleter; u16 *nickname, *profileImage; int32_t score; uint32_t rank; } RankV1;
#pragma pack(pop)

/* The deleters stay NULL: the managed side frees these strings as it reads them. */
static void achievement_v1(AchievementV1 *t, const Obj *o)
{
    const Obj *c = o->o[0];
    t->condition.valueOperation = u16dup(c->s[0]);
    t->condition.type = u16dup(c->s[1]);
    t->condition.goalValue = (int32_t)c->i[0];
    t->value = (int32_t)o->i[0];
    u16 **s[] = { &t->achievementId, &t->name, &t->description, &t->defaultImageUrl, &t->achievedImageUrl, &t->status };
    for (int i = 0; i < 6; i++) *s[i] = u16dup(o->s[i]);
}

/* Calls fn(callbackResult, payload, a2, a3); the payload block (not its strings) is freed after.
 * Without a callback nothing is built for it. */
static void push_v1(void *fn, int nargs, uint32_t method, uint32_t rc, void *userData, void *payload, intptr_t a2, intptr_t a3)
{
    Job *j = v1_job(fn, nargs, SDK, method, rc, userData, (intptr_t)payload, a2, a3);
    job_own(j, payload, free);
    job_push(j);
}

EXPORT V1Result CaldafenAPI_GameSupportInitialize(void) { return module_start(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_GameSupportUnInitialize(void) { return module_stop(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_GameSupportGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

EXPORT void CaldafenAPI_Stat(const u16 *statId, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_stat(check(true), statId, &o);
    StatV1 *t = fn ? calloc(1, sizeof *t) : NULL;
    if (t) {
        t->statFullId.gameId = u16dup(o->o[0]->s[0]);
        t->statFullId.statId = u16dup(o->o[0]->s[1]);
        t->updatedAt = (uint64_t)o->i[0];
        t->currentValue = (int32_t)o->i[1];
    }
    obj_free(o);
    push_v1(fn, 2, M_STAT, rc, userData, t, 0, 0);
}

EXPORT void CaldafenAPI_ModifyStat(const u16 *statId, int32_t value, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = set_stat(check(true), statId, value, &o);
    ModifyStatV1 *t = fn ? calloc(1, sizeof *t) : NULL;
    if (t) { t->errorMessage = u16dup(o->s[0]); t->currentValue = (int32_t)o->i[0]; t->updated = o->i[1] != 0; }
    obj_free(o);
    push_v1(fn, 2, M_MODIFY_STAT, rc, userData, t, 0, 0);
}

EXPORT void CaldafenAPI_Achievement(const u16 *achievementId, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_achievement(check(true), achievementId, &o);
    AchievementV1 *t = fn ? calloc(1, sizeof *t) : NULL;
    if (t) achievement_v1(t, o);
    obj_free(o);
    push_v1(fn, 2, M_ACHIEVEMENT, rc, userData, t, 0, 0);
}

/* fn(callbackResult, achievements, count) */
EXPORT void CaldafenAPI_AllAchievement(void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_achievements(check(true), NULL, 0, &o);
    AchievementV1 *t = fn ? calloc(o->count + 1, sizeof *t) : NULL;
    for (uint32_t i = 0; t && i < o->count; i++) achievement_v1(&t[i], o->items[i]);
    push_v1(fn, 3, M_ALL_ACHIEVEMENT, rc, userData, t, fn ? o->count : 0, 0);
    obj_free(o);
}

/* fn(callbackResult, ranks, count, totalCount) */
EXPORT void CaldafenAPI_Rank(const RankParamsV1 *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_ranking(check(true), p ? p->leaderboardId : NULL, p ? p->pageIndex : 0, p ? p->pageSize : 0, p && p->includeMyRank, &o);
    RankV1 *t = fn ? calloc(o->count + 1, sizeof *t) : NULL;
    for (uint32_t i = 0; t && i < o->count; i++) {
        t[i].nickname = u16dup(o->items[i]->s[0]);
        t[i].profileImage = u16dup(o->items[i]->s[1]);
        t[i].score = (int32_t)o->items[i]->i[0];
        t[i].rank = (uint32_t)o->items[i]->i[1];
    }
    push_v1(fn, 4, M_RANK, rc, userData, t, fn ? o->count : 0, (intptr_t)o->i[0]);
    obj_free(o);
}

/* ================= V3 ================= */
/* params: FetchStat s0 stat; SetStat s0 stat, i0 value; FetchAchievement s0 achievement;
 * FetchAchievements s0 achievement to start after, i0 page size; FetchRanking s0 leaderboard,
 * i0 page index, i1 page size, i2 include my rank. Answers: see the jobs above. */
V3_GET_S(ICaldafenFetchStatParam, GetStatsId, 0)
V3_SET_S(ICaldafenFetchStatParam, SetStatsId, 0)
V3_GET_S(ICaldafenSetStatParam, GetStatsId, 0)
V3_SET_S(ICaldafenSetStatParam, SetStatsId, 0)
V3_GET_I(ICaldafenSetStatParam, GetStatValue, int32_t, 0)
V3_SET_I(ICaldafenSetStatParam, SetStatValue, int32_t, 0)
V3_GET_S(ICaldafenFetchAchievementParam, GetAchievementId, 0)
V3_SET_S(ICaldafenFetchAchievementParam, SetAchievementId, 0)
V3_GET_S(ICaldafenFetchAchievementsParam, GetAchievementId, 0)
V3_SET_S(ICaldafenFetchAchievementsParam, SetAchievementId, 0)
V3_GET_I(ICaldafenFetchAchievementsParam, GetPageSize, uint32_t, 0)
V3_SET_I(ICaldafenFetchAchievementsParam, SetPageSize, uint32_t, 0)
V3_GET_S(ICaldafenFetchRankingParam, GetLeaderboardId, 0)
V3_SET_S(ICaldafenFetchRankingParam, SetLeaderboardId, 0)
V3_GET_I(ICaldafenFetchRankingParam, GetPageIndex, uint32_t, 0)
V3_SET_I(ICaldafenFetchRankingParam, SetPageIndex, uint32_t, 0)
V3_GET_I(ICaldafenFetchRankingParam, GetPageSize, uint32_t, 1)
V3_SET_I(ICaldafenFetchRankingParam, SetPageSize, uint32_t, 1)
V3_GET_I(ICaldafenFetchRankingParam, GetIncludeMyRank, bool, 2)
V3_SET_I(ICaldafenFetchRankingParam, SetIncludeMyRank, bool, 2)

V3_GET_S(ICaldafenStatFullId, GetGameId, 0)
V3_GET_S(ICaldafenStatFullId, GetStatsId, 1)
V3_GET_O(ICaldafenStat, GetStatsFullId, 0)
V3_GET_I(ICaldafenStat, GetUpdatedAt, uint64_t, 0)
V3_GET_I(ICaldafenStat, GetCurrentValue, int32_t, 1)
V3_GET_S(ICaldafenSetStatOutcome, GetErrorMessage, 0)
V3_GET_I(ICaldafenSetStatOutcome, GetCurrentValue, int32_t, 0)
V3_GET_I(ICaldafenSetStatOutcome, IsUpdated, bool, 1)
V3_GET_S(ICaldafenAchievementCondition, GetValueOperation, 0)
V3_GET_S(ICaldafenAchievementCondition, GetType, 1)
V3_GET_I(ICaldafenAchievementCondition, GetGoalValue, int32_t, 0)
V3_GET_O(ICaldafenAchievement, GetCondition, 0)
V3_GET_I(ICaldafenAchievement, GetValue, int32_t, 0)
V3_GET_S(ICaldafenAchievement, GetAchievementId, 0)
V3_GET_S(ICaldafenAchievement, GetName, 1)
V3_GET_S(ICaldafenAchievement, GetDescription, 2)
V3_GET_S(ICaldafenAchievement, GetDefaultImage, 3)
V3_GET_S(ICaldafenAchievement, GetAchievedImage, 4)
V3_GET_S(ICaldafenAchievement, GetStatus, 5)
V3_GET_S(ICaldafenRank, GetNickname, 0)
V3_GET_S(ICaldafenRank, GetProfileImage, 1)
V3_GET_I(ICaldafenRank, GetScore, int32_t, 0)
V3_GET_I(ICaldafenRank, GetRank, uint32_t, 1)
V3_COUNT(ICaldafenAchievementList, GetCount)
V3_AT(ICaldafenAchievementList, GetAt)
V3_GET_I(ICaldafenAchievementList, GetTotalCount, uint32_t, 0)
V3_COUNT(ICaldafenRanking, GetCount)
V3_AT(ICaldafenRanking, GetAt)
V3_GET_I(ICaldafenRanking, GetTotalCount, uint32_t, 0)

EXPORT void Caldafen_FetchStat(Obj *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_stat(check(false), p ? p->s[0] : NULL, &o);
    push_v3(fn, M3_FETCH_STAT, rc, userData, o);
}
EXPORT void Caldafen_SetStat(Obj *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = set_stat(check(false), p ? p->s[0] : NULL, p ? (int32_t)p->i[0] : 0, &o);
    push_v3(fn, M3_SET_STAT, rc, userData, o);
}
EXPORT void Caldafen_FetchAchievement(Obj *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_achievement(check(false), p ? p->s[0] : NULL, &o);
    push_v3(fn, M3_FETCH_ACHIEVEMENT, rc, userData, o);
}
EXPORT void Caldafen_FetchAchievements(Obj *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = fetch_achievements(check(false), p ? p->s[0] : NULL, p ? (uint32_t)p->i[0] : 0, &o);
    push_v3(fn, M3_FETCH_ACHIEVEMENTS, rc, userData, o);
}
EXPORT void Caldafen_FetchRanking(Obj *p, void *fn, void *userData)
{
    Obj *o;
    uint32_t rc = p ? fetch_ranking(check(false), p->s[0], (uint32_t)p->i[0], (uint32_t)p->i[1], p->i[2] != 0, &o)
                    : fetch_ranking(RC_INVALID_PARAM, NULL, 0, 0, false, &o);
    push_v3(fn, M3_FETCH_RANKING, rc, userData, o);
}

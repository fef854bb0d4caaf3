/* Stand-in for the platform's native SDK: GamingServices module, V1 (CaldafenAPI_*,
 * GamingServicesSDK), and the character server behind it. Not the real SDK; see stub.h.
 * The player's characters are rows of the data file: character | world | channel | no | name | level */
#define _GNU_SOURCE
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SDK "GamingServicesSDK"
enum { M_FETCH_CHARACTER = 80 };

static bool g_started; /* GamingServices_Initialize */
static void reset(void) { g_started = false; }
__attribute__((constructor)) static void reg(void) { register_reset(reset); }

EXPORT V1Result CaldafenAPI_GamingServicesInitialize(void) { return module_start(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_GamingServicesUnInitialize(void) { return module_stop(SDK, &g_started); }
EXPORT V1Result CaldafenAPI_GamingServicesGetVersion(u16 *buf, uint32_t size) { return module_version(SDK, buf, size); }

static void json_str(FILE *f, const char *s)
{
    fputc('"', f);
    for (; s && *s; s++) { if (*s == '"' || *s == '\\') fputc('\\', f); fputc(*s, f); }
    fputc('"', f);
}

/* The characters of the world, on the channel (on every channel when it is empty), as a JSON
 * array of {"characterNo", "name", "level", "worldId", "channelId"}. An empty world is refused. */
static uint32_t characters(const u16 *world16, const u16 *channel16, char **json)
{
    *json = NULL;
    uint32_t rc = module_ready(g_started);
    if (rc != RC_SUCCESS) return rc;
    if (u16empty(world16)) return RC_INVALID_PARAM;
    char *world = u8from(world16), *channel = u8from(channel16);
    size_t len;
    FILE *f = open_memstream(json, &len);
    const char *sep = "";
    fputc('[', f);
    for (const Row *r = data_first("character"); r; r = data_next(r)) {
        const char *w = row_get(r, "world"), *c = row_get(r, "channel");
        if (!w || strcmp(w, world) || (*channel && (!c || strcmp(c, channel)))) continue;
        fprintf(f, "%s{\"characterNo\":%lld,\"name\":", sep, row_int(r, "no", 0));
        json_str(f, row_get(r, "name"));
        fprintf(f, ",\"level\":%lld,\"worldId\":", row_int(r, "level", 0));
        json_str(f, w);
        fputs(",\"channelId\":", f);
        json_str(f, c);
        fputc('}', f);
        sep = ",";
    }
    fputc(']', f);
    fclose(f);
    free(world);
    free(channel);
    return RC_SUCCESS;
}

/* fn(callbackResult, json): the JSON (NULL on a refusal) is freed after the callback. */
EXPORT void CaldafenAPI_FetchCharacter(const u16 *worldId, const u16 *channelId, void *fn, void *userData)
{
    char *json;
    uint32_t rc = characters(worldId, channelId, &json);
    u16 *text = json ? u16from(json) : NULL;
    free(json);
    Job *j = v1_job(fn, 2, SDK, M_FETCH_CHARACTER, rc, userData, (intptr_t)text, 0, 0);
    job_own(j, text, free);
    job_push(j);
}

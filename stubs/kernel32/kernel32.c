/* Stand-in for Windows kernel32's ini-file functions (Get/WritePrivateProfileString, GetPrivateProfileSection) and
   OutputDebugString, for Mono on Linux: the Ansi forms, strings as the bytes Mono passes (UTF-8). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { int kind; const char *name; size_t nlen; const char *val; size_t vlen; size_t start, end; } line_t;
enum { OTHER, SECTION, ENTRY, COMMENT };
typedef struct { char *text; size_t len; line_t *lines; size_t count; } ini_t;

static int blank(char c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n'; }

static void trim(const char **s, size_t *n)
{
    while (*n && blank(**s)) { (*s)++; (*n)--; }
    while (*n && blank((*s)[*n - 1])) (*n)--;
}

/* The path as given, backslashes made slashes. */
static char *unix_path(const char *p)
{
    char *u = strdup(p ? p : ""), *c;
    for (c = u; *c; c++) if (*c == '\\') *c = '/';
    return u;
}

/* Reads and splits the file into lines; a missing file gives an empty one. */
static void load(const char *path, ini_t *ini)
{
    char *file = unix_path(path);
    FILE *f = fopen(file, "rb");
    size_t pos = 0, cap = 0;
    memset(ini, 0, sizeof *ini);
    free(file);
    if (f) {
        fseek(f, 0, SEEK_END);
        ini->len = (size_t)ftell(f);
        fseek(f, 0, SEEK_SET);
        ini->text = malloc(ini->len + 1);
        ini->len = fread(ini->text, 1, ini->len, f);
        fclose(f);
    } else ini->text = malloc(1);
    if (ini->len >= 3 && memcmp(ini->text, "\xEF\xBB\xBF", 3) == 0) pos = 3;
    while (pos < ini->len) {
        line_t l = { OTHER, 0, 0, 0, 0, pos, pos };
        const char *s = ini->text + pos, *eq;
        size_t n;
        while (l.end < ini->len && ini->text[l.end] != '\n') l.end++;
        n = l.end - pos;
        if (l.end < ini->len) l.end++;
        trim(&s, &n);
        if (n && *s == '[') {
            const char *close = memchr(s, ']', n);
            l.kind = SECTION; l.name = s + 1; l.nlen = (close ? (size_t)(close - s) : n) - 1;
            trim(&l.name, &l.nlen);
        } else if (n && *s == ';') l.kind = COMMENT;
        else if (n) {
            eq = memchr(s, '=', n);
            l.kind = ENTRY; l.name = s; l.nlen = eq ? (size_t)(eq - s) : n;
            if (eq) { l.val = eq + 1; l.vlen = n - l.nlen - 1; trim(&l.val, &l.vlen); }
            trim(&l.name, &l.nlen);
        }
        if (ini->count == cap) ini->lines = realloc(ini->lines, (cap = cap * 2 + 16) * sizeof(line_t));
        ini->lines[ini->count++] = l;
        pos = l.end;
    }
}

static void release(ini_t *ini) { free(ini->text); free(ini->lines); }

/* Names match without regard to ASCII case, the argument trimmed. */
static int same(const char *a, size_t n, const char *b)
{
    size_t m = strlen(b);
    trim(&b, &m);
    return n == m && strncasecmp(a, b, n) == 0;
}

/* Index of the section's header line, or -1. */
static long find_section(ini_t *ini, const char *section)
{
    size_t i;
    for (i = 0; i < ini->count; i++)
        if (ini->lines[i].kind == SECTION && same(ini->lines[i].name, ini->lines[i].nlen, section)) return (long)i;
    return -1;
}

/* Appends strings each ended by NUL, the list by a second NUL; a full buffer ends in two NULs and gives size-2. */
static int list_add(char *out, int size, int *pos, const char *s, size_t n)
{
    if (*pos < 0) return 0;
    if (*pos + (int)n + 2 > size) {
        if (size >= 2) {
            int room = size - 2 - *pos;
            if (room > 0) memcpy(out + *pos, s, (size_t)room);
            out[size - 2] = out[size - 1] = 0;
        }
        *pos = -1;
        return 0;
    }
    memcpy(out + *pos, s, n);
    *pos += (int)n;
    out[(*pos)++] = 0;
    out[*pos] = 0;
    return 1;
}

static int list_end(int size, int pos) { return pos < 0 ? (size >= 2 ? size - 2 : 0) : pos; }

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *out, int size, const char *path)
{
    ini_t ini;
    size_t i, n = 0;
    long sec;
    int pos = 0, found = 0;
    const char *v = def ? def : "";
    if (!out || size <= 0) return 0;
    out[0] = 0;
    if (size > 1) out[1] = 0;
    load(path, &ini);
    if (!section) {
        for (i = 0; i < ini.count; i++)
            if (ini.lines[i].kind == SECTION) list_add(out, size, &pos, ini.lines[i].name, ini.lines[i].nlen);
        release(&ini);
        return list_end(size, pos);
    }
    sec = find_section(&ini, section);
    for (i = sec + 1; sec >= 0 && i < ini.count && ini.lines[i].kind != SECTION; i++) {
        line_t *l = &ini.lines[i];
        if (l->kind != ENTRY) continue;
        if (!key) list_add(out, size, &pos, l->name, l->nlen);
        else if (same(l->name, l->nlen, key)) { found = 1; v = l->val ? l->val : ""; n = l->vlen; break; }
    }
    if (!key) { release(&ini); return list_end(size, pos); }
    if (!found) {
        n = strlen(v);
        while (n && v[n - 1] == ' ') n--;
    } else if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v++; n -= 2; }
    if (n > (size_t)size - 1) n = (size_t)size - 1;
    memmove(out, v, n);
    out[n] = 0;
    release(&ini);
    return (int)n;
}

int GetPrivateProfileSection(const char *section, char *out, int size, const char *path)
{
    ini_t ini;
    size_t i;
    long sec;
    int pos = 0;
    if (!out || size <= 0) return 0;
    out[0] = 0;
    if (size > 1) out[1] = 0;
    load(path, &ini);
    sec = find_section(&ini, section ? section : "");
    for (i = sec + 1; sec >= 0 && i < ini.count && ini.lines[i].kind != SECTION; i++) {
        line_t *l = &ini.lines[i];
        char *entry = malloc(l->nlen + l->vlen + 2);
        size_t n = (size_t)sprintf(entry, l->val ? "%.*s=%.*s" : "%.*s", (int)l->nlen, l->name, (int)l->vlen, l->val);
        if (l->kind == ENTRY) list_add(out, size, &pos, entry, n);
        free(entry);
    }
    release(&ini);
    return list_end(size, pos);
}

/* Sets key=val in the section (creating file and section as needed); a NULL val removes the key, a NULL key the
   section. Nonzero on success (wide enough for callers declaring BOOL or a 64-bit result). */
long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    ini_t ini;
    char *file;
    const char *nl;
    FILE *f;
    long sec;
    size_t i, from, to, at;
    line_t *kept = NULL;
    if (!section) return 0;
    load(path, &ini);
    nl = (ini.len == 0 || memchr(ini.text, '\r', ini.len)) ? "\r\n" : "\n";
    sec = find_section(&ini, section);
    from = to = at = ini.len;
    if (sec >= 0) {
        from = ini.lines[sec].start;
        at = ini.lines[sec].end;
        for (i = sec + 1; i < ini.count && ini.lines[i].kind != SECTION; i++) {
            line_t *l = &ini.lines[i];
            if (l->kind != OTHER) at = l->end;
            if (key && l->kind == ENTRY && same(l->name, l->nlen, key)) { from = l->start; to = l->end; kept = l; break; }
        }
        if (!key) to = i < ini.count ? ini.lines[i].start : ini.len;
        else if (to == ini.len && from == ini.lines[sec].start) from = to = at;
    }
    if (sec < 0 && !(key && val)) { release(&ini); return 1; }
    file = unix_path(path);
    f = fopen(file, "wb");
    free(file);
    if (!f) { release(&ini); return 0; }
    fwrite(ini.text, 1, from, f);
    if (key && val) {
        if (sec < 0) {
            if (from && ini.text[from - 1] != '\n') fputs(nl, f);
            fprintf(f, "[%s]%s", section, nl);
        } else if (from == at && from && ini.text[from - 1] != '\n') fputs(nl, f);
        if (kept) fprintf(f, "%.*s=%s%s", (int)kept->nlen, kept->name, val, nl);
        else fprintf(f, "%s=%s%s", key, val, nl);
    }
    fwrite(ini.text + to, 1, ini.len - to, f);
    fclose(f);
    release(&ini);
    return 1;
}

/* Without a debugger attached, Windows shows the message nowhere. */
void OutputDebugString(const char *message) { (void)message; }

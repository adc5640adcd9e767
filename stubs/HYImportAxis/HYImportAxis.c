/* Stand-in for the product's native axis importer HYImportAxis.dll, for Mono on Linux.

   The real ImportAxisDataForUnicodeChar lets the user choose a CAD/axis file and hands back the
   road axes it found as JSON text (UTF-16), or an error text. The files it reads cannot be had here,
   so this one reads that JSON itself from the file the user names:
     - the environment variable HYIMPORTAXIS_FILE, else
     - axis.json in the current directory.
   The JSON is what BelroVik.Command.AxisDataHelper.ReadJson parses, coordinates in metres:
     [ {"AxisData": [ {"type": "0", "start": ["x","y"], "end": ["x","y"]},
                      {"type": "1", "start": ["x","y"], "end": ["x","y"], "ptOnArc": ["x","y"]} ]}, ... ]
   Returns 1 (TRUE) with *json set; 0 (FALSE) with *error set when there is no file to read, as the
   real one does when the user cancels its file dialog. The texts stay valid until the next call. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

static uint16_t *json_text, *error_text;

/* UTF-8 bytes to a zero-terminated UTF-16 string (a BOM is dropped, bad bytes become U+FFFD). */
static uint16_t *utf16(const unsigned char *s, size_t n)
{
    uint16_t *out = malloc((n + 1) * sizeof *out), *o = out;
    size_t i = 0;
    if (n >= 3 && s[0] == 0xEF && s[1] == 0xBB && s[2] == 0xBF) i = 3;
    while (i < n) {
        unsigned c = s[i], cp, len;
        if (c < 0x80) { cp = c; len = 1; }
        else if ((c & 0xE0) == 0xC0) { cp = c & 0x1F; len = 2; }
        else if ((c & 0xF0) == 0xE0) { cp = c & 0x0F; len = 3; }
        else if ((c & 0xF8) == 0xF0) { cp = c & 0x07; len = 4; }
        else { *o++ = 0xFFFD; i++; continue; }
        if (i + len > n) { *o++ = 0xFFFD; break; }
        for (unsigned k = 1; k < len; k++) cp = (cp << 6) | (s[i + k] & 0x3F);
        i += len;
        if (cp >= 0x10000) {
            cp -= 0x10000;
            *o++ = (uint16_t)(0xD800 + (cp >> 10));
            *o++ = (uint16_t)(0xDC00 + (cp & 0x3FF));
        } else {
            *o++ = (uint16_t)cp;
        }
    }
    *o = 0;
    return out;
}

static uint16_t *utf16_str(const char *s) { return utf16((const unsigned char *)s, strlen(s)); }

/* The file's contents, or NULL. */
static unsigned char *read_all(const char *path, size_t *n)
{
    FILE *f = fopen(path, "rb");
    unsigned char *buf;
    long len;
    if (!f) return NULL;
    if (fseek(f, 0, SEEK_END) != 0 || (len = ftell(f)) < 0) { fclose(f); return NULL; }
    fseek(f, 0, SEEK_SET);
    buf = malloc((size_t)len + 1);
    *n = fread(buf, 1, (size_t)len, f);
    fclose(f);
    return buf;
}

int ImportAxisDataForUnicodeChar(uint16_t **json, uint16_t **error)
{
    const char *path = getenv("HYIMPORTAXIS_FILE");
    char *unix_path, *c, message[4200];
    unsigned char *data;
    size_t n = 0;

    free(json_text); json_text = NULL;
    free(error_text); error_text = NULL;
    if (!path || !*path) path = "axis.json";
    unix_path = strdup(path);
    for (c = unix_path; *c; c++) if (*c == '\\') *c = '/';
    data = read_all(unix_path, &n);
    if (!data) {
        snprintf(message, sizeof message, "未找到轴线文件: %s", unix_path);
        free(unix_path);
        json_text = utf16_str("");
        error_text = utf16_str(message);
        if (json) *json = json_text;
        if (error) *error = error_text;
        return 0;
    }
    free(unix_path);
    json_text = utf16(data, n);
    error_text = utf16_str("");
    free(data);
    if (json) *json = json_text;
    if (error) *error = error_text;
    return 1;
}

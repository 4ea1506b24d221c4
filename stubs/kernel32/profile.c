/* Stand-in for the INI profile functions of Windows' kernel32 (GetPrivateProfileString and
   WritePrivateProfileString), which Mono lacks. Built as libkernel32.so beside the program. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *load(const char *path, char *name)
{
    size_t i, n = strlen(path);
    FILE *f;
    long len;
    char *text;
    for (i = 0; i <= n; i++)
        name[i] = path[i] == '\\' ? '/' : path[i];
    f = fopen(name, "rb");
    if (!f)
        return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    len = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = calloc(len + 1, 1);
    if (fread(text, 1, len, f) != (size_t)len)
        text[0] = 0;
    fclose(f);
    return text;
}

static const char *trim(const char *s, const char *end, size_t *len)
{
    while (s < end && isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) end--;
    *len = end - s;
    return s;
}

/* Finds key in section: sets line and lineEnd to its line and value and vlen to its value, and
   *insert to where a new key of that section goes (0 when the section is missing). */
static int find(const char *text, const char *section, const char *key, const char **line, const char **lineEnd,
                const char **value, size_t *vlen, const char **insert)
{
    const char *p = text;
    int in = 0;
    *insert = 0;
    while (*p) {
        const char *e = strchr(p, '\n'), *next;
        size_t n;
        const char *s;
        if (!e) e = p + strlen(p);
        next = *e ? e + 1 : e;
        s = trim(p, e, &n);
        if (n > 1 && s[0] == '[') {
            in = n - 2 == strlen(section) && strncasecmp(s + 1, section, n - 2) == 0;
            if (in) *insert = next;
        } else if (in && n > 0) {
            const char *eq = memchr(s, '=', n);
            *insert = next;
            if (eq) {
                size_t kn;
                const char *k = trim(s, eq, &kn);
                if (kn == strlen(key) && strncasecmp(k, key, kn) == 0) {
                    *line = p;
                    *lineEnd = next;
                    *value = trim(eq + 1, s + n, vlen);
                    return 1;
                }
            }
        }
        p = next;
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    char name[4096];
    char *text = load(file, name);
    const char *line, *lineEnd, *value, *insert;
    size_t n;
    if (!find(text, section, key, &line, &lineEnd, &value, &n, &insert)) {
        value = def ? def : "";
        n = strlen(value);
    }
    if (size <= 0) { free(text); return 0; }
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(buf, value, n);
    buf[n] = 0;
    free(text);
    return (int)n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char name[4096];
    char *text = load(file, name);
    const char *line, *lineEnd, *value, *insert;
    size_t vlen;
    FILE *f;
    int found = find(text, section, key, &line, &lineEnd, &value, &vlen, &insert);
    f = fopen(name, "wb");
    if (!f) { free(text); return 0; }
    if (found) {
        fwrite(text, 1, line - text, f);
        if (val) fprintf(f, "%s=%s\n", key, val);
        fputs(lineEnd, f);
    } else if (insert) {
        fwrite(text, 1, insert - text, f);
        if (insert > text && insert[-1] != '\n') fputc('\n', f);
        if (val) fprintf(f, "%s=%s\n", key, val);
        fputs(insert, f);
    } else {
        fputs(text, f);
        if (*text && text[strlen(text) - 1] != '\n') fputc('\n', f);
        fprintf(f, "[%s]\n", section);
        if (val) fprintf(f, "%s=%s\n", key, val);
    }
    fclose(f);
    free(text);
    return 1;
}

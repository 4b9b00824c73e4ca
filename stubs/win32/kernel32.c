/* Stand-in for the kernel32 functions BaseFunction calls under Mono: the Windows profile (INI file)
   functions working on the file the path names, _lopen and CloseHandle. */
#include <ctype.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* The path with backslashes read as '/'. */
static char *unix_path(const char *path)
{
    char *p = strdup(path);
    for (char *c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static char *read_file(const char *path, size_t *len)
{
    char *p = unix_path(path);
    FILE *f = fopen(p, "rb");
    free(p);
    *len = 0;
    if (!f) return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(size + 1);
    *len = fread(buf, 1, size, f);
    buf[*len] = 0;
    fclose(f);
    return buf;
}

/* The text between b and e with blanks trimmed, compared without regard to case. */
static int trimmed_equal(const char *b, const char *e, const char *name)
{
    while (b < e && isspace((unsigned char)*b)) b++;
    while (e > b && isspace((unsigned char)e[-1])) e--;
    while (*name && isspace((unsigned char)*name)) name++;
    size_t n = strlen(name);
    while (n && isspace((unsigned char)name[n - 1])) n--;
    return (size_t)(e - b) == n && strncasecmp(b, name, n) == 0;
}

/* Where things are in an INI text: the key's value, the end of the section's last entry, and
   whether the section is there at all. */
struct place {
    int section_found, key_found;
    size_t after_equals;         /* the rest of the key's line after '=', up to its line end */
    size_t line_end;
    size_t insert_at;            /* just after the section's last non-blank line */
};

static struct place find(const char *text, size_t len, const char *section, const char *key)
{
    struct place pl = {0};
    int in_section = 0;
    for (size_t start = 0; start < len;) {
        size_t end = start;
        while (end < len && text[end] != '\n') end++;
        size_t next = end < len ? end + 1 : end;
        size_t ce = end > start && text[end - 1] == '\r' ? end - 1 : end;
        size_t b = start;
        while (b < ce && isspace((unsigned char)text[b])) b++;
        if (b < ce && text[b] == '[') {
            const char *close = memchr(text + b, ']', ce - b);
            in_section = close && trimmed_equal(text + b + 1, close, section);
            if (in_section) { pl.section_found = 1; pl.insert_at = next; }
        } else if (in_section && b < ce) {
            pl.insert_at = next;
            const char *eq = memchr(text + b, '=', ce - b);
            if (text[b] != ';' && eq && !pl.key_found && trimmed_equal(text + b, eq, key)) {
                pl.key_found = 1;
                pl.after_equals = eq + 1 - text;
                pl.line_end = ce;
            }
        }
        start = next;
    }
    return pl;
}

/* The key's value, trimmed, or NULL when the section or key is missing; free it after use. */
static char *lookup(const char *section, const char *key, const char *path)
{
    size_t len;
    char *text = read_file(path, &len);
    struct place pl = find(text, len, section, key);
    char *value = NULL;
    if (pl.key_found) {
        size_t b = pl.after_equals, e = pl.line_end;
        while (b < e && isspace((unsigned char)text[b])) b++;
        while (e > b && isspace((unsigned char)text[e - 1])) e--;
        value = strndup(text + b, e - b);
    }
    free(text);
    return value;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *path)
{
    if (size <= 0) return 0;
    char *value = lookup(section, key, path);
    const char *src = value ? value : def ? def : "";
    int n = (int)strlen(src);
    if (n > size - 1) {
        /* Cut to fit, and not inside a UTF-8 character. */
        n = size - 1;
        while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80) n--;
    }
    memcpy(buf, src, n);
    buf[n] = 0;
    free(value);
    return n;
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *path)
{
    char *value = lookup(section, key, path);
    if (!value) return def;
    int result = (int)strtol(value, NULL, 10);
    free(value);
    return result;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    if (!section || !key || !val) return 0;
    size_t len;
    char *text = read_file(path, &len);
    struct place pl = find(text, len, section, key);
    size_t cut_from, cut_to;
    size_t extra = strlen(section) + strlen(key) + strlen(val) + 16;
    char *added = malloc(extra);
    if (pl.key_found) {
        cut_from = pl.after_equals;
        cut_to = pl.line_end;
        snprintf(added, extra, "%s", val);
    } else if (pl.section_found) {
        cut_from = cut_to = pl.insert_at;
        int needs_eol = cut_from > 0 && text[cut_from - 1] != '\n';
        snprintf(added, extra, "%s%s=%s\r\n", needs_eol ? "\r\n" : "", key, val);
    } else {
        cut_from = cut_to = len;
        int needs_eol = len > 0 && text[len - 1] != '\n';
        snprintf(added, extra, "%s[%s]\r\n%s=%s\r\n", needs_eol ? "\r\n" : "", section, key, val);
    }
    char *p = unix_path(path);
    FILE *f = fopen(p, "wb");
    free(p);
    int ok = f != NULL;
    if (f) {
        fwrite(text, 1, cut_from, f);
        fputs(added, f);
        fwrite(text + cut_to, 1, len - cut_to, f);
        ok = fclose(f) == 0;
    }
    free(added);
    free(text);
    return ok;
}

/* Opens the file for reading and writing; -1 (HFILE_ERROR) when it can't. */
int _lopen(const char *path, int mode)
{
    char *p = unix_path(path);
    int fd = open(p, O_RDWR);
    free(p);
    return fd;
}

/* Closes what _lopen or LogonUser gave. */
int CloseHandle(long handle)
{
    return close((int)handle) == 0;
}

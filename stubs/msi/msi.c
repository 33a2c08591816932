/* Stand-in for Windows Installer's msi.dll, for Mono off Windows: only what a custom
   action's Session reaches. One property table in memory; handles are not checked. */
#include <stdlib.h>
#include <string.h>
#include <uchar.h>

typedef struct prop { char16_t *name, *value; struct prop *next; } prop;
static prop *props;

static size_t len16(const char16_t *s)
{
    size_t n = 0;
    while (s && s[n]) n++;
    return n;
}

static char16_t *dup16(const char16_t *s)
{
    size_t size = (len16(s) + 1) * sizeof(char16_t);
    char16_t *copy = calloc(1, size);
    return s ? memcpy(copy, s, size) : copy;
}

static prop *find(const char16_t *name)
{
    size_t length = len16(name);
    prop *p = props;
    while (p && (len16(p->name) != length || memcmp(p->name, name, length * sizeof(char16_t)))) p = p->next;
    return p;
}

int MsiGetMode(int handle, unsigned mode) { return 0; }

unsigned MsiSetPropertyW(int handle, const char16_t *name, const char16_t *value)
{
    prop *p = find(name);
    if (!p) {
        p = calloc(1, sizeof *p);
        p->name = dup16(name);
        p->next = props;
        props = p;
    } else free(p->value);
    p->value = dup16(value);
    return 0;
}

unsigned MsiGetPropertyW(int handle, const char16_t *name, char16_t *buffer, unsigned *size)
{
    prop *p = find(name);
    const char16_t *value = p ? p->value : u"";
    unsigned length = len16(value);
    if (*size <= length) {
        *size = length;
        return 234; /* ERROR_MORE_DATA */
    }
    memcpy(buffer, value, (length + 1) * sizeof(char16_t));
    *size = length;
    return 0;
}

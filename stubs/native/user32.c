/* Stand-in for the Windows user32.dll functions the broker calls. There is no Windows window
 * manager under Mono: the style is kept per window handle, registered message names get ids
 * from 0xC000 (the same name gives the same id), and capture/message calls do nothing. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { intptr_t hwnd; int offset; int value; } Long;
static Long longs[256];
static int nlongs;
static char *names[256];
static int nnames;

int GetWindowLong(intptr_t hwnd, int offset)
{
    for (int i = 0; i < nlongs; i++)
        if (longs[i].hwnd == hwnd && longs[i].offset == offset)
            return longs[i].value;
    return 0;
}

int SetWindowLong(intptr_t hwnd, int offset, int value)
{
    for (int i = 0; i < nlongs; i++)
        if (longs[i].hwnd == hwnd && longs[i].offset == offset) {
            int old = longs[i].value;
            longs[i].value = value;
            return old;
        }
    if (nlongs < 256)
        longs[nlongs++] = (Long){ hwnd, offset, value };
    return 0;
}

/* Mono marshals the string as UTF-8. */
unsigned int RegisterWindowMessage(const char *name)
{
    for (int i = 0; i < nnames; i++)
        if (strcmp(names[i], name) == 0)
            return 0xC000 + i;
    if (nnames == 256)
        return 0;
    names[nnames] = strdup(name);
    return 0xC000 + nnames++;
}

int ReleaseCapture(void) { return 1; }

int SendMessage(intptr_t hwnd, int msg, int wparam, int lparam) { return 0; }

/* Stand-in for the user32.dll calls the programs make. Window messages do not cross processes under
 * mono, so PostMessage, SendMessage and SetForegroundWindow accept and do nothing, while
 * RegisterWindowMessage gives every process the same id (0xC000 to 0xFFFF) for the same name. */
#include <stdint.h>

unsigned int RegisterWindowMessage(const char *name)
{
    uint32_t hash = 2166136261u;  /* FNV-1a */
    for (; name && *name; name++)
        hash = (hash ^ (unsigned char)*name) * 16777619u;
    return 0xC000 + hash % 0x4000;
}

int PostMessage(int hwnd, unsigned int msg, void *wparam, void *lparam) { return 1; }
int SendMessage(void *hwnd, unsigned int msg, void *wparam, void *lparam) { return 0; }
int SetForegroundWindow(void *hwnd) { return 1; }

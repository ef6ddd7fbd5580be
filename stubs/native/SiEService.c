/* Stand-in for SiEService.dll, the device service's identity as the programs read it
 * (PRIDEVIO.SiENativeImports). The real one comes with the service, which is not rebuilt here.
 * Each string is returned as malloc'd UTF-16, which the runtime reads (CharSet.Unicode) and frees. */
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

static uint16_t *wide(const char *text)
{
    size_t n = strlen(text);
    uint16_t *result = malloc((n + 1) * sizeof(uint16_t));
    for (size_t i = 0; i <= n; i++)
        result[i] = (unsigned char)text[i];
    return result;
}

uint16_t *SiEGetApplicationName(void) { return wide("PRIDEVIO"); }
uint16_t *SiEGetVersion(void) { return wide("1.0.0.1"); }
uint16_t *SiEGetServiceName(void) { return wide("PRIDEVIOService"); }
uint16_t *SiEGetRegistryBaseKeyName(void) { return wide("SOFTWARE\\PRIDEVIO"); }

/*
 * Stand-in for the virtual keyboard/mouse/stylus driver (kgvpenapi.dll) that Gardenor.Welnovo (KGVPenAPI,
 * DeviceService) hands its reports to; built with gcc as libkgvpenapi.so for Mono.
 * Each report is written as one line, its kind and bytes in hex:
 *   keyboard <modifier> <key>                                       (2 bytes)
 *   mouse <buttons> <x> <y> <wheel>                                 (4 bytes)
 *   stylus <status> <x> <y> <pressure> <tiltX> <tiltY> <scan time> <R> <G> <B>   (14 bytes)
 * to the file named by the environment variable KGVPENAPI_OUTPUT (appended, flushed per line), or
 * else to standard output. The stylus settings (10 bytes) are kept and read back.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct
{
    int open;
    uint8_t settings[10];
} device;

static int Valid(void *handle)
{
    return handle == &device && device.open;
}

static BOOL Write(void *handle, const char *kind, const uint8_t *report, int length)
{
    if (!Valid(handle) || !report)
    {
        return 0;
    }
    const char *path = getenv("KGVPENAPI_OUTPUT");
    pthread_mutex_lock(&lock);
    FILE *f = path && *path ? fopen(path, "a") : stdout;
    if (f)
    {
        fputs(kind, f);
        for (int i = 0; i < length; i++)
        {
            fprintf(f, " %02X", report[i]);
        }
        fputc('\n', f);
        if (f == stdout)
        {
            fflush(f);
        }
        else
        {
            fclose(f);
        }
    }
    pthread_mutex_unlock(&lock);
    return f != NULL;
}

void *OpenDevice(void)
{
    device.open = 1;
    return &device;
}

BOOL CloseDevice(void *handle)
{
    int ok = Valid(handle);
    device.open &= !ok;
    return ok;
}

BOOL EnableStylusDetermine(void *handle)
{
    return Valid(handle);
}

BOOL DisableStylusDetermine(void *handle)
{
    return Valid(handle);
}

BOOL SetDetermineSettings(void *handle, const uint8_t *settings)
{
    if (!Valid(handle) || !settings)
    {
        return 0;
    }
    memcpy(device.settings, settings, sizeof device.settings);
    return 1;
}

BOOL GetDetermineSettings(void *handle, uint8_t *settings)
{
    if (!Valid(handle) || !settings)
    {
        return 0;
    }
    memcpy(settings, device.settings, sizeof device.settings);
    return 1;
}

BOOL SendStylusReport(void *handle, const uint8_t *report)
{
    return Write(handle, "stylus", report, 14);
}

BOOL SendMouseReport(void *handle, const uint8_t *report)
{
    return Write(handle, "mouse", report, 4);
}

BOOL SendKeyboardReport(void *handle, const uint8_t *report)
{
    return Write(handle, "keyboard", report, 2);
}

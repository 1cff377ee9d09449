/*
 * Stand-in for the pen's USB receiver kit (WelnovoHidKit.dll), built with gcc as
 * libWelnovoHidKit.so so that Mono can run Gardenor.WelnovoHidKit and BeltaNia.
 * KitInitialize reports one receiver arriving; vendor commands are answered by a small in-memory
 * pen (what is written is read back); data frames come from a text file.
 *
 * Input file: named by the environment variable WELNOVO_HIDKIT_INPUT (unset or blank: no frames),
 * read at KitInitialize, one item a line:
 *   blank lines and lines starting with '#' are skipped;
 *   wait <ms>          pauses that long;
 *   unplug             the receiver is removed: the removed callback is called, commands then fail;
 *   refuse <cmd-hex>   the pen answers that vendor command with failure, from the start;
 *   any other line     one data frame as hex bytes separated by spaces, e.g. "00 07 5A".
 * Frames go to the data-received callback, 8 ms apart (the pen's report period), on the kit's own
 * thread, from the moment that callback is registered.
 * Each vendor command the receiver takes is appended as one hex line (its length byte on) to the
 * file named by WELNOVO_HIDKIT_LOG, when that is set.
 *
 * The pen starts with user id "PEN-0001", battery 100, version 1.0.1, no stored preference, its
 * nib light off and not charging.
 *
 * Vendor command (26-byte buffer): [0]=03, [1]=length, [2]=command, [3]=00, parameters from [4].
 * The reply is written into the same buffer: [1]=length, [2]=command, [3]=01, payload from [4].
 * A refused or unknown command is answered [1]=03, [2]=command, [3]=00.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int BOOL;
typedef void (*ArrivalNotify)(void *handle);
typedef void (*RemovedNotify)(void *handle);
typedef void (*DataReceivedNotify)(void *handle, uint8_t *data, int length);

/* The pen and the receiver as the vendor commands see them. */
static struct
{
    uint8_t connected[1], type[1], battery[1], userId[10], version[4], dongleVersion[4];
    uint8_t coefficient[1], pressure[4], buttons[14], serial[17], dongleSerial[17], whitelist[8];
    uint8_t nibColor[3], charging[1];
    uint8_t sectors[2][16];
} pen;

/* code, reply length, data (NULL: only acknowledged), size, write (1: parameters are stored). */
static const struct Command
{
    uint8_t code, replyLength;
    uint8_t *data;
    uint8_t size, write;
} commands[] =
{
    { 0x81, 0x04, pen.connected, 1, 0 },
    { 0x82, 0x04, pen.type, 1, 0 },
    { 0x85, 0x04, pen.battery, 1, 0 },
    { 0x86, 0x0D, pen.userId, 10, 0 },
    { 0xC6, 0x03, pen.userId, 10, 1 },
    { 0x05, 0x07, pen.version, 4, 0 },
    { 0x80, 0x07, pen.dongleVersion, 4, 0 },
    { 0x39, 0x04, pen.coefficient, 1, 0 },
    { 0x38, 0x03, pen.coefficient, 1, 1 },
    { 0x07, 0x07, pen.pressure, 4, 0 },
    { 0x35, 0x11, pen.buttons, 14, 0 },
    { 0x36, 0x03, pen.buttons, 14, 1 },
    { 0x04, 0x14, pen.serial, 17, 0 },
    { 0x03, 0x03, pen.serial, 17, 1 },
    { 0x83, 0x06, pen.nibColor, 3, 0 },
    { 0xC3, 0x03, pen.nibColor, 3, 1 },
    { 0x15, 0x04, pen.charging, 1, 0 },
    { 0x88, 0x14, pen.dongleSerial, 17, 0 },
    { 0xC8, 0x03, pen.dongleSerial, 17, 1 },
    { 0x87, 0x0B, pen.whitelist, 8, 0 },
    { 0xC7, 0x03, pen.whitelist, 7, 1 },
    { 0xA4, 0x03, NULL, 0, 0 },
    { 0xF2, 0x13, NULL, 16, 0 },
    { 0xF1, 0x03, NULL, 16, 1 },
    { 0x02, 0x03, NULL, 0, 0 },
    { 0x0C, 0x03, NULL, 0, 0 },
    { 0xA1, 0x03, NULL, 0, 0 },
    { 0xA2, 0x03, NULL, 0, 0 },
    { 0xA3, 0x03, NULL, 0, 0 },
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t exchange = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t stopped = PTHREAD_COND_INITIALIZER;
static pthread_t feeder;
static int arrived, feeding, present;
static intptr_t current;            /* the receiver's handle; each KitInitialize makes a new one */
static RemovedNotify removedNotify;
static DataReceivedNotify dataReceivedNotify;
static char *script;                /* the input file, until the feed takes it */
static uint8_t refused[256];
static uint8_t reply[64];

static int Valid(void *handle)
{
    return present && handle == (void *)current;
}

static char *Skip(char *p, const char *word)
{
    size_t n = strlen(word);
    return strncmp(p, word, n) == 0 ? p + n : NULL;
}

/* Waits ms milliseconds unless the receiver goes away meanwhile; returns 0 when it has. */
static int Pause(void *handle, int ms)
{
    struct timespec until;
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += ms / 1000;
    until.tv_nsec += (ms % 1000) * 1000000L;
    if (until.tv_nsec >= 1000000000L)
    {
        until.tv_sec++;
        until.tv_nsec -= 1000000000L;
    }
    pthread_mutex_lock(&lock);
    while (Valid(handle) && pthread_cond_timedwait(&stopped, &lock, &until) == 0)
    {
    }
    int go = Valid(handle);
    pthread_mutex_unlock(&lock);
    return go;
}

static void *Feed(void *handle);

/* The feed starts once the arrival has been told and the data callback is registered. */
static void StartFeed(void *handle)
{
    pthread_mutex_lock(&lock);
    int start = Valid(handle) && arrived && dataReceivedNotify && !feeding && script;
    feeding |= start;
    pthread_mutex_unlock(&lock);
    if (start)
    {
        pthread_create(&feeder, NULL, Feed, handle);
    }
}

static void *Feed(void *handle)
{
    pthread_mutex_lock(&lock);
    char *text = script, *save = NULL;
    script = NULL;
    pthread_mutex_unlock(&lock);
    for (char *line = text ? strtok_r(text, "\r\n", &save) : NULL; line; line = strtok_r(NULL, "\r\n", &save))
    {
        char *p = line + strspn(line, " \t"), *arg;
        if (*p == '\0' || *p == '#' || Skip(p, "refuse"))
        {
            continue;
        }
        if ((arg = Skip(p, "wait")))
        {
            if (!Pause(handle, atoi(arg)))
            {
                break;
            }
            continue;
        }
        pthread_mutex_lock(&lock);
        RemovedNotify removed = removedNotify;
        DataReceivedNotify received = dataReceivedNotify;
        int go = Valid(handle), unplug = go && Skip(p, "unplug");
        present &= !unplug;
        pthread_mutex_unlock(&lock);
        if (!go)
        {
            break;
        }
        if (unplug)
        {
            if (removed)
            {
                removed(handle);
            }
            break;
        }
        uint8_t frame[64];
        int length = 0;
        for (char *end; length < (int)sizeof frame; p = end)
        {
            unsigned long b = strtoul(p, &end, 16);
            if (end == p)
            {
                break;
            }
            frame[length++] = (uint8_t)b;
        }
        if (received && length > 0)
        {
            received(handle, frame, length);
        }
        if (!Pause(handle, 8))
        {
            break;
        }
    }
    free(text);
    return NULL;
}

/* Reads the input file; its refuse lines take effect at once. */
static void Load(void)
{
    const char *path = getenv("WELNOVO_HIDKIT_INPUT");
    FILE *f = path && *path ? fopen(path, "rb") : NULL;
    if (path && *path && !f)
    {
        fprintf(stderr, "WelnovoHidKit: cannot read %s\n", path);
    }
    if (!f)
    {
        return;
    }
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    size = size < 0 ? 0 : size;
    script = calloc(size + 1, 1);
    fread(script, 1, size, f);
    fclose(f);
    for (char *p = script; p; p = strchr(p, '\n'))
    {
        p += strspn(p, " \t\r\n");
        char *arg = Skip(p, "refuse");
        if (arg)
        {
            refused[strtoul(arg, NULL, 16) & 0xFF] = 1;
        }
    }
}

/* The pen answers one command: buffer in, reply in the same buffer. */
static void Answer(uint8_t *buf, int length)
{
    uint8_t code = buf[2], params[60];
    const struct Command *c = NULL;
    for (size_t i = 0; i < sizeof commands / sizeof commands[0]; i++)
    {
        if (commands[i].code == code)
        {
            c = &commands[i];
        }
    }
    memcpy(params, buf + 4, length - 4);
    memset(buf + 1, 0, length - 1);
    buf[1] = 0x03;
    buf[2] = code;
    uint8_t *data = c ? c->data : NULL;
    const uint8_t *from = params;
    if (c && (code == 0xF1 || code == 0xF2))
    {
        /* Custom-data sectors go out 1-based, the sector number before the data. */
        if (params[0] < 1 || params[0] > 2)
        {
            return;
        }
        data = pen.sectors[params[0] - 1];
        from = params + 1;
    }
    if (!c || refused[code] || 4 + (from - params) + c->size > length)
    {
        return;
    }
    buf[1] = c->replyLength;
    buf[3] = 0x01;
    if (code == 0xA4)
    {
        memset(pen.whitelist, 0, sizeof pen.whitelist);
    }
    else if (code == 0x87 && !memcmp(pen.whitelist, (uint8_t[8]) { 0 }, 8))
    {
        buf[1] = 0x04;
    }
    else if (data && c->write)
    {
        memcpy(data, from, c->size);
    }
    else if (data)
    {
        memcpy(buf + 4, data, c->size);
    }
}

static void Reset(void)
{
    memset(&pen, 0, sizeof pen);
    memset(refused, 0, sizeof refused);
    pen.connected[0] = 1;
    pen.type[0] = 1;
    pen.battery[0] = 100;
    memcpy(pen.userId, "PEN-0001", 8);
    memcpy(pen.version, (uint8_t[4]) { 1, 0, 1, 0 }, 4);
    memcpy(pen.dongleVersion, (uint8_t[4]) { 1, 0, 1, 0 }, 4);
    pen.coefficient[0] = 9;
    pen.buttons[0] = 0x3A;
    memset(pen.sectors, 0xFF, sizeof pen.sectors);
}

void KitCleanup(void)
{
    pthread_mutex_lock(&lock);
    present = arrived = 0;
    removedNotify = NULL;
    dataReceivedNotify = NULL;
    free(script);
    script = NULL;
    pthread_cond_broadcast(&stopped);
    pthread_mutex_unlock(&lock);
    /* Called from a callback of the feed itself, the feed is left to end on its own. */
    if (feeding && !pthread_equal(feeder, pthread_self()))
    {
        pthread_join(feeder, NULL);
    }
    else if (feeding)
    {
        pthread_detach(feeder);
    }
    feeding = 0;
}

BOOL KitInitialize(int ownerType, ArrivalNotify arrivalNotify)
{
    KitCleanup();
    Reset();
    Load();
    pthread_mutex_lock(&lock);
    present = 1;
    void *handle = (void *)++current;
    pthread_mutex_unlock(&lock);
    if (arrivalNotify)
    {
        arrivalNotify(handle);
    }
    pthread_mutex_lock(&lock);
    arrived = 1;
    pthread_mutex_unlock(&lock);
    StartFeed(handle);
    return 1;
}

BOOL RegisterDeviceRemovedNotify(void *handle, RemovedNotify notify)
{
    pthread_mutex_lock(&lock);
    int ok = Valid(handle);
    if (ok)
    {
        removedNotify = notify;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

void UnregisterDeviceRemovedNotify(void *handle)
{
    pthread_mutex_lock(&lock);
    if (handle == (void *)current)
    {
        removedNotify = NULL;
    }
    pthread_mutex_unlock(&lock);
}

BOOL RegisterDeviceDataReceivedNotify(void *handle, DataReceivedNotify notify)
{
    pthread_mutex_lock(&lock);
    int ok = Valid(handle);
    if (ok)
    {
        dataReceivedNotify = notify;
    }
    pthread_mutex_unlock(&lock);
    StartFeed(handle);
    return ok;
}

void UnregisterDeviceDataReceivedNotify(void *handle)
{
    pthread_mutex_lock(&lock);
    if (handle == (void *)current)
    {
        dataReceivedNotify = NULL;
    }
    pthread_mutex_unlock(&lock);
}

int GetHidDevicePath(void *handle, char *path, int maxLength)
{
    if (!Valid(handle) || maxLength <= 0)
    {
        return 0;
    }
    int n = snprintf(path, maxLength, "welnovo-receiver-%ld", (long)current);
    return n < maxLength ? n : maxLength - 1;
}

/* Appends the command to the log file, when one is named. */
static void Log(const uint8_t *buf, int length)
{
    const char *path = getenv("WELNOVO_HIDKIT_LOG");
    FILE *f = path && *path ? fopen(path, "a") : NULL;
    if (f)
    {
        for (int i = 1; i <= buf[1] && i < length; i++)
        {
            fprintf(f, i > 1 ? " %02X" : "%02X", buf[i]);
        }
        fputc('\n', f);
        fclose(f);
    }
}

/* Sends a command; the pen's reply waits for GetVendorCommand. */
BOOL SetVendorCommand(void *handle, uint8_t *buf, int length)
{
    pthread_mutex_lock(&lock);
    int ok = Valid(handle) && buf && length >= 4 && length <= (int)sizeof reply;
    if (ok)
    {
        Log(buf, length);
        memcpy(reply, buf, length);
        Answer(reply, length);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Reads the reply to the last command. */
BOOL GetVendorCommand(void *handle, uint8_t *buf, int length)
{
    pthread_mutex_lock(&lock);
    int ok = Valid(handle) && buf && length >= 0 && length <= (int)sizeof reply;
    if (ok)
    {
        memcpy(buf, reply, length);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Command and reply are one exchange: another thread's command does not come between them. */
BOOL SendVendorCommand(void *handle, uint8_t *buf, int length, int retryCount, int delay)
{
    pthread_mutex_lock(&exchange);
    BOOL ok = SetVendorCommand(handle, buf, length) && GetVendorCommand(handle, buf, length);
    pthread_mutex_unlock(&exchange);
    return ok;
}

BOOL EnableHidRawData(void *handle, int rawDataType, BOOL enabled)
{
    return Valid(handle) && rawDataType >= 0 && rawDataType <= 2;
}

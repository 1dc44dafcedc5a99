/*
 * Stand-in for coredll.dll, the Windows CE core library, built as libcoredll.so, which Mono loads for
 * DllImport("coredll.dll"). Only the exports the programs declare:
 *   PlaySound, waveOutOpen, waveOutGetVolume, waveOutSetVolume, waveOutClose (002 Hardware/SoundInterface.cs),
 *   NotifyWinUserSystem (002 Utilities/RegEdit.cs), SetLocalTime (M3060.Controls.DateTimeControl.SetTime).
 * No sound is played: PlaySound reports whether the file is there. The wave-out volume is kept in a file and
 * read back (full volume until one is set). SetLocalTime records the time set in a file and never changes
 * this machine's clock.
 *
 * Settings (environment variables):
 *   M3060_STUBS      state folder of the stand-ins; default /tmp/m3060-stubs
 *                    (the volume is kept in <M3060_STUBS>/volume, as a decimal number)
 *   M3060_LOCALTIME  file where SetLocalTime records the time set, as "YYYY-MM-DD hh:mm:ss.mmm";
 *                    default <M3060_STUBS>/localtime
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_ERROR 1
#define MMSYSERR_INVALPARAM 11
#define SND_MEMORY 0x0004

typedef struct
{
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static int wave_device; /* the address is the one wave-out handle */

/* Path of a file in the state folder (made if missing). */
static void state_file(char *path, size_t size, const char *name)
{
    const char *dir = getenv("M3060_STUBS");
    if (dir == NULL || *dir == '\0')
        dir = "/tmp/m3060-stubs";
    mkdir(dir, 0777);
    snprintf(path, size, "%s/%s", dir, name);
}

/* Writes text to a file whole: other processes read either the old or the new content. */
static int write_file(const char *path, const char *text)
{
    char temp[4200];
    FILE *f;
    snprintf(temp, sizeof temp, "%s.%d", path, (int)getpid());
    f = fopen(temp, "w");
    if (f == NULL)
        return 0;
    if (fputs(text, f) < 0)
    {
        fclose(f);
        unlink(temp);
        return 0;
    }
    if (fclose(f) != 0 || rename(temp, path) != 0)
    {
        unlink(temp);
        return 0;
    }
    return 1;
}

int PlaySound(const char *sound, void *module, int flags)
{
    char path[4096];
    size_t i;
    (void)module;
    if (sound == NULL || (flags & SND_MEMORY))
        return 1;
    /* The device's paths ("\Windows\startup.wav") are this machine's ("/Windows/startup.wav"). */
    snprintf(path, sizeof path, "%s", sound);
    for (i = 0; path[i] != '\0'; i++)
        if (path[i] == '\\')
            path[i] = '/';
    return access(path, R_OK) == 0;
}

int waveOutOpen(void **wave_out, int device_id, const void *format, void *callback, int instance, int flags)
{
    (void)device_id; (void)format; (void)callback; (void)instance; (void)flags;
    if (wave_out == NULL)
        return MMSYSERR_INVALPARAM;
    *wave_out = &wave_device;
    return MMSYSERR_NOERROR;
}

int waveOutGetVolume(void *wave_out, uint32_t *volume)
{
    char path[4096];
    unsigned long value = 0xFFFFFFFFUL;
    FILE *f;
    (void)wave_out;
    if (volume == NULL)
        return MMSYSERR_INVALPARAM;
    state_file(path, sizeof path, "volume");
    f = fopen(path, "r");
    if (f != NULL)
    {
        if (fscanf(f, "%lu", &value) != 1)
            value = 0xFFFFFFFFUL;
        fclose(f);
    }
    *volume = (uint32_t)value;
    return MMSYSERR_NOERROR;
}

int waveOutSetVolume(void *wave_out, uint32_t volume)
{
    char path[4096], text[32];
    (void)wave_out;
    state_file(path, sizeof path, "volume");
    snprintf(text, sizeof text, "%lu\n", (unsigned long)volume);
    return write_file(path, text) ? MMSYSERR_NOERROR : MMSYSERR_ERROR;
}

int waveOutClose(void *wave_out)
{
    (void)wave_out;
    return MMSYSERR_NOERROR;
}

/* Tells the window system that user settings in the registry changed; nothing here reads them. */
int NotifyWinUserSystem(int event_id)
{
    (void)event_id;
    return 1;
}

int SetLocalTime(const SYSTEMTIME *time)
{
    char path[4096], text[64];
    const char *file = getenv("M3060_LOCALTIME");
    if (time == NULL || time->wYear < 1601 || time->wMonth < 1 || time->wMonth > 12 || time->wDay < 1 ||
        time->wDay > 31 || time->wHour > 23 || time->wMinute > 59 || time->wSecond > 59 ||
        time->wMilliseconds > 999)
        return 0;
    if (file == NULL || *file == '\0')
    {
        state_file(path, sizeof path, "localtime");
        file = path;
    }
    snprintf(text, sizeof text, "%04u-%02u-%02u %02u:%02u:%02u.%03u\n", time->wYear, time->wMonth, time->wDay,
             time->wHour, time->wMinute, time->wSecond, time->wMilliseconds);
    return write_file(file, text);
}

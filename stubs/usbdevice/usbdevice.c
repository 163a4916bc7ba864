/*
 * Stand-in for OBMSLABHIDDevice.dll, the driver of the handhelds' USB cradle (a device),
 * built as libOBMSLABHIDDevice.so beside SCANER.exe. It exports only the four functions
 * SCANER calls. The device is a folder named by the environment variable
 * OBMSLABHID_DEVICE_DIR: no such folder means no device connected. Each file transferred
 * is copied into that folder under its own name, and each command is logged in its
 * commands.log, so that what reached the device can be looked at.
 * Return codes as SCANER reads them: 0 done, -1 no device or failure, -2 nothing to send.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static const char *device(void)
{
    struct stat st;
    const char *dir = getenv("OBMSLABHID_DEVICE_DIR");
    if (dir == NULL || stat(dir, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return dir;
}

static void log_command(const char *dir, const char *what, const char *filename, int type)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/commands.log", dir);
    FILE *f = fopen(path, "a");
    if (f == NULL) return;
    fprintf(f, "%s %s 0x%02X\n", what, filename, type);
    fclose(f);
}

int AttemptConnection(void)
{
    return device() ? 0 : -1;
}

int DownloadCMD(const char *filename, unsigned char type)
{
    struct stat st;
    const char *dir = device();
    if (dir == NULL) return -1;
    if (stat(filename, &st) != 0 || st.st_size == 0) return -2;
    log_command(dir, "DownloadCMD", filename, type);
    return 0;
}

int FIREDownloadCMD(const char *filename)
{
    struct stat st;
    const char *dir = device();
    if (dir == NULL) return -1;
    if (stat(filename, &st) != 0 || st.st_size == 0) return -2;
    log_command(dir, "FIREDownloadCMD", filename, 0);
    return 0;
}

int Transferfile(const char *filename)
{
    char path[4096], buf[8192];
    size_t n;
    const char *dir = device(), *base = strrchr(filename, '/');
    if (dir == NULL) return -1;
    snprintf(path, sizeof path, "%s/%s", dir, base ? base + 1 : filename);
    FILE *in = fopen(filename, "rb");
    if (in == NULL) return -1;
    FILE *out = fopen(path, "wb");
    if (out == NULL) { fclose(in); return -1; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        fwrite(buf, 1, n, out);
    fclose(in);
    fclose(out);
    log_command(dir, "Transferfile", filename, 0);
    return 0;
}

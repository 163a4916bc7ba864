/*
 * Stand-in for the serial line's modem lines, loaded with LD_PRELOAD.
 * Mono's SerialPort sets RTS/DTR through TIOCMBIS/TIOCMBIC/TIOCMGET/TIOCMSET, which a
 * pseudo-terminal refuses ("Inappropriate ioctl for device"). On a pty those four requests
 * succeed here (TIOCMGET reports no lines set); every other ioctl passes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (real_ioctl == 0)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real_ioctl(fd, request, arg);
    if (r < 0 && errno == ENOTTY
        && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET && arg != 0)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return r;
}

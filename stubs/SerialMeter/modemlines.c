/* Stand-in for the modem-control lines (RTS, DTR, ...) of a real serial port. A pseudo-terminal
   has none, so its TIOCM* ioctls fail with ENOTTY and Mono's SerialPort.Open throws. Preloaded
   into the terminal (LD_PRELOAD), it keeps the lines' state for such a device instead. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r, *bits;
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r != -1 || errno != ENOTTY)
        return r;
    bits = arg;
    switch (request)
    {
    case TIOCMGET: *bits = lines; return 0;
    case TIOCMSET: lines = *bits; return 0;
    case TIOCMBIS: lines |= *bits; return 0;
    case TIOCMBIC: lines &= ~*bits; return 0;
    }
    return r;
}

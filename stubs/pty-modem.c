/* Stand-in for a serial port's line: a Linux pseudo-terminal has no modem-control lines and keeps
 * no parity setting, so Mono's SerialPort.Open fails on it ("Inappropriate ioctl for device", or
 * "Invalid argument" from tcsetattr when parity is asked for). Preloaded (LD_PRELOAD), this lets
 * the modem-control ioctls succeed and leaves parity out of tcsetattr, on pseudo-terminals only;
 * every other call is unchanged. Build: gcc -shared -fPIC -o pty-modem.so pty-modem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

static int is_pty(int fd)
{
    char *name = ttyname(fd);
    return name != NULL && strncmp(name, "/dev/pts/", 9) == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
        && is_pty(fd)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}

int tcsetattr(int fd, int action, const struct termios *termios_p)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    struct termios settings = *termios_p;

    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (is_pty(fd))
        settings.c_cflag &= ~(PARENB | PARODD);
    return real_tcsetattr(fd, action, &settings);
}

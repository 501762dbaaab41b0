/* LD_PRELOAD helper for running the program against a pseudo-terminal (the ARL stand-in):
   a pty has no modem lines, so the modem-line ioctls Mono's SerialPort makes fail with ENOTTY;
   this makes them succeed (TIOCMGET reports no lines set).
   gcc -shared -fPIC -o /tmp/libptyioctl.so stubs/arl/ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;

	va_start(ap, req);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real(fd, req, arg);
	if (r == -1 && errno == ENOTTY &&
	    (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
		if (req == TIOCMGET) *(int *)arg = 0;
		return 0;
	}
	return r;
}

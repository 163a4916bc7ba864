/*
 * Stand-in for Windows' user32.dll under Mono, built as libUser32.so and libuser32.so
 * beside SCANER.exe. It exports PostMessage only: the message is sent to the window as the
 * X11 ClientMessage (type _SWF_PostMessageAtom, format 32, data hwnd, msg, wParam, lParam)
 * that Mono's Windows Forms dispatches as a posted Windows message. Handle 0, no display,
 * or a window that is gone: nothing happens.
 */
#include <pthread.h>
#include <stdint.h>
#include <X11/Xlib.h>

static Display *dpy;
static Atom post_atom;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static int ignore_error(Display *d, XErrorEvent *e)
{
    (void)d; (void)e;
    return 0;
}

void PostMessage(void *hWnd, int msg, int wParam, int lParam)
{
    if (hWnd == 0)
        return;
    pthread_mutex_lock(&lock);
    if (dpy == 0) {
        dpy = XOpenDisplay(0);
        if (dpy != 0)
            post_atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    }
    if (dpy != 0) {
        XEvent ev = {0};
        Window win = (Window)(uintptr_t)hWnd;
        int (*old)(Display *, XErrorEvent *) = XSetErrorHandler(ignore_error);
        ev.xclient.type = ClientMessage;
        ev.xclient.window = win;
        ev.xclient.message_type = post_atom;
        ev.xclient.format = 32;
        ev.xclient.data.l[0] = (long)win;
        ev.xclient.data.l[1] = msg;
        ev.xclient.data.l[2] = wParam;
        ev.xclient.data.l[3] = lParam;
        XSendEvent(dpy, win, False, NoEventMask, &ev);
        XSync(dpy, False);
        XSetErrorHandler(old);
    }
    pthread_mutex_unlock(&lock);
}

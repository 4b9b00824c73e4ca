/* Stand-in for the user32 function MyBase calls under Mono: SetCursorPos moves the X pointer, and
   gives false when there is no display. */
#include <X11/Xlib.h>

int SetCursorPos(int x, int y)
{
    Display *display = XOpenDisplay(NULL);
    if (display == NULL) return 0;
    XWarpPointer(display, None, DefaultRootWindow(display), 0, 0, 0, 0, x, y);
    XCloseDisplay(display);
    return 1;
}

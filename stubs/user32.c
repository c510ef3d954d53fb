/*
 * Stand-in for Windows' user32.dll under Mono's X11 Windows Forms: the four calls that
 * src/Commons/APIs.cs binds, done with Xlib. hWnd is the X window id that Control.Handle gives.
 * Built by stubs/user32.targets into libuser32.so beside Worker.dll.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>

/* The top-level window of hWnd: the first one up that carries WM_STATE, else the one below the root. */
static Window top_level(Display *d, Window w, Atom wm_state)
{
	for (;;)
	{
		Window root, parent, *children;
		unsigned int count;
		Atom type = None;
		int format;
		unsigned long items, after;
		unsigned char *data = NULL;
		if (XGetWindowProperty(d, w, wm_state, 0, 0, False, AnyPropertyType, &type, &format, &items, &after, &data) == Success && data)
			XFree(data);
		if (type != None)
			return w;
		if (!XQueryTree(d, w, &root, &parent, &children, &count))
			return w;
		if (children)
			XFree(children);
		if (parent == root)
			return w;
		w = parent;
	}
}

/* Queues (hWnd, Msg, wParam, lParam) as the client message Mono's X11 driver turns into a window message. */
int PostMessage(Window hWnd, unsigned int Msg, int wParam, int lParam)
{
	Display *d = XOpenDisplay(NULL);
	XEvent ev = { 0 };
	int sent;
	if (!d)
		return 0;
	ev.xclient.type = ClientMessage;
	ev.xclient.window = hWnd;
	ev.xclient.message_type = XInternAtom(d, "_SWF_PostMessageAtom", False);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = (long)hWnd;
	ev.xclient.data.l[1] = Msg;
	ev.xclient.data.l[2] = wParam;
	ev.xclient.data.l[3] = lParam;
	sent = XSendEvent(d, hWnd, False, NoEventMask, &ev) != 0;
	XCloseDisplay(d);
	return sent;
}

int ShowWindow(Window hWnd, int nCmdShow)
{
	Display *d = XOpenDisplay(NULL);
	XWindowAttributes attributes;
	Window w;
	int visible;
	if (!d)
		return 0;
	w = top_level(d, hWnd, XInternAtom(d, "WM_STATE", False));
	visible = XGetWindowAttributes(d, w, &attributes) && attributes.map_state == IsViewable;
	if (nCmdShow == 0)
		XUnmapWindow(d, w);
	else if (nCmdShow == 2 || nCmdShow == 6 || nCmdShow == 7 || nCmdShow == 11)
		XIconifyWindow(d, w, DefaultScreen(d));
	else
		XMapRaised(d, w);
	XCloseDisplay(d);
	return visible;
}

int SetForegroundWindow(Window hWnd)
{
	Display *d = XOpenDisplay(NULL);
	if (!d)
		return 0;
	XRaiseWindow(d, top_level(d, hWnd, XInternAtom(d, "WM_STATE", False)));
	XSetInputFocus(d, hWnd, RevertToParent, CurrentTime);
	XCloseDisplay(d);
	return 1;
}

int IsIconic(Window hWnd)
{
	Display *d = XOpenDisplay(NULL);
	Atom wm_state, type;
	int format, iconic = 0;
	unsigned long items, after;
	unsigned char *data = NULL;
	if (!d)
		return 0;
	wm_state = XInternAtom(d, "WM_STATE", False);
	if (XGetWindowProperty(d, top_level(d, hWnd, wm_state), wm_state, 0, 1, False, wm_state, &type, &format, &items, &after, &data) == Success && data)
	{
		iconic = items > 0 && ((long *)data)[0] == IconicState;
		XFree(data);
	}
	XCloseDisplay(d);
	return iconic;
}

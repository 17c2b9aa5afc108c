/*
 * Stand-in for the Windows system libraries user32, shell32 and comdlg32 that the viewer calls
 * through P/Invoke (EvteVia.exe.config maps them here).
 * Only the functions the viewer calls, doing what its callers rely on under X11:
 * - a registered window message or clipboard format keeps one id for its name, in every process;
 * - SendMessage posts the message to the window the way Mono's Windows Forms posts its own
 *   messages between threads (a ClientMessage of type _SWF_PostMessageAtom), so a window of this
 *   or another process receives it in its WndProc;
 * - window rectangles, moves and reparenting act on the X window behind the handle;
 * - the clipboard calls keep what is set for the process, and text (Unicode or ANSI) is handed to
 *   the X clipboard when it is closed: a thread with its own display connection owns the CLIPBOARD
 *   selection and answers requests for it as UTF-8 until another client takes it over;
 * - the print dialog is a device dialog: it answers OK for all pages on the default printer;
 * - the shell has no icons to hand out and nothing to notify.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;

static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

static Display *open_display(void)
{
	XSetErrorHandler(ignore_error);
	return XOpenDisplay(NULL);
}

static unsigned name_id(const char *name)
{
	uint32_t h = 2166136261u;
	for (; name && *name; name++)
		h = (h ^ (unsigned char)*name) * 16777619u;
	return 0xC000 + h % 0x4000;
}

unsigned RegisterWindowMessage(const char *name) { return name_id(name); }
unsigned RegisterClipboardFormat(const char *name) { return name_id(name); }

intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t wparam, intptr_t lparam)
{
	Display *d = open_display();
	if (!d)
		return 0;
	XEvent ev;
	memset(&ev, 0, sizeof ev);
	ev.xclient.type = ClientMessage;
	ev.xclient.window = (Window)hwnd;
	ev.xclient.message_type = XInternAtom(d, "_SWF_PostMessageAtom", False);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = (long)hwnd;
	ev.xclient.data.l[1] = (long)msg;
	ev.xclient.data.l[2] = (long)wparam;
	ev.xclient.data.l[3] = (long)lparam;
	XSendEvent(d, (Window)hwnd, False, NoEventMask, &ev);
	XSync(d, False);
	XCloseDisplay(d);
	return 0;
}

int ShowWindow(void *hwnd, int cmd) { (void)hwnd; (void)cmd; return 1; }
int SetForegroundWindow(void *hwnd) { (void)hwnd; return 1; }
int DestroyIcon(void *icon) { (void)icon; return 1; }

void *WindowFromPoint(POINT pt)
{
	Display *d = open_display();
	if (!d)
		return NULL;
	Window root = DefaultRootWindow(d), w = root, child;
	int x, y;
	while (XTranslateCoordinates(d, root, w, pt.x, pt.y, &x, &y, &child) && child)
		w = child;
	XCloseDisplay(d);
	return w == root ? NULL : (void *)w;
}

int GetWindowRect(void *hwnd, RECT *rc)
{
	Display *d = open_display();
	XWindowAttributes a;
	Window child;
	int ok = d && XGetWindowAttributes(d, (Window)hwnd, &a)
		&& XTranslateCoordinates(d, (Window)hwnd, DefaultRootWindow(d), 0, 0, &rc->left, &rc->top, &child);
	if (ok) {
		rc->right = rc->left + a.width;
		rc->bottom = rc->top + a.height;
	}
	if (d)
		XCloseDisplay(d);
	return ok;
}

int GetClientRect(void *hwnd, RECT *rc)
{
	int ok = GetWindowRect(hwnd, rc);
	if (ok) {
		rc->right -= rc->left; rc->bottom -= rc->top;
		rc->left = rc->top = 0;
	}
	return ok;
}

int ScreenToClient(void *hwnd, POINT *pt)
{
	Display *d = open_display();
	Window child;
	int ok = d && XTranslateCoordinates(d, DefaultRootWindow(d), (Window)hwnd, pt->x, pt->y, &pt->x, &pt->y, &child);
	if (d)
		XCloseDisplay(d);
	return ok;
}

int MoveWindow(void *hwnd, int x, int y, int w, int h, int repaint)
{
	(void)repaint;
	Display *d = open_display();
	if (!d)
		return 0;
	XMoveResizeWindow(d, (Window)hwnd, x, y, (unsigned)w, (unsigned)h);
	XCloseDisplay(d);
	return 1;
}

void *SetParent(void *child, void *parent)
{
	Display *d = open_display();
	if (!d)
		return NULL;
	Window root, old, *kids;
	unsigned n;
	if (XQueryTree(d, (Window)child, &root, &old, &kids, &n) && kids)
		XFree(kids);
	XReparentWindow(d, (Window)child, parent ? (Window)parent : root, 0, 0);
	XCloseDisplay(d);
	return (void *)old;
}

/* A Windows dialog's controls; X windows have none. */
void *GetDlgItem(void *dlg, int id) { (void)dlg; (void)id; return NULL; }

/* The clipboard of this process. */
static void *clip_owner;
static int clip_open;
static struct { unsigned format; void *data; } clip[16];
static int clip_count;

void *GetOpenClipboardWindow(void) { return clip_open ? clip_owner : NULL; }
int OpenClipboard(void *owner)
{
	if (clip_open)
		return 0;
	clip_open = 1;
	clip_owner = owner;
	return 1;
}
int EmptyClipboard(void)
{
	for (int i = 0; i < clip_count; i++)
		free(clip[i].data);
	clip_count = 0;
	return clip_open;
}
void *SetClipboardData(unsigned format, void *data)
{
	if (!clip_open || clip_count == 16)
		return NULL;
	clip[clip_count].format = format;
	clip[clip_count++].data = data;
	return data;
}
void *GetClipboardData(unsigned format)
{
	for (int i = 0; i < clip_count; i++)
		if (clip[i].format == format)
			return clip[i].data;
	return NULL;
}

/* The X side: the text as UTF-8, owned by an unmapped window and served until SelectionClear. */
typedef struct { Display *d; Window w; char *text; } SERVED;

static void *serve_selection(void *arg)
{
	SERVED *s = arg;
	Atom targets = XInternAtom(s->d, "TARGETS", False);
	Atom types[] = { targets, XInternAtom(s->d, "UTF8_STRING", False), XA_STRING, XInternAtom(s->d, "text/plain", False) };
	XEvent ev;
	for (;;) {
		XNextEvent(s->d, &ev);
		if (ev.type == SelectionClear)
			break;
		if (ev.type != SelectionRequest)
			continue;
		XSelectionRequestEvent *r = &ev.xselectionrequest;
		XSelectionEvent n = { SelectionNotify, 0, True, s->d, r->requestor, r->selection, r->target, None, r->time };
		Atom prop = r->property != None ? r->property : r->target;
		if (r->target == targets) {
			XChangeProperty(s->d, r->requestor, prop, XA_ATOM, 32, PropModeReplace, (unsigned char *)types, 4);
			n.property = prop;
		}
		for (int i = 1; i < 4; i++)
			if (r->target == types[i]) {
				XChangeProperty(s->d, r->requestor, prop, r->target, 8, PropModeReplace, (unsigned char *)s->text, (int)strlen(s->text));
				n.property = prop;
			}
		XSendEvent(s->d, r->requestor, False, NoEventMask, (XEvent *)&n);
		XFlush(s->d);
	}
	XDestroyWindow(s->d, s->w);
	XCloseDisplay(s->d);
	free(s->text);
	free(s);
	return NULL;
}

/* UTF-16 to UTF-8 (surrogate pairs joined). */
static char *utf8_of(const uint16_t *u)
{
	size_t n = 0;
	while (u[n])
		n++;
	char *out = malloc(n * 3 + 1), *o = out;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = u[i];
		if (c >= 0xD800 && c < 0xDC00 && u[i + 1] >= 0xDC00 && u[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (u[++i] - 0xDC00);
		if (c < 0x80)
			*o++ = (char)c;
		else if (c < 0x800) {
			*o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			*o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F));
		} else {
			*o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F));
			*o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F));
		}
	}
	*o = 0;
	return out;
}

/* The selection is taken here, on the caller's thread, so a later copy always wins over an earlier
 * one; the earlier serving thread then receives SelectionClear and ends. ANSI text is what Mono
 * makes of StringToHGlobalAnsi: UTF-8. */
int CloseClipboard(void)
{
	int was = clip_open;
	clip_open = 0;
	void *uni = GetClipboardData(13), *ansi = GetClipboardData(1);
	Display *d;
	if (!was || !(uni || ansi) || !(d = open_display()))
		return was;
	SERVED *s = malloc(sizeof *s);
	s->d = d;
	s->w = XCreateSimpleWindow(d, DefaultRootWindow(d), 0, 0, 1, 1, 0, 0, 0);
	s->text = uni ? utf8_of(uni) : strdup(ansi);
	XSetSelectionOwner(d, XInternAtom(d, "CLIPBOARD", False), s->w, CurrentTime);
	XSync(d, False);
	pthread_t t;
	pthread_create(&t, NULL, serve_selection, s);
	pthread_detach(t);
	return was;
}

/* shell32 */
typedef struct { void *hIcon; int iIcon; unsigned dwAttributes; char names[340]; } SHFILEINFO;

intptr_t SHGetFileInfo(const char *path, unsigned attrs, SHFILEINFO *info, unsigned size, unsigned flags)
{
	(void)path; (void)attrs; (void)size; (void)flags;
	info->hIcon = NULL;
	return 0;
}

unsigned ExtractIconEx(const char *file, int index, void **large, void **small, unsigned n)
{
	(void)file; (void)index;
	for (unsigned i = 0; i < n; i++) {
		if (large) large[i] = NULL;
		if (small) small[i] = NULL;
	}
	return 0;
}

void SHChangeNotify(unsigned id, unsigned flags, void *item1, void *item2)
{
	(void)id; (void)flags; (void)item1; (void)item2;
}

/* comdlg32: PRINTDLG is handed in as a class; the answer leaves its flags (all pages) as they are. */
int PrintDlg(void *pd) { (void)pd; return 1; }

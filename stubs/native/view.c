/* Stand-in for the PDF view module (cibvw32.dll / cibvw64.dll, loaded by 003 AlvavexViewInterface). A viewer
 * window is a host/renderer that cannot run here: View checks the PDF named by InputFilename
 * (pages, title) and records what the window would show in the properties ViewWindow,
 * PageCount, Title and WindowState; PosWindow and Close act on that recorded window; Print sends
 * the file through the printer stand-in (the spool folder, see core.c). */
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

BASE_EXPORTS(AlvavexVw)

static IP window(IP hwnd)
{
	if (!*prop(0, "ViewWindow") || strcmp(prop(0, "WindowState"), "closed") == 0) return fail(0, 1400, "no view window is open");
	if (hwnd && hwnd != atol(prop(0, "ViewWindow"))) return fail(0, 1400, "invalid window handle %ld", (long)hwnd);
	return 1;
}

EXPORT IP AlvavexVwView(void)
{
	static int count;
	char *in = unix_path(prop(0, "InputFilename")), v[32];
	pdfinfo_t pi;
	IP r = pdf_open(0, in, &pi);
	free(in);
	if (!r) return 0;
	snprintf(v, sizeof v, "%d", pi.pages); put_prop(0, "PageCount", v);
	put_prop(0, "Title", *prop(0, "WindowTitle") ? prop(0, "WindowTitle") : pi.title);
	snprintf(v, sizeof v, "%d", 0x1000 + ++count); put_prop(0, "ViewWindow", v);
	put_prop(0, "WindowState", "open");
	pdf_close(&pi);
	return ok(0);
}

EXPORT IP AlvavexVwPosWindow(IP hwnd)
{
	char v[32];
	if (!window(0)) return 0;
	snprintf(v, sizeof v, "%ld", (long)hwnd); put_prop(0, "ParentHwnd", v);
	put_prop(0, "WindowState", "positioned");
	return ok(0);
}

EXPORT IP AlvavexVwClose(IP hwnd)
{
	if (!window(hwnd)) return 0;
	put_prop(0, "WindowState", "closed");
	return ok(0);
}

EXPORT IP AlvavexVwPrint(void)
{
	char *in = unix_path(prop(0, "InputFilename"));
	IP r = spool(0, in);
	free(in);
	return r;
}

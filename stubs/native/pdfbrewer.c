/* Stand-in for the PDF printer driver API (CIBpdfBrAPI64.dll / CIBpdfBrAPI.dll, loaded by 003
 * AlvavexPdfBrewerAPIInterface): "prints" a file to PDF through the format module's path (text
 * and RTF by the built-in writer, images by img2pdf, PDFs copied) into
 * DestinationDirectoryOrFilename and sets JobStatus to "JobPrinted". Built with -DTIFF it stands
 * in for the TIFF printer driver API (CIBtifBrAPI64.dll, AlvavexTiffBrewerAPIInterface): the same,
 * then the pages rendered by pdftoppm and joined into one TIFF by imagemagick. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <sys/stat.h>
#include <glob.h>

#ifdef TIFF
#define BR(name) AlvavexTiffBr##name
#define EXT "tif"
#else
#define BR(name) AlvavexPdfBr##name
#define EXT "pdf"
#endif

static const char *ext(const char *f) { const char *e = strrchr(f, '.'); return e ? e + 1 : ""; }

static int printable(const char *f)
{
	static const char *ok[] = { "txt", "text", "rtf", "xml", "pdf", "png", "jpg", "jpeg", "bmp", "gif", "tif", "tiff", NULL };
	const char **e;
	for (e = ok; *e; e++) if (!strcasecmp(ext(f), *e)) return 1;
	return 0;
}

static IP to_tiff(IP j, const char *pdf, const char *tif)
{
	const char *argv[9] = { "pdftoppm", "-tiff", "-tiffcompression", "lzw", "-r", "200", pdf, NULL, NULL }, **a;
	char prefix[1100];
	glob_t g;
	size_t i;
	int st;
	snprintf(prefix, sizeof prefix, "%s-page", pdf);
	argv[7] = prefix;
	if (run(NULL, argv)) return fail(j, 5, "pdftoppm failed");
	snprintf(prefix, sizeof prefix, "%s-page-*.tif", pdf);
	if (glob(prefix, 0, NULL, &g)) return fail(j, 5, "no pages rendered");
	a = malloc((g.gl_pathc + 3) * sizeof *a);
	a[0] = "convert";
	for (i = 0; i < g.gl_pathc; i++) a[i + 1] = g.gl_pathv[i];
	a[i + 1] = tif; a[i + 2] = NULL;
	st = run(NULL, a);
	for (i = 0; i < g.gl_pathc; i++) unlink(g.gl_pathv[i]);
	free(a); globfree(&g);
	return st ? fail(j, 5, "imagemagick could not write %s", tif) : 1;
}

static IP print(IP j)
{
	char *in = unix_path(prop(j, "InputFilename")), *dst = unix_path(prop(j, "DestinationDirectoryOrFilename")), final[1200], out[1200], *data, *text, *b;
	const char *argv[8];
	struct stat st;
	size_t len;
	IP r = 1;
	if (!job_ok(j)) r = 0;
	else if (!*in || !(data = read_all(in, &len))) r = fail(j, 2, "cannot open file %s", in);
	else {
		b = strrchr(in, '/');
		if (!stat(dst, &st) && S_ISDIR(st.st_mode)) snprintf(final, sizeof final, "%s/%.*s." EXT, dst, (int)(strrchr(b ? b : in, '.') ? strrchr(b ? b : in, '.') - (b ? b + 1 : in) : 64), b ? b + 1 : in);
		else snprintf(final, sizeof final, "%s", dst);
		snprintf(out, sizeof out, "%s", strcmp(EXT, "pdf") ? tmp_file(j, ".pdf") : final);
		if (!strcasecmp(ext(in), "pdf")) r = write_all(out, data, len) ? fail(j, 5, "cannot write %s", out) : 1;
		else if (!strcasecmp(ext(in), "txt") || !strcasecmp(ext(in), "text") || !strcasecmp(ext(in), "xml") || !strcasecmp(ext(in), "rtf")) {
			text = !strcasecmp(ext(in), "rtf") ? rtf_to_text(data) : strdup(data);
			r = text_to_pdf(text, out, 0, 0) ? 1 : fail(j, 5, "cannot write %s", out);
			free(text);
		}
		else {
			argv[0] = "img2pdf"; argv[1] = "--pagesize"; argv[2] = "A4"; argv[3] = "-o"; argv[4] = out; argv[5] = in; argv[6] = NULL;
			r = run(NULL, argv) ? fail(j, 5, "img2pdf could not convert %s", in) : 1;
		}
		free(data);
		if (r && strcmp(out, final)) r = to_tiff(j, out, final);
		if (r) put_prop(j, "JobStatus", "JobPrinted");
	}
	free(in); free(dst);
	return r;
}

EXPORT IP BR(APIGetVersion)(uintptr_t *v) { *v = 0x00010000; return 1; }
EXPORT IP BR(APIGetVersionTextA)(char *b, IP m) { return copy_out(b, m, "1.0 (Linux stand-in)"); }
EXPORT IP BR(IsPrintAvailableA)(const char *f) { return f && printable(f); }
EXPORT IP BR(JobCreate)(IP *j, IP r) { return job_create(j); }
EXPORT IP BR(JobFree)(IP *j) { return job_free(j); }
EXPORT IP BR(JobGetPropertyA)(IP j, const char *n, char *b, IP m) { return get_prop(j, n, b, m, 0); }
EXPORT IP BR(JobSetPropertyA)(IP j, const char *n, const void *v, IP l) { return set_prop(j, n, v, l); }
EXPORT IP BR(JobGetError)(IP j, IP *e) { return get_err(j, e); }
EXPORT IP BR(JobGetErrorTextA)(IP j, char *b, IP m) { return get_errtext(j, b, m); }
EXPORT IP BR(JobStart)(IP j) { if (!job_ok(j)) return 0; put_prop(j, "JobStatus", "JobStarted"); return ok(j); }
EXPORT IP BR(JobPrint)(IP j) { return print(j); }
EXPORT IP BR(JobWaitFor)(IP j, IP ms) { return job_valid(j) ? 1 : fail(0, 6, "invalid job handle"); }
EXPORT IP BR(JobInitDevModeProperty)(IP j, IP with, IP *from) { if (from) *from = 1; return job_valid(j) ? 1 : fail(0, 6, "invalid job handle"); }
EXPORT IP BR(JobShowDevModeProperty)(IP j, IP *res) { if (res) *res = 1; return 1; }
EXPORT IP BR(JobSaveDevModeProperty)(IP j, IP as) { return job_valid(j) ? 1 : fail(0, 6, "invalid job handle"); }

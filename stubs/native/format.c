/* Stand-in for the format engine module (cibprt64.dll / cibprt32.dll, loaded by 003
 * AlvavexFormatInterface): loads RTF/text/images, makes the viewer's WebView pages, writes PDF
 * (RTF2PDF: text and images, paper size, fonts, encryption), TIFF to TIFF with redaction overlays, and
 * prints to the printer stand-in. Images go through img2pdf, encryption through qpdf, pages
 * and font embedding through poppler-utils, overlays through imagemagick. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static const char *input(IP j)
{
	static __thread char path[1024];
	char *p = unix_path(prop(j, "InputFilename"));
	snprintf(path, sizeof path, "%s", p);
	free(p);
	return path;
}

static int is_text(IP j, const char *data)
{
	const char *f = prop(j, "InputFormat");
	if (!strcasecmp(f, "FormatText") || !strcasecmp(f, "FormatRtf") || !strcasecmp(f, "FormatXml")) return 1;
	if (*f) return 0;
	return !strncmp(data, "{\\rtf", 5) || strlen(data) > 0;
}

static IP load(IP j)
{
	FILE *f;
	if (!*prop(j, "InputFilename")) return fail(j, 2, "InputFilename not set");
	if (!(f = fopen(input(j), "rb"))) return fail(j, 2, "cannot open file %s", input(j));
	fclose(f);
	return ok(j);
}

/* The input as a PDF (temporary file): text and RTF by the built-in writer, images by img2pdf. */
static const char *to_pdf(IP j)
{
	const char *in = input(j), *out = tmp_file(j, ".pdf"), *argv[12];
	size_t len;
	char *data = read_all(in, &len), *text, size[64];
	int n = 0, w = prop_int(j, "PaperWidth", 11906), h = prop_int(j, "PaperHeight", 16838);
	if (!data) { fail(j, 2, "cannot open file %s", in); return NULL; }
	if (strlen(data) == len && is_text(j, data)) {
		text = !strncmp(data, "{\\rtf", 5) || !strcasecmp(prop(j, "InputFormat"), "FormatRtf") ? rtf_to_text(data) : strdup(data);
		n = text_to_pdf(text, out, w, h);
		free(text); free(data);
		if (!n) { fail(j, 5, "cannot write %s", out); return NULL; }
		return out;
	}
	free(data);
	snprintf(size, sizeof size, "%dptx%dpt", w / 20, h / 20);
	argv[n++] = "img2pdf"; argv[n++] = "--pagesize"; argv[n++] = size; argv[n++] = "-o"; argv[n++] = out; argv[n++] = in; argv[n] = NULL;
	if (run(NULL, argv)) { fail(j, 5, "img2pdf could not convert %s", in); return NULL; }
	return out;
}

static IP webview(IP j, const char *pdf)
{
	pdfinfo_t pi;
	const char *dst = *prop(j, "OutputFilename") ? prop(j, "OutputFilename") : prop(j, "MetaFilename");
	char *d;
	IP r;
	if (!*dst) return fail(j, 87, "OutputFilename not set");
	if (!pdf_open(j, pdf, &pi)) return 0;
	d = unix_path(dst);
	r = pdf_webview(j, pdf, &pi, "", d, 1, pi.pages);
	free(d);
	pdf_close(&pi);
	return r;
}

static const char *perm(IP j, const char *name) { return prop_int(j, name, 1) ? "y" : "n"; }

/* font named in the ';'-separated list? */
static int listed(const char *list, const char *font)
{
	size_t n = strlen(font);
	for (; *list; list += strcspn(list, ";"), list += *list == ';')
		if (!strncasecmp(list, font, n) && (!list[n] || list[n] == ';')) return 1;
	return 0;
}

static IP save_pdf(IP j, const char *pdf)
{
	const char *u = prop(j, "EncryptUserPassword"), *o = prop(j, "EncryptOwnerPassword"), *v = prop(j, "PdfVersion"), *argv[24];
	char *out = unix_path(prop(j, "OutputFilename")), a[8][40];
	int n = 0;
	IP r = 1;
	if (!*out) { free(out); return fail(j, 87, "OutputFilename not set"); }
	/* FontsEmbedded: pdftocairo writes the pages again with their fonts embedded; the writer's
	 * Helvetica (standing for Arial) stays out when FontsNotEmbeddedList names either */
	if (prop_int(j, "FontsEmbedded", 0) && !listed(prop(j, "FontsNotEmbeddedList"), "Helvetica") && !listed(prop(j, "FontsNotEmbeddedList"), "Arial")) {
		const char *emb = tmp_file(j, ".pdf");
		argv[0] = "pdftocairo"; argv[1] = "-pdf"; argv[2] = pdf; argv[3] = emb; argv[4] = NULL;
		if (run(NULL, argv)) { free(out); return fail(j, 5, "pdftocairo could not embed the fonts of %s", pdf); }
		pdf = emb;
	}
	if (!*u && !*o && isdigit((unsigned char)*v)) {
		/* PdfVersion ("1.3".."1.7", "1.7EL3"): the header version; an encrypted file takes the version of its key */
		snprintf(a[7], 40, "--force-version=%.3s", v);
		argv[n++] = "qpdf"; argv[n++] = pdf; argv[n++] = out; argv[n++] = a[7]; argv[n] = NULL;
		if (qpdf_failed(run(NULL, argv))) r = fail(j, 5, "qpdf could not write %s", out);
	}
	else if (*u || *o) {
		argv[n++] = "qpdf"; argv[n++] = pdf; argv[n++] = out; argv[n++] = "--encrypt"; argv[n++] = u; argv[n++] = *o ? o : u; argv[n++] = "256";
		snprintf(a[0], 40, "--print=%s", !strcmp(perm(j, "EncryptEnablePrinting"), "y") ? "full" : "none");
		snprintf(a[1], 40, "--assemble=%s", perm(j, "EncryptEnableAssembling"));
		snprintf(a[2], 40, "--annotate=%s", perm(j, "EncryptEnableNotes"));
		snprintf(a[3], 40, "--extract=%s", perm(j, "EncryptEnableClipboard"));
		snprintf(a[4], 40, "--accessibility=%s", perm(j, "EncryptEnableExtract"));
		snprintf(a[5], 40, "--form=%s", perm(j, "EncryptEnableForms"));
		snprintf(a[6], 40, "--modify-other=%s", perm(j, "EncryptEnableModifying"));
		for (int i = 0; i < 7; i++) argv[n++] = a[i];
		argv[n++] = "--"; argv[n] = NULL;
		if (qpdf_failed(run(NULL, argv))) r = fail(j, 5, "qpdf could not encrypt %s", out);
	}
	else if (copy_file(pdf, out)) r = fail(j, 5, "cannot write %s", out);
	free(out);
	return r;
}

/* TIFF2TIFF: the input copied to OutputFilename with the Overlay XFDF redactions burnt in, those of
 * page="n" into frame n. The viewer writes them in points of its page pixels at 96 dpi (XFDF.Save). */
static IP tiff_to_tiff(IP j)
{
	const char *in = input(j), *argv[12], *frame, *comp = !strcasecmp(prop(j, "TiffCompressMethod"), "LZW") ? "LZW" : "None";
	char *out = unix_path(prop(j, "OutputFilename")), *x, page[1040], pos[32];
	double rr[4 * 64];
	int n, st, pg, pages;
	IP r = 1;
	if (!*out) { free(out); return fail(j, 87, "OutputFilename not set"); }
	argv[0] = "convert"; argv[1] = in; argv[2] = "-compress"; argv[3] = comp; argv[4] = out; argv[5] = NULL;
	if (run(NULL, argv)) { free(out); return fail(j, 5, "imagemagick could not read %s", in); }
	argv[0] = "identify"; argv[1] = "-format"; argv[2] = "%n "; argv[3] = out; argv[4] = NULL;
	x = run_capture(argv, &st); pages = atoi(x); free(x);
	for (pg = 0; r && pg < pages; pg++) {
		if (!(n = redact_rects(prop(j, "Overlay"), pg, rr, 64))) continue;
		snprintf(page, sizeof page, "%s[%d]", out, pg); snprintf(pos, sizeof pos, "%d,-1", pg);
		argv[0] = "convert"; argv[1] = page; argv[2] = frame = tmp_file(j, ".tif"); argv[3] = NULL;
		if (run(NULL, argv)) r = fail(j, 5, "imagemagick could not read %s", page);
		else if ((r = redact_image(j, frame, rr, n, 96))) {
			/* the burnt frame takes the place of page pg, without the alpha channel that drawing adds */
			argv[0] = "convert"; argv[1] = out; argv[2] = frame; argv[3] = "-swap"; argv[4] = pos; argv[5] = "+delete";
			argv[6] = "-alpha"; argv[7] = "off"; argv[8] = "-compress"; argv[9] = comp; argv[10] = out; argv[11] = NULL;
			if (run(NULL, argv)) r = fail(j, 5, "imagemagick could not write %s", out);
		}
	}
	free(out);
	return r;
}

static IP save(IP j)
{
	const char *fmt = prop(j, "OutputFormat"), *pdf;
	if (!load(j)) return 0;
	if (!strcmp(fmt, "FormatTiff")) return tiff_to_tiff(j);
	if (!(pdf = to_pdf(j))) return 0;
	if (!strcmp(fmt, "FormatWebview") || !strcmp(fmt, "FormatView")) return webview(j, pdf);
	if (!strcmp(fmt, "FormatPdf") || !strcmp(fmt, "FormatPdfA")) return save_pdf(j, pdf) ? ok(j) : 0;
	return fail(j, 87, "OutputFormat '%s' not supported", fmt);
}

static IP print(IP j)
{
	const char *pdf;
	if (!load(j)) return 0;
	if (!strcmp(prop(j, "OutputFormat"), "FormatView") || !strcmp(prop(j, "OutputFormat"), "FormatWebview")) return save(j);
	return (pdf = to_pdf(j)) ? spool(j, pdf) : 0;
}

BASE_EXPORTS(AlvavexPr)
JOB_EXPORTS(AlvavexPr)
EXPORT IP AlvavexPrLoad(void) { return load(0); }
EXPORT IP AlvavexPrSave(void) { return save(0); }
EXPORT IP AlvavexPrPrint(void) { return print(0); }
EXPORT IP AlvavexMailSend(void) { return fail(0, 50, "no mail system here"); }
EXPORT IP AlvavexPrShowPrintDialog(IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPrShowPrintSetupDialog(IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPrShowPageSetupDialog(IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPrJobLoad(IP j) { return job_ok(j) && load(j); }
EXPORT IP AlvavexPrJobSave(IP j) { return job_ok(j) && save(j); }
EXPORT IP AlvavexPrJobConvert(IP j) { return job_ok(j) && save(j); }
EXPORT IP AlvavexPrJobPrint(IP j) { return job_ok(j) && print(j); }
EXPORT IP AlvavexPrJobMailSend(IP j) { return job_ok(j) && fail(j, 50, "no mail system here"); }
EXPORT IP AlvavexPrJobShowPrintDialog(IP j, IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPrJobShowPrintSetupDialog(IP j, IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPrJobShowPageSetupDialog(IP j, IP *btn) { if (btn) *btn = 1; return 1; }

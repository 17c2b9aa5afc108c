/* Stand-in for the OCR engine module (alvavexOcr64.dll, also cibocr32.dll and cibocr64.dll; loaded by 003
 * AlvavexOcrInterface): hands the page image to Debian's tesseract (eng, deu) and returns hOCR
 * in the form 001 HocrReader reads (titles cut to "bbox x1 y1 x2 y2", windows-1250 text) through
 * the memory callback, or into OutputFilename. Word and line classes are named as HocrReader
 * looks for them (ocr_word, ocr_line). */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static const char *lang(IP j)
{
	const char *l = prop(j, "Language");
	if (!strncasecmp(l, "de", 2) || !strcasecmp(l, "german")) return "deu";
	if (strchr(l, '+') || strlen(l) == 3) return l;
	return "eng";
}

/* titles reduced to their bbox, UTF-8 turned into single bytes (windows-1250 keeps the German
 * letters at their Latin-1 places; others become '?') */
static char *for_reader(const char *h)
{
	char *r = malloc(strlen(h) + 64), *o = r, q;
	static const char *cls[][2] = { { "'ocrx_word'", "'ocr_word'" }, { "'ocr_header'", "'ocr_line'" },
		{ "'ocr_caption'", "'ocr_line'" }, { "'ocr_textfloat'", "'ocr_line'" } };
	int i;
	const unsigned char *s = (const unsigned char *)h;
	const char *b, *e;
	while (*s) {
		if (!strncmp((const char *)s, "title=", 6) && (s[6] == '\'' || s[6] == '"')) {
			q = s[6];
			e = strchr((const char *)s + 7, q);
			b = strstr((const char *)s + 7, "bbox ");
			if (e && b && b < e) {
				o += sprintf(o, "title=%c", q);
				while (b < e && *b != ';') *o++ = *b++;
				*o++ = q;
				s = (const unsigned char *)e + 1;
				continue;
			}
		}
		for (i = 0; i < 4 && strncmp((const char *)s, cls[i][0], strlen(cls[i][0])); i++) ;
		if (i < 4) { o += sprintf(o, "%s", cls[i][1]); s += strlen(cls[i][0]); continue; }
		if (!strncmp((const char *)s, "encoding=\"UTF-8\"", 16)) { o += sprintf(o, "encoding=\"windows-1250\""); s += 16; continue; }
		if (*s >= 0xC0) {
			int cp = *s < 0xE0 && (s[1] & 0xC0) == 0x80 ? ((*s & 0x1F) << 6) | (s[1] & 0x3F) : 0x100;
			for (s++; (*s & 0xC0) == 0x80; s++) ;
			*o++ = cp < 0x100 ? cp : '?';
			continue;
		}
		*o++ = *s++;
	}
	*o = 0;
	return r;
}

static IP start(IP j)
{
	const char *argv[10], *out;
	char *in, *hocr, *conv;
	int n = 0, st;
	IP r;
	if (!job_ok(j)) return 0;
	if (!*prop(j, "InputFilename")) return fail(j, 2, "no input image");
	in = unix_path(prop(j, "InputFilename"));
	if (prop_int(j, "PageSelection", 0) > 1) { /* one page of a multi-page image */
		const char *id[5] = { "identify", "-format", "%n\n", in, NULL }, *cv[4];
		char *frames = run_capture(id, &st), page[1100];
		const char *one = tmp_file(j, ".tif");
		if (prop_int(j, "PageSelection", 0) <= atoi(frames)) {
			snprintf(page, sizeof page, "%s[%d]", in, prop_int(j, "PageSelection", 0) - 1);
			cv[0] = "convert"; cv[1] = page; cv[2] = one; cv[3] = NULL;
			if (!run(NULL, cv)) { free(in); in = strdup(one); }
		}
		free(frames);
	}
	argv[n++] = "tesseract"; argv[n++] = in; argv[n++] = "stdout"; argv[n++] = "-l"; argv[n++] = lang(j); argv[n++] = "hocr"; argv[n] = NULL;
	hocr = run_capture(argv, &st);
	free(in);
	if (st || !strstr(hocr, "ocr_page")) { free(hocr); return fail(j, 5, "tesseract could not read the image"); }
	conv = for_reader(hocr);
	free(hocr);
	out = *prop(j, "OutputFilename") ? prop(j, "OutputFilename") : tmp_file(j, ".hocr");
	if (write_all(out, conv, strlen(conv))) { free(conv); return fail(j, 5, "cannot write %s", out); }
	free(conv);
	r = prop_ptr(j, "MemoryOutputCallback") ? send_memory(j, out) : 1;
	return r ? ok(j) : 0;
}

EXPORT IP AlvavexOcrGetVersion(uintptr_t *v) { *v = 0x00010000; return 1; }
EXPORT IP AlvavexOcrGetVersionText(char *b, IP m) { return copy_out(b, m, "1.0 (Linux stand-in, tesseract)"); }
JOB_EXPORTS(AlvavexOcr)
EXPORT IP AlvavexOcrJobStart(IP j) { return start(j); }
EXPORT IP AlvavexOcrJobCancel(IP j) { return job_valid(j) ? ok(j) : fail(0, 6, "invalid job handle"); }
EXPORT IP AlvavexOcrJobReset(IP j) { return set_prop(j, "", "", 0); }

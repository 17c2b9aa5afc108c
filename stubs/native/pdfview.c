/* Shared PDF side of the engine module stand-ins: reads PDF facts with poppler-utils (pdfinfo)
 * and qpdf, produces the viewer's WebView pages (a PNG from pdftoppm plus a .view record file
 * with the document properties and the page's words from pdftotext -bbox), writes simple text
 * PDFs and turns RTF into text. Stands in for the rendering core of the native engine. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

void pw_args(IP j, const char **argv, int *n, int qpdf)
{
	static __thread char a[2][600];
	const char *u = prop(j, "EncryptUserPassword"), *o = prop(j, "EncryptOwnerPassword");
	if (qpdf) {
		if (*o || *u) { snprintf(a[0], sizeof a[0], "--password=%s", *o ? o : u); argv[(*n)++] = a[0]; }
		return;
	}
	if (*u) { argv[(*n)++] = "-upw"; snprintf(a[0], sizeof a[0], "%s", u); argv[(*n)++] = a[0]; }
	if (*o) { argv[(*n)++] = "-opw"; snprintf(a[1], sizeof a[1], "%s", o); argv[(*n)++] = a[1]; }
}

static void field(const char *out, const char *key, char *dst, size_t max)
{
	const char *s = out;
	size_t kl = strlen(key), n;
	for (; s && *s; s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) {
		if (strncmp(s, key, kl) || s[kl] != ':') continue;
		s += kl + 1;
		while (*s == ' ') s++;
		n = strcspn(s, "\n");
		if (n >= max) n = max - 1;
		memcpy(dst, s, n); dst[n] = 0;
		return;
	}
}

IP pdf_open(IP j, const char *file, pdfinfo_t *pi)
{
	const char *argv[16];
	char *out, head[6] = "", *s, num[16];
	int n = 0, st, pg, w, r;
	double fw, fh;
	FILE *f;
	memset(pi, 0, sizeof *pi);
	if (!(f = fopen(file, "rb"))) return fail(j, 2, "cannot open file %s", file);
	n = fread(head, 1, 5, f); fclose(f);
	if (n < 5 || memcmp(head, "%PDF-", 5)) return fail(j, 13, "not a PDF file: %s", file);
	n = 0;
	argv[n++] = "qpdf"; pw_args(j, argv, &n, 1); argv[n++] = "--requires-password"; argv[n++] = file; argv[n] = NULL;
	if (run(NULL, argv) == 0) return fail(j, 324, "password needed or wrong for %s", file);
	n = 0;
	argv[n++] = "pdfinfo"; argv[n++] = "-rawdates"; argv[n++] = "-f"; argv[n++] = "1"; argv[n++] = "-l"; argv[n++] = "999999";
	pw_args(j, argv, &n, 0); argv[n++] = file; argv[n] = NULL;
	out = run_capture(argv, &st);
	if (st) { free(out); return fail(j, 324, "cannot read PDF %s (password?)", file); }
	field(out, "Pages", num, sizeof num); pi->pages = atoi(num);
	field(out, "Title", pi->title, sizeof pi->title); field(out, "Author", pi->author, sizeof pi->author);
	field(out, "Subject", pi->subject, sizeof pi->subject); field(out, "Keywords", pi->keywords, sizeof pi->keywords);
	field(out, "Creator", pi->creator, sizeof pi->creator); field(out, "Producer", pi->producer, sizeof pi->producer);
	field(out, "CreationDate", pi->created, sizeof pi->created); field(out, "ModDate", pi->modified, sizeof pi->modified);
	field(out, "Encrypted", num, sizeof num); pi->encrypted = !strncmp(num, "yes", 3);
	field(out, "Custom Metadata", num, sizeof num);
	if (!strncmp(num, "yes", 3)) { /* the hidden pages a save kept (pdftoolbox.c hide_pages) */
		char *custom;
		argv[n - 1] = "-custom"; argv[n] = file; argv[n + 1] = NULL;
		custom = run_capture(argv, &st); field(custom, "HiddenPages", pi->hidden, sizeof pi->hidden); free(custom);
	}
	pi->w = calloc(pi->pages + 1, sizeof(int)); pi->h = calloc(pi->pages + 1, sizeof(int));
	for (pg = 1; pg <= pi->pages; pg++) { pi->w[pg] = 612; pi->h[pg] = 792; }
	for (s = out; s && *s; s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) {
		if (sscanf(s, "Page %d size: %lf x %lf", &pg, &fw, &fh) == 3 && pg >= 1 && pg <= pi->pages) { pi->w[pg] = fw + .5; pi->h[pg] = fh + .5; }
		/* pdfinfo prints a page's rot after its size */
		else if (sscanf(s, "Page %d rot: %d", &pg, &r) == 2 && pg >= 1 && pg <= pi->pages && r % 180) { w = pi->w[pg]; pi->w[pg] = pi->h[pg]; pi->h[pg] = w; }
	}
	free(out);
	if (pi->encrypted) {
		n = 0;
		argv[n++] = "qpdf"; pw_args(j, argv, &n, 1); argv[n++] = "--show-encryption"; argv[n++] = file; argv[n] = NULL;
		out = run_capture(argv, &st);
		if ((s = strstr(out, "R = "))) pi->r = atoi(s + 4);
		if ((s = strstr(out, "P = "))) pi->p = atol(s + 4);
		snprintf(pi->algo, sizeof pi->algo, "%s", strstr(out, "method: AES") ? "AES" : "RC4");
		free(out);
	}
	return ok(j);
}

void pdf_close(pdfinfo_t *pi) { free(pi->w); free(pi->h); }

/* .view record stream, as 001 AlvavexMetafile/Io/MetaObjectReader.cs reads it:
 * u8 id | i32 total (9 + payload) | payload | i32 filler. */
typedef struct { char *d; size_t n, cap; } buf_t;
static void put(buf_t *b, const void *p, size_t n)
{
	if (b->n + n > b->cap) b->d = realloc(b->d, b->cap = (b->n + n) * 2 + 256);
	memcpy(b->d + b->n, p, n); b->n += n;
}
static void put_i32(buf_t *b, int32_t v) { put(b, &v, 4); }
static void put_utf(buf_t *b, const char *s) { put_i32(b, strlen(s)); put(b, s, strlen(s)); }
static size_t rec_begin(buf_t *b, uint8_t id) { put(b, &id, 1); put_i32(b, 0); return b->n - 5; }
static void rec_end(buf_t *b, size_t at) { int32_t len = b->n - at + 4; memcpy(b->d + at + 1, &len, 4); put_i32(b, len); }
static void doc_prop(buf_t *b, const char *k, const char *v) { size_t r; if (!*v) return; r = rec_begin(b, 58); put_utf(b, k); put_utf(b, v); rec_end(b, r); }

static char *xml_text(const char *s, size_t n)
{
	char *r = malloc(n + 1), *o = r;
	size_t i;
	for (i = 0; i < n; i++) {
		if (s[i] == '&') {
			if (!strncmp(s + i, "&amp;", 5)) { *o++ = '&'; i += 4; continue; }
			if (!strncmp(s + i, "&lt;", 4)) { *o++ = '<'; i += 3; continue; }
			if (!strncmp(s + i, "&gt;", 4)) { *o++ = '>'; i += 3; continue; }
			if (!strncmp(s + i, "&quot;", 6)) { *o++ = '"'; i += 5; continue; }
			if (!strncmp(s + i, "&apos;", 6)) { *o++ = '\''; i += 5; continue; }
		}
		*o++ = s[i];
	}
	*o = 0;
	return r;
}

/* Words of one page (pdftotext -bbox XHTML, page starting at pg) as a TextRect record in twips;
 * returns their count. */
static int words_record(buf_t *b, const char *pg, const double *rr, int nr, double ph)
{
	int i, hidden;
	const char *end = strstr(pg + 1, "<page "), *s = pg, *t;
	double x1, y1, x2, y2;
	int32_t count = 0;
	size_t r = rec_begin(b, 90), cnt_at = b->n;
	char *w;
	put_i32(b, 0);
	while ((s = strstr(s, "<word ")) && (!end || s < end)) {
		if (sscanf(s, "<word xMin=\"%lf\" yMin=\"%lf\" xMax=\"%lf\" yMax=\"%lf\">", &x1, &y1, &x2, &y2) == 4 && (t = strchr(s, '>'))) {
			for (i = hidden = 0; i < nr; i++) /* redacted words are dropped */
				hidden |= (x1 + x2) / 2 >= rr[4 * i] && (x1 + x2) / 2 <= rr[4 * i + 2] && ph - (y1 + y2) / 2 >= rr[4 * i + 1] && ph - (y1 + y2) / 2 <= rr[4 * i + 3];
			if (hidden) { s++; continue; }
			w = xml_text(t + 1, strcspn(t + 1, "<"));
			put_utf(b, w); free(w);
			put_i32(b, x1 * 20); put_i32(b, y1 * 20); put_i32(b, x2 * 20); put_i32(b, y2 * 20);
			count++;
		}
		s++;
	}
	memcpy(b->d + cnt_at, &count, 4);
	rec_end(b, r);
	return count;
}

/* The document outline (qpdf --json, pretty-printed) as Outline records (id 80) in the
 * order the viewer's tree is built: level, then the option pairs Title and Page. qpdf indents an
 * item's braces by 4 + 4 * level and its keys two more; an item's own keys follow its kids. */
static void outline_records(buf_t *b, IP j, const char *file)
{
	const char *argv[12];
	char *out, *s, *e, title[512][256];
	int n = 0, st, lvl[512], page[512], stack[64], k, ind, t;
	size_t r;
	argv[n++] = "qpdf"; pw_args(j, argv, &n, 1); argv[n++] = "--json"; argv[n++] = "--json-key=outlines"; argv[n++] = file; argv[n] = NULL;
	out = run_capture(argv, &st);
	for (n = 0, s = strstr(out, "\"outlines\""); s && *s && n < 512; s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) {
		for (ind = 0; s[ind] == ' '; ind++);
		if (s[ind] == '{' && ind >= 4 && (ind - 4) / 4 < 64) { stack[(ind - 4) / 4] = n; lvl[n] = (ind - 4) / 4; page[n] = 1; title[n][0] = 0; n++; }
		else if (ind >= 6 && (ind - 6) / 4 < 64 && n) {
			k = stack[(ind - 6) / 4];
			if (!strncmp(s + ind, "\"destpageposfrom1\": ", 20)) page[k] = atoi(s + ind + 20);
			else if (!strncmp(s + ind, "\"title\": \"", 10)) {
				for (e = s + ind + 10, t = 0; *e && *e != '"' && t < 250; e++) /* JSON escapes \" \\ \/ \uXXXX */
					if (*e == '\\' && e[1] == 'u') { unsigned cp = 0; sscanf(e + 2, "%4x", &cp); e += 5;
						if (cp < 0x80) title[k][t++] = cp; else if (cp < 0x800) { title[k][t++] = 0xC0 | cp >> 6; title[k][t++] = 0x80 | (cp & 0x3F); }
						else { title[k][t++] = 0xE0 | cp >> 12; title[k][t++] = 0x80 | ((cp >> 6) & 0x3F); title[k][t++] = 0x80 | (cp & 0x3F); } }
					else title[k][t++] = *e == '\\' ? *++e : *e;
				title[k][t] = 0;
			}
		}
	}
	for (k = 0; k < n; k++) {
		int16_t level = lvl[k], pairs = 2; char no[16];
		r = rec_begin(b, 80); put(b, &level, 2); put(b, &pairs, 2);
		snprintf(no, sizeof no, "%d", page[k]);
		put_utf(b, "Title"); put_utf(b, title[k]); put_utf(b, "Page"); put_utf(b, no);
		rec_end(b, r);
	}
	free(out);
}

/* A PDF date (D:YYYYMMDDHHmmSS, then Z or an offset +HH'mm') in seconds since 1970 (UTC). */
static long pdf_time(const char *d)
{
	struct tm t = {0};
	int oh = 0, om = 0;
	char z = 0;
	if (!d || sscanf(d, "D:%4d%2d%2d%2d%2d%2d%c%2d'%2d", &t.tm_year, &t.tm_mon, &t.tm_mday, &t.tm_hour, &t.tm_min, &t.tm_sec, &z, &oh, &om) < 6) return 0;
	t.tm_year -= 1900; t.tm_mon--;
	return timegm(&t) - (z == '+' ? 1 : z == '-' ? -1 : 0) * (oh * 3600L + om * 60);
}

/* The embedded files (qpdf --list-attachments: a line "name -> obj,gen" each) as EmbeddedFile
 * records (id 81) with their name and what the embedded-file stream holds (qpdf --show-object):
 * from /Params the file's /Size as "Length" (the viewer's uncompressed size), the stream's
 * /Length as "Size" (its compressed size), and /ModDate and /CreationDate. */
static void attachment_records(buf_t *b, IP j, const char *file)
{
	const char *argv[12], *keys[4] = { "Length", "Size", "ModTime", "CreationTime" }, *pdfkeys[4] = { "/Size ", "/Length ", "/ModDate (", "/CreationDate (" };
	char *out, *s, *e, name[512], obj[80], *dict, *v, num[24];
	int n = 0, st, k;
	int16_t pairs;
	size_t r, at;
	argv[n++] = "qpdf"; pw_args(j, argv, &n, 1); argv[n++] = "--list-attachments"; argv[n++] = file; argv[n] = NULL;
	out = run_capture(argv, &st);
	for (s = st ? NULL : out; s && *s; s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) {
		if (*s == ' ' || !(e = strstr(s, " -> ")) || e > strchr(s, '\n') || e - s >= (int)sizeof name) continue;
		memcpy(name, s, e - s); name[e - s] = 0;
		snprintf(obj, sizeof obj, "--show-object=%.*s", (int)strcspn(e + 4, "\n"), e + 4);
		n = 0; argv[n++] = "qpdf"; pw_args(j, argv, &n, 1); argv[n++] = obj; argv[n++] = file; argv[n] = NULL;
		dict = run_capture(argv, &st);
		r = rec_begin(b, 81); at = b->n; pairs = 1; put(b, &pairs, 2); put_utf(b, "Name"); put_utf(b, name);
		for (k = 0; k < 4; k++)
			if ((v = strstr(dict, pdfkeys[k]))) {
				snprintf(num, sizeof num, "%ld", k < 2 ? atol(v + strlen(pdfkeys[k])) : pdf_time(v + strlen(pdfkeys[k])));
				put_utf(b, keys[k]); put_utf(b, num); pairs++;
			}
		memcpy(b->d + at, &pairs, 2);
		rec_end(b, r);
		free(dict);
	}
	free(out);
}

/* JSON string after "key": in s (before end), without qpdf's "u:" / "/" prefix; "" if none. */
static void json_str(const char *s, const char *end, const char *key, char *out, size_t max)
{
	const char *v = strstr(s, key);
	size_t n = 0;
	out[0] = 0;
	if (!v || (end && v > end) || !(v = strchr(v + strlen(key), ':'))) return;
	for (v++; *v == ' '; v++);
	if (*v != '"') return;
	if (!strncmp(++v, "u:", 2)) v += 2; else if (*v == '/') v++;
	for (; *v && *v != '"' && n + 1 < max; v++) out[n++] = *v == '\\' && v[1] ? *++v : *v;
	out[n] = 0;
}

static void put_opt(buf_t *b, const char *name, const char *value, int16_t *count) { put_utf(b, name); put_utf(b, value); (*count)++; }

/* A widget's appearance state as an EMFGraphicsBlock record (77): its name and an empty EMF
 * (header and end record) of the widget's size; the names tell a check box its on-state. */
static void appearance(buf_t *b, const char *name, double w, double h)
{
	int32_t emf[27] = { 1, 88, 0, 0, w * 96 / 72, h * 96 / 72, 0, 0, w * 2540 / 72, h * 2540 / 72, 0x464D4520, 0x10000, 108, 2, 1, 0, 0, 0,
		1000, 1000, 265, 265, 14, 20, 0, 16, 20 };
	size_t r = rec_begin(b, 77);
	put_utf(b, name); put_i32(b, sizeof emf); put(b, emf, sizeof emf);
	rec_end(b, r);
}

/* Form fields of page pg as LogicalFormField (59) and PhysicalFormField (60) records (a check box's
 * followed by its two appearance states), positions in twips from the top left: qpdf's acroform
 * JSON gives the fields, the widget objects their /Rect and the on-state of a check box. */
static void field_records(buf_t *b, const char *form, const char *objs, int pg, double ph)
{
	const char *f = form, *next, *o;
	char name[512], type[16], val[512], ann[64], key[80], on[64] = "", st[64];
	double x1, y1, x2, y2;
	int page, flags, aflags;
	while (form && (f = strstr(f, "\"alternativename\""))) {
		next = strstr(f + 1, "\"alternativename\"");
		o = strstr(f, "\"pageposfrom1\":");
		if (!o || (next && o > next) || sscanf(o, "\"pageposfrom1\": %d", &page) != 1 || page != pg) { f++; continue; }
		json_str(f, next, "\"fullname\"", name, sizeof name);
		json_str(f, next, "\"fieldtype\"", type, sizeof type);
		json_str(f, next, "\"value\"", val, sizeof val);
		json_str(strstr(f, "\"annotation\""), next, "\"object\"", ann, sizeof ann);
		json_str(strstr(f, "\"annotation\""), next, "\"appearancestate\"", st, sizeof st);
		o = strstr(f, "\"fieldflags\":"); flags = o ? atoi(o + 13) : 0;
		o = strstr(f, "\"annotationflags\":"); aflags = o ? atoi(o + 18) : 0;
		snprintf(key, sizeof key, "\"obj:%s\"", ann);
		if (!(o = objs ? strstr(objs, key) : NULL) || !(o = strstr(o, "\"/Rect\"")) || sscanf(o, "\"/Rect\": [ %lf , %lf , %lf , %lf", &x1, &y1, &x2, &y2) != 4) { f++; continue; }
		if ((o = strstr(f, "\"ischeckbox\": true")) && (!next || o < next)) {
			const char *n = strstr(strstr(objs, key), "\"/N\""), *k1 = n ? strstr(n + 4, "\"/") : NULL, *k2 = k1 ? strstr(k1 + 1, "\"/") : NULL;
			char a[64] = "", c[64] = "";
			if (k1) sscanf(k1 + 2, "%63[^\"]", a);
			if (k2) sscanf(k2 + 2, "%63[^\"]", c);
			snprintf(on, sizeof on, "%s", strcmp(a, "Off") ? a : c);
		}
		{
			size_t r = rec_begin(b, 59), at;
			int16_t cnt = 0;
			const char *t = !strcmp(type, "Tx") ? "Text" : !strcmp(type, "Ch") ? (flags & 131072 ? "Combo" : "List") : !strcmp(type, "Sig") ? "Signature"
				: flags & 32768 ? "Radio" : flags & 65536 ? "Push" : "Check";
			put_utf(b, name); put_utf(b, t);
			at = b->n; put(b, &cnt, 2);
			put_opt(b, "Value", val, &cnt);
			if (!strcmp(t, "Check")) { put_opt(b, "State", "Off", &cnt); put_opt(b, "State", on, &cnt); }
			memcpy(b->d + at, &cnt, 2);
			rec_end(b, r);
			r = rec_begin(b, 60); cnt = 0;
			put_utf(b, name);
			put_i32(b, x1 * 20); put_i32(b, (ph - y2) * 20); put_i32(b, x2 * 20); put_i32(b, (ph - y1) * 20);
			at = b->n; put(b, &cnt, 2);
			{ char fl[64]; snprintf(fl, sizeof fl, "%s%s%s%s", flags & 1 ? "ReadOnly " : "", flags & 2 ? "Required " : "", !strcmp(t, "Text") && flags & 4096 ? "MultiLine " : "", aflags & 2 ? "Hidden" : "");
			  put_opt(b, "Flags", fl, &cnt); }
			if (!strcmp(t, "Check")) put_opt(b, "State", on, &cnt);
			memcpy(b->d + at, &cnt, 2);
			rec_end(b, r);
			if (!strcmp(t, "Check")) { appearance(b, "Off", x2 - x1, y2 - y1); appearance(b, on, x2 - x1, y2 - y1); }
		}
		f++;
	}
}

/* One PNG + .view pair per selected page, then the ViewCallback; page numbers run on from
 * first-1 so that several input files make one document of total pages. */
IP pdf_webview(IP j, const char *file, pdfinfo_t *pi, const char *sel, const char *outbase, int first, int total)
{
	const char *argv[24];
	char fp[16], lp[16], prefix[1100], path[1100], *bbox = NULL, *page, base[1024], *s, *form, *objs = NULL, *imgs;
	int n, pg, st, flags, ip;
	view_cb cb = (view_cb)prop_ptr(j, "ViewCallback");
	void *ud = prop_ptr(j, "CallbackPointer");
	STARTPAGEOBJECT spo;
	buf_t b;
	double rr[4 * 64];
	int nr;
	char *xfdf = !strcmp(prop(j, "ApplyRedactAnnotations"), "1") && *prop(j, "AnnotationsFilename") ? read_all(prop(j, "AnnotationsFilename"), NULL) : NULL;
	snprintf(base, sizeof base, "%s", outbase);
	if ((s = strstr(base, ".emf")) && s > base) memmove(s, s + 4, strlen(s + 4) + 1);
	n = 0;
	argv[n++] = "pdftotext"; argv[n++] = "-bbox"; argv[n++] = "-enc"; argv[n++] = "UTF-8"; pw_args(j, argv, &n, 0);
	argv[n++] = file; argv[n++] = "-"; argv[n] = NULL;
	bbox = run_capture(argv, &st);
	n = 0; argv[n++] = "pdfimages"; argv[n++] = "-list"; pw_args(j, argv, &n, 0); argv[n++] = file; argv[n] = NULL;
	imgs = run_capture(argv, &st);
	n = 0; argv[n++] = "qpdf"; argv[n++] = "--json"; argv[n++] = "--json-key=acroform"; argv[n++] = file; argv[n] = NULL;
	form = run_capture(argv, &st);
	if (!form || !strstr(form, "\"hasacroform\": true")) { free(form); form = NULL; }
	else { n = 0; argv[n++] = "qpdf"; argv[n++] = "--json=2"; argv[n++] = "--json-key=qpdf"; argv[n++] = file; argv[n] = NULL; objs = run_capture(argv, &st); }
	for (pg = 1, page = bbox; pg <= pi->pages; pg++) {
		page = page ? strstr(page + 1, "<page ") : NULL;
		if (!page_selected(sel, pg)) continue;
		snprintf(fp, sizeof fp, "%d", pg); snprintf(lp, sizeof lp, "%d", pg);
		snprintf(prefix, sizeof prefix, "%s-image%05d", base, first - 1 + pg);
		n = 0;
		argv[n++] = "pdftoppm"; argv[n++] = "-png"; argv[n++] = "-singlefile"; argv[n++] = "-r"; argv[n++] = "96";
		argv[n++] = "-f"; argv[n++] = fp; argv[n++] = "-l"; argv[n++] = lp; pw_args(j, argv, &n, 0);
		argv[n++] = file; argv[n++] = prefix; argv[n] = NULL;
		if (run(NULL, argv)) { free(bbox); free(xfdf); free(form); free(objs); free(imgs); return fail(j, 5, "pdftoppm failed on page %d of %s", pg, file); }
		snprintf(path, sizeof path, "%s.png", prefix);
		memset(&b, 0, sizeof b);
		doc_prop(&b, "Title", pi->title); doc_prop(&b, "Author", pi->author); doc_prop(&b, "Subject", pi->subject);
		doc_prop(&b, "Keywords", pi->keywords); doc_prop(&b, "Creator", pi->creator); doc_prop(&b, "Producer", pi->producer);
		doc_prop(&b, "CreationDate", pi->created); doc_prop(&b, "ModDate", pi->modified);
		{ size_t r = rec_begin(&b, 89); int16_t one = 1; char no[16]; put(&b, &one, 2); put_utf(&b, "Page");
		  snprintf(no, sizeof no, "%d", first - 1 + pg); put_utf(&b, no); rec_end(&b, r); }
		nr = xfdf ? redact_rects(xfdf, pg - 1, rr, 64) : 0;
		if (nr && !redact_image(j, path, rr, nr, 96)) { free(bbox); free(xfdf); free(form); free(objs); free(imgs); free(b.d); return 0; }
		if (first - 1 + pg == 1) { outline_records(&b, j, file); attachment_records(&b, j, file); }
		flags = page && words_record(&b, page, rr, nr, pi->h[pg]) ? 1 : 0; /* bit 1 text, bit 2 image (PageCanvas.HasText/HasImage) */
		for (s = imgs; s && *s && !(flags & 2); s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) /* pdfimages -list: a row per image, its page first */
			if (sscanf(s, "%d", &ip) == 1 && ip == pg) flags |= 2;
		field_records(&b, form, objs, pg, pi->h[pg]);
		put(&b, "\xff", 1);
		snprintf(path, sizeof path, "%s-doc%05d.view", base, first - 1 + pg);
		n = write_all(path, b.d, b.n);
		free(b.d);
		if (n) { free(bbox); free(xfdf); free(form); free(objs); free(imgs); return fail(j, 5, "cannot write %s", path); }
		if (cb) {
			memset(&spo, 0, sizeof spo);
			spo.page = first - 1 + pg; spo.nPages = total;
			spo.paperW = pi->w[pg] * 20; spo.paperH = pi->h[pg] * 20; spo.flags = flags;
			spo.hidden = *pi->hidden && page_selected(pi->hidden, pg);
			if (!cb(&spo, ud)) { free(bbox); free(xfdf); free(form); free(objs); free(imgs); return fail(j, 1000, "view callback stopped the job at page %d", pg); }
		}
	}
	free(bbox); free(xfdf); free(form); free(objs); free(imgs);
	return ok(j);
}

/* A plain PDF of the text: Helvetica 11 pt, 14 pt lines, 1-inch margins, WinAnsi encoding,
 * lines wrapped at word boundaries. */
IP text_to_pdf(const char *text, const char *out, int paperW, int paperH)
{
	int W = paperW > 0 ? paperW / 20 : 595, H = paperH > 0 ? paperH / 20 : 842;
	int cols = (W - 144) / 6, rows = (H - 144) / 14, nlines = 0, npages, i, k, c, cl, sp;
	buf_t pdf = {0}, content = {0};
	char tmp[256], **lines = NULL, *cur = malloc(cols + 2);
	size_t *offs;
	const unsigned char *s = (const unsigned char *)text;
	FILE *f;
	for (cl = 0, sp = -1;;) {
		c = *s;
		if (c && c != '\n' && cl < cols) {
			s++;
			if (c == '\r') continue;
			if (c == '\t') c = ' ';
			if (c >= 0xC0 && (*s & 0xC0) == 0x80) { /* UTF-8 -> Latin-1, else '?'; other bytes stay Latin-1 */
				int cp = c < 0xE0 ? ((c & 0x1F) << 6) | (*s & 0x3F) : 0x100;
				while ((*s & 0xC0) == 0x80) s++;
				c = cp < 0x100 ? cp : '?';
			}
			if (c == ' ') sp = cl;
			cur[cl++] = c;
			continue;
		}
		k = (c && c != '\n' && sp > 0) ? sp : cl; /* wrap at the last space */
		lines = realloc(lines, (nlines + 1) * sizeof *lines);
		lines[nlines] = malloc(k + 1); memcpy(lines[nlines], cur, k); lines[nlines++][k] = 0;
		if (k < cl) { memmove(cur, cur + k + 1, cl - k - 1); cl = cl - k - 1; } else cl = 0;
		sp = -1;
		if (!c) break;
		if (c == '\n') s++;
		if (!*s && c == '\n') break;
	}
	npages = nlines ? (nlines + rows - 1) / rows : 1;
	offs = calloc(4 + 2 * npages, sizeof *offs);
	put(&pdf, "%PDF-1.4\n", 9);
	offs[1] = pdf.n; snprintf(tmp, sizeof tmp, "1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n"); put(&pdf, tmp, strlen(tmp));
	offs[2] = pdf.n; snprintf(tmp, sizeof tmp, "2 0 obj << /Type /Pages /Kids ["); put(&pdf, tmp, strlen(tmp));
	for (i = 0; i < npages; i++) { snprintf(tmp, sizeof tmp, "%d 0 R ", 4 + 2 * i); put(&pdf, tmp, strlen(tmp)); }
	snprintf(tmp, sizeof tmp, "] /Count %d >> endobj\n", npages); put(&pdf, tmp, strlen(tmp));
	offs[3] = pdf.n; snprintf(tmp, sizeof tmp, "3 0 obj << /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >> endobj\n"); put(&pdf, tmp, strlen(tmp));
	for (i = 0; i < npages; i++) {
		content.n = 0;
		snprintf(tmp, sizeof tmp, "BT /F1 11 Tf 14 TL 72 %d Td\n", H - 72 - 11); put(&content, tmp, strlen(tmp));
		for (k = i * rows; k < nlines && k < (i + 1) * rows; k++) {
			const char *l = lines[k];
			put(&content, "(", 1);
			for (; *l; l++) { if (*l == '(' || *l == ')' || *l == '\\') put(&content, "\\", 1); put(&content, l, 1); }
			put(&content, ") Tj T*\n", 8);
		}
		put(&content, "ET\n", 3);
		offs[4 + 2 * i] = pdf.n;
		snprintf(tmp, sizeof tmp, "%d 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 %d %d] /Resources << /Font << /F1 3 0 R >> >> /Contents %d 0 R >> endobj\n", 4 + 2 * i, W, H, 5 + 2 * i);
		put(&pdf, tmp, strlen(tmp));
		offs[5 + 2 * i] = pdf.n;
		snprintf(tmp, sizeof tmp, "%d 0 obj << /Length %zu >> stream\n", 5 + 2 * i, content.n); put(&pdf, tmp, strlen(tmp));
		put(&pdf, content.d, content.n); put(&pdf, "\nendstream endobj\n", 18);
	}
	{
		size_t x = pdf.n; int nobj = 4 + 2 * npages;
		snprintf(tmp, sizeof tmp, "xref\n0 %d\n0000000000 65535 f \n", nobj); put(&pdf, tmp, strlen(tmp));
		for (i = 1; i < nobj; i++) { snprintf(tmp, sizeof tmp, "%010zu 00000 n \n", offs[i]); put(&pdf, tmp, 20); }
		snprintf(tmp, sizeof tmp, "trailer << /Size %d /Root 1 0 R >>\nstartxref\n%zu\n%%%%EOF\n", nobj, x); put(&pdf, tmp, strlen(tmp));
	}
	f = fopen(out, "wb");
	i = f && fwrite(pdf.d, 1, pdf.n, f) == pdf.n;
	if (f) fclose(f);
	for (k = 0; k < nlines; k++) free(lines[k]);
	free(lines); free(cur); free(pdf.d); free(content.d); free(offs);
	return i;
}

static void put_cp(buf_t *b, unsigned cp)
{
	char u[4];
	if (cp < 0x80) { u[0] = cp; put(b, u, 1); }
	else if (cp < 0x800) { u[0] = 0xC0 | cp >> 6; u[1] = 0x80 | (cp & 0x3F); put(b, u, 2); }
	else { u[0] = 0xE0 | cp >> 12; u[1] = 0x80 | ((cp >> 6) & 0x3F); u[2] = 0x80 | (cp & 0x3F); put(b, u, 3); }
}

/* RTF to UTF-8 text: groups of destinations are skipped, \par/\line become new lines,
 * \'hh (Windows-1252, read as Latin-1) and \uN are decoded. */
char *rtf_to_text(const char *rtf)
{
	buf_t b = {0};
	const char *s = rtf;
	int depth = 0, skip = 0, uc = 1, pending = 0;
	char word[64];
	while (*s) {
		if (*s == '{') { depth++; s++; if (!skip && s[0] == '\\' && s[1] == '*') skip = depth; continue; }
		if (*s == '}') { if (skip == depth) skip = 0; depth--; s++; continue; }
		if (*s == '\r' || *s == '\n') { s++; continue; }
		if (*s != '\\') { if (pending) pending--; else if (!skip) put(&b, s, 1); s++; continue; }
		s++;
		if (*s == '\\' || *s == '{' || *s == '}') { if (!skip) put(&b, s, 1); s++; continue; }
		if (*s == '~') { if (!skip) put(&b, " ", 1); s++; continue; }
		if (*s == '\'') { unsigned v = 0; sscanf(s + 1, "%2x", &v); s += 3; if (pending) pending--; else if (!skip) put_cp(&b, v); continue; }
		if (*s == '\n' || *s == '\r') { if (!skip) put(&b, "\n", 1); s++; continue; }
		{
			int n = 0, has = 0; long arg = 0, sign = 1;
			while (((*s >= 'a' && *s <= 'z') || (*s >= 'A' && *s <= 'Z')) && n < 63) word[n++] = *s++;
			word[n] = 0;
			if (*s == '-') { sign = -1; s++; }
			while (*s >= '0' && *s <= '9') { arg = arg * 10 + (*s++ - '0'); has = 1; }
			arg *= sign;
			if (*s == ' ') s++;
			if (!n) { s++; continue; }
			if (!strcmp(word, "fonttbl") || !strcmp(word, "colortbl") || !strcmp(word, "stylesheet") || !strcmp(word, "info") ||
			    !strcmp(word, "pict") || !strcmp(word, "header") || !strcmp(word, "footer") || !strcmp(word, "object")) { if (!skip) skip = depth; continue; }
			if (skip) continue;
			if (!strcmp(word, "par") || !strcmp(word, "line") || !strcmp(word, "sect") || !strcmp(word, "page")) put(&b, "\n", 1);
			else if (!strcmp(word, "tab") || !strcmp(word, "cell")) put(&b, "\t", 1);
			else if (!strcmp(word, "row")) put(&b, "\n", 1);
			else if (!strcmp(word, "uc") && has) uc = arg;
			else if (!strcmp(word, "u") && has) { put_cp(&b, arg < 0 ? arg + 65536 : arg); pending = uc; }
		}
	}
	put(&b, "", 1);
	return b.d;
}

/* Redaction rectangles of one page (0-based) from XFDF <redact page=".." rect="x1,y1,x2,y2">,
 * in PDF points with the origin at the bottom left. */
int redact_rects(const char *xfdf, int page0, double *r, int max)
{
	const char *s = xfdf, *e, *a;
	int n = 0, pg;
	while (xfdf && n < max && (s = strstr(s, "<redact"))) {
		e = strchr(s, '>');
		pg = (a = strstr(s, "page=\"")) && (!e || a < e) ? atoi(a + 6) : 0;
		if (pg == page0 && (a = strstr(s, "rect=\"")) && (!e || a < e) &&
		    sscanf(a + 6, "%lf,%lf,%lf,%lf", &r[4 * n], &r[4 * n + 1], &r[4 * n + 2], &r[4 * n + 3]) == 4) n++;
		s++;
	}
	return n;
}

/* Paints the rectangles black into an image of dpi resolution (imagemagick). */
IP redact_image(IP j, const char *img, const double *r, int n, double dpi)
{
	const char *argv[8 + 2 * 64];
	char draw[64][128], *out;
	int k = 0, i, st;
	double h;
	argv[0] = "identify"; argv[1] = "-format"; argv[2] = "%h"; argv[3] = img; argv[4] = NULL;
	out = run_capture(argv, &st); h = atof(out); free(out);
	argv[k++] = "mogrify"; argv[k++] = "-fill"; argv[k++] = "black";
	for (i = 0; i < n && i < 64; i++) {
		snprintf(draw[i], sizeof draw[i], "rectangle %.0f,%.0f %.0f,%.0f", r[4 * i] * dpi / 72, h - r[4 * i + 3] * dpi / 72,
		         r[4 * i + 2] * dpi / 72, h - r[4 * i + 1] * dpi / 72);
		argv[k++] = "-draw"; argv[k++] = draw[i];
	}
	argv[k++] = img; argv[k] = NULL;
	return n == 0 || run(NULL, argv) == 0 ? 1 : fail(j, 5, "imagemagick could not apply the redactions");
}

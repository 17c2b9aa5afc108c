/* Stand-in for the PDF toolbox engine module (cibpdf64.dll / cibpdf32.dll, loaded by 003
 * AlvavexPdfToolboxInterface): opens and checks PDFs (pages, sizes, info, encryption,
 * permissions, passwords), makes the viewer's WebView pages, renders pages to TIFF/PNG/JPEG
 * through the memory callback, joins PDFs, merges form values, lays stationery under pages,
 * applies redactions and prints to the printer stand-in. The work is handed on to poppler-utils, qpdf and imagemagick. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <ctype.h>

#define MAXIN 64

/* InputFilename: ["{pages};"] file [";" ["{pages};"] file ...], with '\\' and '\;' escaped; sel[i]
 * is the page selection before file i ("" when none). */
static int inputs(IP j, char sel[][256], char **files)
{
	const char *v = prop(j, "InputFilename"), *e;
	char *cur = malloc(strlen(v) + 1);
	int n = 0, k = 0;
	for (sel[0][0] = 0;; v++) {
		if (!k && *v == '{' && n < MAXIN && (e = strstr(v, "};"))) { snprintf(sel[n], 256, "%.*s", (int)(e - v - 1), v + 1); v = e + 1; continue; }
		if (*v == '\\' && (v[1] == '\\' || v[1] == ';')) { cur[k++] = *++v == ';' ? ';' : '/'; continue; }
		if (*v && *v != ';') { cur[k++] = *v == '\\' ? '/' : *v; continue; }
		cur[k] = 0;
		if (k && n < MAXIN) { files[n++] = strdup(cur); if (n < MAXIN) sel[n][0] = 0; }
		k = 0;
		if (!*v) break;
	}
	free(cur);
	return n;
}

static void results(IP j, pdfinfo_t *pi)
{
	put_prop(j, "PdfEncryptionLevel", !pi->encrypted ? "" : pi->r >= 5 ? "256" : pi->r >= 3 ? "128" : "40");
	put_prop(j, "PdfEncryptionAlgorithm", pi->encrypted ? pi->algo : "");
	put_prop(j, "PdfPermissionModify", !pi->encrypted ? "" : pi->p & 8 ? "1" : "0");
	put_prop(j, "PdfPermissionCopy", !pi->encrypted ? "" : pi->p & 16 ? "1" : "0");
	put_prop(j, "PdfPermissionAssemble", !pi->encrypted ? "" : pi->p & 1024 ? "1" : "0");
}

/* One decrypted PDF of all inputs and selected pages (qpdf), for merge, save and print. */
static const char *one_pdf(IP j, char **files, int n, char sel[][256])
{
	const char *argv[MAXIN * 2 + 16], *out = tmp_file(j, ".pdf");
	int k = 0, i;
	argv[k++] = "qpdf"; argv[k++] = "--decrypt"; argv[k++] = "--empty"; argv[k++] = "--pages";
	for (i = 0; i < n; i++) { argv[k++] = files[i]; pw_args(j, argv, &k, 1); argv[k++] = *sel[i] ? sel[i] : "1-z"; }
	argv[k++] = "--"; argv[k++] = out; argv[k] = NULL;
	if (!out || qpdf_failed(run(NULL, argv))) { fail(j, 5, "qpdf could not assemble the PDF"); return NULL; }
	return out;
}

/* Stationery, BackgroundFilename "{2,5;0;7};paper.pdf[;{...};other.pdf]": page i of the paper lies
 * under the document pages of the i-th group ("0": none), through one qpdf --underlay run per
 * group (qpdf takes one underlay a run); NULL when qpdf fails. */
static const char *underlay(IP j, const char *pdf)
{
	char *bg = strdup(prop(j, "BackgroundFilename")), *s = bg, *paper, *grp, *end, *next, *save, to[48], rep[48];
	const char *argv[12], *out;
	int g;
	while (pdf && *s == '{' && (end = strstr(s, "};"))) {
		*end = 0;
		if ((next = strstr(end + 2, ";{"))) *next = 0;
		paper = unix_path(end + 2);
		for (g = 1, grp = strtok_r(s + 1, ";", &save); pdf && grp; grp = strtok_r(NULL, ";", &save), g++)
			if (strcmp(grp, "0")) {
				snprintf(to, sizeof to, "--to=%s", grp); snprintf(rep, sizeof rep, "--repeat=%d", g);
				out = tmp_file(j, ".pdf");
				argv[0] = "qpdf"; argv[1] = pdf; argv[2] = out; argv[3] = "--underlay"; argv[4] = paper;
				argv[5] = to; argv[6] = "--from="; argv[7] = rep; argv[8] = "--"; argv[9] = NULL;
				pdf = out && !qpdf_failed(run(NULL, argv)) ? out : (fail(j, 5, "qpdf could not lay %s under pages %s", paper, grp), NULL);
			}
		free(paper);
		if (!next) break;
		s = next + 1;
	}
	free(bg);
	return pdf;
}

/* The top-level pairs of the JSON dictionary at value other than those named in skip, copied as
 * they are, each after ", ". */
static void copy_pairs(FILE *f, const char *value, const char *skip)
{
	const char *v, *item;
	int depth = 0, str = 0;
	for (v = item = strchr(value, '{'); *v; v++) {
		if (str) { if (*v == '\\') v++; else if (*v == '"') str = 0; continue; }
		if (*v == '"') str = 1;
		else if (*v == '{' || *v == '[') { if (depth++ == 0) item = v + 1; }
		else if ((*v == ',' && depth == 1) || ((*v == '}' || *v == ']') && --depth == 0)) {
			while (*item == ' ' || *item == '\n') item++;
			if (v > item && !memmem(skip, strlen(skip), item, strcspn(item + 1, "\"") + 2)) fprintf(f, ", %.*s", (int)(v - item), item);
			item = v + 1;
			if (depth == 0) break;
		}
	}
}

/* pdf updated by qpdf from the JSON file upd: a new temporary file, NULL on failure */
static const char *update_from_json(IP j, const char *pdf, const char *upd)
{
	const char *argv[5], *out = tmp_file(j, ".pdf");
	char u[600];
	snprintf(u, sizeof u, "--update-from-json=%s", upd);
	argv[0] = "qpdf"; argv[1] = pdf; argv[2] = out; argv[3] = u; argv[4] = NULL;
	return qpdf_failed(run(NULL, argv)) ? NULL : out;
}

/* Form values (FieldValue.<name>, empty ones too) go into the fields' /V through qpdf's JSON
 * update; a button's widget gets the value as /AS where its /AP has that state, else /Off. */
static const char *fill_fields(IP j, const char *pdf)
{
	const char *argv[12], *upd, *out;
	char *json, *all, *s, *obj, num[32], key[48], name[512], *fv, *unset = (char *)prop(j, "");
	FILE *f;
	int st, k = 0, any = 0;
	argv[k++] = "qpdf"; argv[k++] = "--json"; argv[k++] = "--json-key=acroform"; argv[k++] = pdf; argv[k] = NULL;
	json = run_capture(argv, &st);
	k = 0; argv[k++] = "qpdf"; argv[k++] = "--json=2"; argv[k++] = "--json-key=qpdf"; argv[k++] = pdf; argv[k] = NULL;
	all = run_capture(argv, &st);
	if (!(upd = tmp_file(j, ".json")) || !(f = fopen(upd, "w"))) { free(json); free(all); return pdf; }
	fprintf(f, "{\"qpdf\": [{\"jsonversion\": 2, \"pushedinheritedpageresources\": false, \"calledgetallpages\": false, \"maxobjectid\": 0}, {");
	for (s = json; (s = strstr(s, "\"fullname\": \"")); ) {
		s += 13;
		snprintf(name, sizeof name, "FieldValue.%.*s", (int)strcspn(s, "\""), s);
		fv = (char *)prop(j, name);
		if (fv == unset || !(obj = strstr(s, "\"object\": \""))) continue; /* prop answers every unset name with one "" */
		snprintf(num, sizeof num, "%.*s", (int)strcspn(obj + 11, "\""), obj + 11);
		/* the field object's own dictionary, with /V replaced */
		snprintf(key, sizeof key, "\"obj:%s\": {", num);
		if ((obj = strstr(all, key)) && (obj = strstr(obj, "\"value\": {"))) {
			char *v, *item, wkey[48] = "", *w, as[520] = "";
			/* a button's value is a name (its state), any other a string */
			int btn = 0;
			for (item = json; (item = strstr(item, "\"fieldtype\": \"")) && item < s; item++) btn = !strncmp(item + 14, "/Btn", 4);
			if (btn && !*fv) fv = "Off";
			for (item = json; btn && (item = strstr(item, "\"annotation\": {")) && item < s; item++) /* the widget, listed before fullname */
				snprintf(wkey, sizeof wkey, "\"obj:%.*s\": {", (int)strcspn(strstr(item, "\"object\": \"") + 11, "\""), strstr(item, "\"object\": \"") + 11);
			if (*wkey && (w = strstr(all, wkey)) && (w = strstr(w, "\"value\": {"))) {
				char *ap = strstr(w, "\"/N\": {"), state[520];
				snprintf(state, sizeof state, "\"/%s\":", fv);
				snprintf(as, sizeof as, "\"/AS\": \"/%s\"", ap && strstr(ap, state) && strstr(ap, state) < strchr(ap + 7, '}') ? fv : "Off");
				if (strcmp(wkey + 1, key + 1)) { fprintf(f, "%s%s\"value\": {%s", any++ ? ", " : "", wkey, as); copy_pairs(f, w, "\"/AS\""); fprintf(f, "}}"); *as = 0; }
			}
			fprintf(f, "%s\"obj:%s\": {\"value\": {%s%s\"/V\": \"%s", any++ ? ", " : "", num, as, *as ? ", " : "", btn ? "/" : "u:");
			for (v = fv; *v; v++) fprintf(f, *v == '"' || *v == '\\' ? "\\%c" : "%c", *v);
			fprintf(f, "\"");
			/* the other top-level pairs of the field dictionary, copied as they are */
			copy_pairs(f, obj, "\"/V\" \"/AS\"");
			fprintf(f, "}}");
		}
	}
	fprintf(f, "}]}\n");
	fclose(f);
	free(json); free(all);
	if (!any) return pdf;
	return (out = update_from_json(j, pdf, upd)) ? out : pdf;
}

static IP render_images(IP j, const char *file, const char *sel, pdfinfo_t *pi, const char *fmt)
{
	const char *argv[32], *out = tmp_file(j, strcmp(fmt, "FormatTiff") ? ".img" : ".tif");
	char res[16], fp[16], prefix[600], page[620];
	const char *pages[4096];
	int n, pg, np = 0;
	snprintf(res, sizeof res, "%d", prop_int(j, "TiffResolution", 150));
	for (pg = 1; pg <= pi->pages && np < 4096; pg++) {
		if (!page_selected(sel, pg)) continue;
		snprintf(fp, sizeof fp, "%d", pg);
		snprintf(prefix, sizeof prefix, "%s-%d", out, pg);
		n = 0;
		argv[n++] = "pdftoppm"; argv[n++] = !strcmp(fmt, "FormatTiff") ? "-tiff" : !strcmp(fmt, "FormatPng") ? "-png" : "-jpeg";
		if (!strcmp(fmt, "FormatTiff")) { argv[n++] = "-tiffcompression"; argv[n++] = "lzw"; }
		argv[n++] = "-singlefile"; argv[n++] = "-r"; argv[n++] = res; argv[n++] = "-f"; argv[n++] = fp; argv[n++] = "-l"; argv[n++] = fp;
		pw_args(j, argv, &n, 0); argv[n++] = file; argv[n++] = prefix; argv[n] = NULL;
		if (run(NULL, argv)) return fail(j, 5, "pdftoppm failed on page %d", pg);
		snprintf(page, sizeof page, "%s.%s", prefix, !strcmp(fmt, "FormatTiff") ? "tif" : !strcmp(fmt, "FormatPng") ? "png" : "jpg");
		pages[np++] = strdup(page);
		if (strcmp(fmt, "FormatTiff")) break; /* PNG and JPEG hold one page */
	}
	if (!np) return fail(j, 87, "no page selected");
	if (np == 1) rename(pages[0], out);
	else {
		const char **a = malloc((np + 3) * sizeof *a);
		a[0] = "convert"; memcpy(a + 1, pages, np * sizeof *a); a[np + 1] = out; a[np + 2] = NULL;
		n = run(NULL, a);
		free(a);
		if (n) return fail(j, 5, "imagemagick could not join the TIFF pages");
	}
	for (n = 0; n < np; n++) { unlink(pages[n]); free((char *)pages[n]); }
	return send_memory(j, out);
}

/* AnnotationsFilename: a file (XFDF in the caller's memory, "#;address#length", became one when
 * the property was set). */
static char *xfdf_prop(IP j)
{
	const char *v = prop(j, "AnnotationsFilename");
	return *v ? read_all(v, NULL) : NULL;
}

/* ApplyRedactAnnotations: each page with redact rectangles is replaced by a 150 dpi image of it
 * with the rectangles painted black, so no text or graphics under them is left. */
static const char *redact_pdf(IP j, const char *pdf, int pages)
{
	char *xfdf = xfdf_prop(j), fp[16], prefix[600], png[620];
	const char *argv[2 * 4096 + 8], *img[4096];
	double rr[4 * 64];
	int pg, nr, k, n = 0;
	for (pg = 1; xfdf && pg <= pages && pg <= 4096; pg++) {
		img[pg - 1] = NULL;
		if (!(nr = redact_rects(xfdf, pg - 1, rr, 64))) continue;
		snprintf(fp, sizeof fp, "%d", pg);
		snprintf(prefix, sizeof prefix, "%s", tmp_file(j, ""));
		k = 0; argv[k++] = "pdftoppm"; argv[k++] = "-png"; argv[k++] = "-singlefile"; argv[k++] = "-r"; argv[k++] = "150";
		argv[k++] = "-f"; argv[k++] = fp; argv[k++] = "-l"; argv[k++] = fp; argv[k++] = pdf; argv[k++] = prefix; argv[k] = NULL;
		snprintf(png, sizeof png, "%s.png", prefix);
		if (run(NULL, argv) || !redact_image(j, png, rr, nr, 150)) { free(xfdf); return NULL; }
		img[pg - 1] = strdup(tmp_file(j, ".pdf"));
		k = 0; argv[k++] = "img2pdf"; argv[k++] = "--imgsize"; argv[k++] = "150dpi"; argv[k++] = png; argv[k++] = "-o"; argv[k++] = img[pg - 1]; argv[k] = NULL;
		if (run(NULL, argv)) { free(xfdf); return fail(j, 5, "img2pdf failed on page %d", pg), NULL; }
		unlink(png); n++;
	}
	free(xfdf);
	if (!n) return pdf;
	k = 0; argv[k++] = "qpdf"; argv[k++] = "--empty"; argv[k++] = "--pages";
	for (pg = 1; pg <= pages && pg <= 4096; pg++) {
		static __thread char no[4096][12];
		snprintf(no[pg - 1], sizeof no[0], "%d", pg);
		argv[k++] = img[pg - 1] ? img[pg - 1] : pdf; argv[k++] = img[pg - 1] ? "1" : no[pg - 1];
	}
	argv[k++] = "--"; argv[k++] = tmp_file(j, ".pdf"); argv[k] = NULL;
	return qpdf_failed(run(NULL, argv)) ? (fail(j, 5, "qpdf could not assemble the redacted PDF"), NULL) : argv[k - 1];
}

/* Value of attribute a of the XFDF element starting at e (up to its '>'), "" if none. */
static void xattr(const char *e, const char *a, char *out, size_t max)
{
	char key[40];
	const char *end = strchr(e, '>'), *v;
	snprintf(key, sizeof key, " %s=\"", a);
	out[0] = 0;
	if ((v = strstr(e, key)) && (!end || v < end)) snprintf(out, max, "%.*s", (int)strcspn(v + strlen(key), "\""), v + strlen(key));
}

/* AnnotationsFilename (XFDF) without redaction: the annotations become PDF annotations of their
 * pages (square, circle, line, ink, free text, stamp; rectangle, colour, width, line ends, ink
 * paths), added through qpdf's JSON update; poppler draws them without appearance streams. */
static const char *annots_pdf(IP j, const char *pdf)
{
	static const char *types[][2] = { { "square", "Square" }, { "circle", "Circle" }, { "line", "Line" }, { "ink", "Ink" },
		{ "freetext", "FreeText" }, { "stamp", "Stamp" }, { NULL, NULL } };
	char *xfdf = xfdf_prop(j), *json, *e, v[4096], col[16], *pg_refs[4096], **adds;
	const char *argv[8], *upd, *out, *o;
	int st, maxid, npages = 0, t, k, page, *apage, n = 0, i;
	FILE *f;
	if (!xfdf || !strstr(xfdf, "<annots")) { free(xfdf); return pdf; }
	argv[0] = "qpdf"; argv[1] = "--json=2"; argv[2] = "--json-key=pages"; argv[3] = "--json-key=qpdf"; argv[4] = pdf; argv[5] = NULL;
	json = run_capture(argv, &st);
	o = strstr(json, "\"maxobjectid\":"); maxid = o ? atoi(o + 14) : 0;
	/* each page's own "object" (qpdf indents a page's keys by 6; those of its images lie deeper) */
	for (o = strstr(json, "\"pages\""); o && (o = strstr(o, "\n      \"object\": \"")) && npages < 4096 && o < strstr(json, "\"qpdf\""); o++)
		pg_refs[npages++] = strndup(o + 18, strcspn(o + 18, "\""));
	adds = calloc(1024, sizeof *adds); apage = calloc(1024, sizeof *apage);
	for (e = strstr(xfdf, "<annots"); e && n < 1024 && (e = strchr(e + 1, '<')) && strncmp(e, "</annots", 8); ) {
		for (t = 0; types[t][0] && (strncmp(e + 1, types[t][0], strlen(types[t][0])) || isalpha((unsigned char)e[1 + strlen(types[t][0])])); t++);
		if (!types[t][0]) continue;
		xattr(e, "page", v, sizeof v); page = atoi(v);
		if (page < 0 || page >= npages) continue;
		adds[n] = malloc(16384); apage[n] = page;
		xattr(e, "rect", v, sizeof v);
		k = snprintf(adds[n], 16384, "{\"/Type\": \"/Annot\", \"/Subtype\": \"/%s\", \"/P\": \"%s\", \"/Rect\": [%s]", types[t][1], pg_refs[page], v);
		xattr(e, "name", v, sizeof v); k += snprintf(adds[n] + k, 16384 - k, ", \"/NM\": \"u:%s\"", v);
		xattr(e, "color", col, sizeof col);
		if (strlen(col) == 7) { unsigned c = strtoul(col + 1, NULL, 16); k += snprintf(adds[n] + k, 16384 - k, ", \"/C\": [%.3f, %.3f, %.3f]", (c >> 16) / 255.0, (c >> 8 & 255) / 255.0, (c & 255) / 255.0); }
		xattr(e, "width", v, sizeof v); if (*v) k += snprintf(adds[n] + k, 16384 - k, ", \"/BS\": {\"/W\": %s}", v);
		if (t == 2) { char s2[64], e2[64]; xattr(e, "start", s2, sizeof s2); xattr(e, "end", e2, sizeof e2); k += snprintf(adds[n] + k, 16384 - k, ", \"/L\": [%s, %s]", s2, e2); }
		if (t == 3) { /* <gesture>x,y;x,y...</gesture> */
			const char *g = e, *close = strstr(e, "</ink>");
			k += snprintf(adds[n] + k, 16384 - k, ", \"/InkList\": [");
			for (i = 0; (g = strstr(g, "<gesture>")) && (!close || g < close) && k < 16000; i++) {
				g += 9; k += snprintf(adds[n] + k, 16384 - k, "%s[", i ? ", " : "");
				for (; *g && *g != '<' && k < 16000; g++) adds[n][k++] = *g == ';' || *g == ',' ? ',' : *g;
				if (adds[n][k - 1] == ',') k--;
				k += snprintf(adds[n] + k, 16384 - k, "]");
			}
			k += snprintf(adds[n] + k, 16384 - k, "]");
		}
		snprintf(adds[n] + k, 16384 - k, "}");
		n++;
	}
	out = pdf;
	if (n && (upd = tmp_file(j, ".json")) && (f = fopen(upd, "w"))) {
		fprintf(f, "{\"qpdf\": [{\"jsonversion\": 2, \"pushedinheritedpageresources\": false, \"calledgetallpages\": false, \"maxobjectid\": %d}, {", maxid + n);
		for (i = 0; i < n; i++) fprintf(f, "%s\"obj:%d 0 R\": {\"value\": %s}", i ? ", " : "", maxid + 1 + i, adds[i]);
		for (page = 0; page < npages; page++) { /* each page gets /Annots: its own plus the new ones */
			char key[48], *pv, *q;
			int any = 0;
			for (i = 0; i < n && apage[i] != page; i++);
			if (i == n) continue;
			snprintf(key, sizeof key, "\"obj:%s\": {", pg_refs[page]);
			if (!(pv = strstr(json, key)) || !(pv = strstr(pv, "\"value\": {"))) continue;
			fprintf(f, ", \"obj:%s\": {\"value\": {\"/Annots\": [", pg_refs[page]);
			for (i = 0; i < n; i++) if (apage[i] == page) fprintf(f, "%s\"%d 0 R\"", any++ ? ", " : "", maxid + 1 + i);
			if ((q = strstr(pv, "\"/Annots\": [")) && q < strstr(pv, "\n      },") ) /* existing annotations stay */
				for (q += 12; *q && *q != ']'; q++) if (*q == '"') { fprintf(f, ", \"%.*s\"", (int)strcspn(q + 1, "\""), q + 1); q += strcspn(q + 1, "\"") + 1; }
			fprintf(f, "]");
			/* the page's other entries as they are */
			copy_pairs(f, pv, "\"/Annots\"");
			fprintf(f, "}}");
		}
		fprintf(f, "}]}\n");
		fclose(f);
		if (!(out = update_from_json(j, pdf, upd))) fail(j, 5, "qpdf could not add the annotations");
	}
	for (i = 0; i < n; i++) free(adds[i]);
	for (i = 0; i < npages; i++) free(pg_refs[i]);
	free(adds); free(apage); free(json); free(xfdf);
	return out;
}

/* HiddenPages ("2;5") is kept in the document information as /HiddenPages, which pdf_open reads
 * back; qpdf's JSON update of the trailer. */
static const char *hide_pages(IP j, const char *pdf)
{
	const char *argv[5], *upd;
	char *json, *t;
	FILE *f;
	int st;
	argv[0] = "qpdf"; argv[1] = "--json=2"; argv[2] = "--json-key=qpdf"; argv[3] = pdf; argv[4] = NULL;
	json = run_capture(argv, &st);
	if (!(t = strstr(json, "\"trailer\": {")) || !(t = strstr(t, "\"value\": {")) || !(upd = tmp_file(j, ".json")) || !(f = fopen(upd, "w"))) { free(json); return NULL; }
	fprintf(f, "{\"qpdf\": [{\"jsonversion\": 2, \"pushedinheritedpageresources\": false, \"calledgetallpages\": false, \"maxobjectid\": 0}, "
		"{\"trailer\": {\"value\": {\"/Info\": {\"/HiddenPages\": \"u:%s\"}", prop(j, "HiddenPages"));
	copy_pairs(f, t, "\"/Info\"");
	fprintf(f, "}}}]}\n");
	fclose(f);
	free(json);
	return update_from_json(j, pdf, upd);
}

static IP join(IP j)
{
	char sel[MAXIN][256], *files[MAXIN];
	const char *fmt = prop(j, "OutputFormat"), *pdf, *dst;
	pdfinfo_t pi[MAXIN];
	int n = inputs(j, sel, files), i, total = 0, first = 1, opened = 0, kept = 0, pg;
	IP r = 1;
	if (!n) return fail(j, 2, "InputFilename not set");
	for (i = 0; i < n && r; i++, opened++) { /* kept: the pages of the saved PDF */
		r = pdf_open(j, files[i], &pi[i]); total += pi[i].pages;
		for (pg = 1; r && pg <= pi[i].pages; pg++) kept += page_selected(sel[i], pg);
	}
	if (r) { char t[16]; results(j, &pi[0]); snprintf(t, sizeof t, "%d", total); put_prop(j, "PageCount", t); }
	if (r && (!strcmp(fmt, "FormatWebview") || !strcmp(fmt, "FormatView"))) {
		dst = *prop(j, "OutputFilename") ? prop(j, "OutputFilename") : prop(j, "MetaFilename");
		if (!*dst) r = fail(j, 87, "OutputFilename not set");
		for (i = 0; r && i < n; first += pi[i++].pages) {
			char *d = unix_path(dst);
			r = pdf_webview(j, files[i], &pi[i], n == 1 ? sel[0] : "", d, first, total);
			free(d);
		}
	}
	else if (r && (!strcmp(fmt, "FormatTiff") || !strcmp(fmt, "FormatPng") || !strcmp(fmt, "FormatJpeg")))
		r = render_images(j, files[0], sel[0], &pi[0], fmt);
	/* without OutputFormat a join with an output writes a PDF (the viewer's save) */
	else if (r && (!strcmp(fmt, "FormatPdf") || !strcmp(fmt, "FormatPrinter") ||
		(!*fmt && (*prop(j, "OutputFilename") || prop_ptr(j, "MemoryOutputCallback"))))) {
		if (!(pdf = one_pdf(j, files, n, sel))) r = 0;
		else {
			pdf = fill_fields(j, pdf);
			if (*prop(j, "BackgroundFilename") && !(pdf = underlay(j, pdf))) r = 0;
			else if (!strcmp(prop(j, "ApplyRedactAnnotations"), "1") ? !(pdf = redact_pdf(j, pdf, kept)) : *prop(j, "AnnotationsFilename") && !(pdf = annots_pdf(j, pdf))) r = 0;
			else if (*prop(j, "HiddenPages") && !(pdf = hide_pages(j, pdf))) r = fail(j, 5, "qpdf could not keep the hidden pages");
		}
		if (r && pdf) {
			if (*prop(j, "PageRotation")) { /* "degrees" for all pages, or "page,degrees;page,degrees..." */
				const char *argv[MAXIN + 4], *rot = tmp_file(j, ".pdf"), *v = prop(j, "PageRotation");
				static __thread char a[MAXIN][40];
				int k = 0, pg, deg;
				argv[k++] = "qpdf"; argv[k++] = pdf; argv[k++] = rot;
				if (!strchr(v, ',')) { snprintf(a[0], sizeof a[0], "--rotate=+%d", (atoi(v) % 360 + 360) % 360); argv[k++] = a[0]; }
				else for (; k < MAXIN && sscanf(v, "%d,%d", &pg, &deg) == 2; v = strchr(v, ';') ? strchr(v, ';') + 1 : "") {
					snprintf(a[k], sizeof a[k], "--rotate=+%d:%d", (deg % 360 + 360) % 360, pg); argv[k] = a[k]; k++;
				}
				argv[k] = NULL;
				if (!qpdf_failed(run(NULL, argv))) pdf = rot;
			}
			if (!strcmp(fmt, "FormatPrinter")) r = spool(j, pdf);
			else {
				if (*prop(j, "OutputFilename")) {
					char *o = unix_path(prop(j, "OutputFilename"));
					if (copy_file(pdf, o)) r = fail(j, 5, "cannot write %s", o);
					free(o);
				}
				if (r && prop_ptr(j, "MemoryOutputCallback")) r = send_memory(j, pdf);
			}
		}
	}
	for (i = 0; i < opened; i++) pdf_close(&pi[i]);
	for (i = 0; i < n; i++) free(files[i]);
	return r ? ok(j) : 0;
}

BASE_EXPORTS(AlvavexPdf)
JOB_EXPORTS(AlvavexPdf)
EXPORT IP AlvavexPdfJoin(void) { return join(0); }
EXPORT IP AlvavexPdfConcat(void) { return join(0); }
EXPORT IP AlvavexPdfMerge(void) { return join(0); }
EXPORT IP AlvavexPdfShowPrintDialog(IP *btn) { if (btn) *btn = 1; return 1; }
EXPORT IP AlvavexPdfJobJoin(IP j) { return job_ok(j) && join(j); }
EXPORT IP AlvavexPdfJobMerge(IP j) { return job_ok(j) && join(j); }
EXPORT IP AlvavexPdfJobShowPrintDialog(IP j, IP *btn) { if (btn) *btn = 1; return 1; }

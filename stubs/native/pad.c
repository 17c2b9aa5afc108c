/* Stand-in for the signature pad driver (cibpad64.dll / cibpad32.dll, loaded by 003
 * AlvavexPadInterface): a device, so a plain stand-in. A pad is present when $COMOD_PAD names a
 * readable pen-input file ("x y" points per line, an empty line between strokes); StartSignature
 * captures that input, GetBioData hands it back, SaveTiff/SaveDib draw it (imagemagick) and
 * AddSignature stamps the strokes into the PDF page and rectangle given (qpdf --overlay) and
 * records the signature (/Type /Sig: signer, reason, time) as the value of the signature field
 * named by DigSigFieldName (UseDigSig) or of a new one named after the signer (jq edits qpdf's JSON).
 * Signature fields (/FT /Sig) are counted and described from qpdf's JSON. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct { char *PadId, *TempPath, *FileName, *BioData, *Reason, *Name; int32_t PageNr, x, y, w, h; } sig_info;

static char *bio;          /* captured strokes: "x,y x,y;x,y ..." */
static int inited;

static const char *input(void) { const char *p = getenv("COMOD_PAD"); return p && *p ? p : NULL; }
static int present(void) { FILE *f = input() ? fopen(input(), "r") : NULL; if (f) fclose(f); return f != NULL; }

static IP available(IP j) { return present() ? ok(j) : fail(j, 21, "no signature pad (COMOD_PAD names no pen-input file)"); }
static IP init(IP j) { if (!available(j)) return 0; inited = 1; return 1; }

static IP start(IP j)
{
	char *d, *s, *o;
	double x, y;
	int first = 1;
	if (!inited && !init(j)) return 0;
	if (!(d = read_all(input(), NULL))) return fail(j, 2, "cannot read %s", input());
	free(bio);
	o = bio = calloc(strlen(d) * 2 + 2, 1);
	for (s = d; s; s = strchr(s, '\n') ? strchr(s, '\n') + 1 : NULL) {
		if (sscanf(s, "%lf%*[ ,;]%lf", &x, &y) != 2) { if (!first) o += sprintf(o, ";"); first = 1; continue; }
		o += sprintf(o, "%s%.0f,%.0f", first ? "" : " ", x, y);
		first = 0;
	}
	free(d);
	put_prop(j, "SensorTouched", *bio ? "1" : "0");
	put_prop(0, "SensorTouched", *bio ? "1" : "0");
	return ok(j);
}

static void bounds(double *minx, double *miny, double *maxx, double *maxy)
{
	const char *s = bio ? bio : "";
	double x, y;
	int n;
	*minx = *miny = 1e9; *maxx = *maxy = -1e9;
	while (sscanf(s, "%lf,%lf%n", &x, &y, &n) == 2) {
		*minx = x < *minx ? x : *minx; *miny = y < *miny ? y : *miny;
		*maxx = x > *maxx ? x : *maxx; *maxy = y > *maxy ? y : *maxy;
		s += n; while (*s == ' ' || *s == ';') s++;
	}
}

static IP save_image(IP j, const char *file, const char *type)
{
	char size[32], dst[1100], *cmd, *poly, *s;
	const char *argv[512];
	int n = 0, k = 0;
	double a, b, c, d;
	if (!bio || !*bio) return fail(j, 87, "no signature captured");
	bounds(&a, &b, &c, &d);
	snprintf(size, sizeof size, "%.0fx%.0f", c + 10, d + 10);
	snprintf(dst, sizeof dst, "%s:%s", type, file);
	argv[n++] = "convert"; argv[n++] = "-size"; argv[n++] = size; argv[n++] = "xc:white"; argv[n++] = "-fill"; argv[n++] = "none";
	argv[n++] = "-stroke"; argv[n++] = "black"; argv[n++] = "-strokewidth"; argv[n++] = "2";
	cmd = strdup(bio);
	for (s = strtok(cmd, ";"); s && n < 500; s = strtok(NULL, ";")) {
		poly = malloc(strlen(s) + 10); sprintf(poly, "polyline %s", s);
		argv[n++] = "-draw"; argv[n++] = poly; k++;
	}
	argv[n++] = dst; argv[n] = NULL;
	n = run(NULL, argv);
	for (; k > 0; k--) free((char *)argv[10 + 2 * k - 1]);
	free(cmd);
	return n ? fail(j, 5, "imagemagick could not write %s", file) : ok(j);
}

static IP bio_data(IP j, char *buf, IP *len)
{
	size_t n = bio ? strlen(bio) + 1 : 0;
	if (!len) return fail(j, 87, "length pointer missing");
	if (!buf) { *len = n; return 1; }
	if ((size_t)*len < n) { *len = n; return fail(j, 47, "buffer too small"); }
	if (n) memcpy(buf, bio, n); else if (*len) *buf = 0;
	return 1;
}

/* qpdf JSON (--json-key=qpdf --json-key=pages) to an update: the /Sig value into the field $field,
 * or a new field widget ($name, $rect on page $p) in the page's /Annots and the form's /Fields. */
static const char sig_jq[] =
	"def add($w): .[\"/Fields\"] = ((.[\"/Fields\"] // []) + [$w]) | .[\"/SigFlags\"] = 3;"
	".qpdf[1] as $o | (.pages[$p - 1].object) as $pg | $o.trailer.value[\"/Root\"] as $root | (.qpdf[0].maxobjectid + 1) as $n"
	" | \"\\($n) 0 R\" as $sig | \"\\($n + 1) 0 R\" as $w | $o[\"obj:\" + $root].value[\"/AcroForm\"] as $af"
	" | ($o | to_entries | map(select($field != \"\" and .value.value[\"/FT\"] == \"/Sig\" and .value.value[\"/T\"] == \"u:\" + $field)) | .[0].key) as $old"
	" | {qpdf: [{jsonversion: 2, pushedinheritedpageresources: false, calledgetallpages: false, maxobjectid: ($n + 1)},"
	" {(\"obj:\" + $sig): {value: {\"/Type\": \"/Sig\", \"/Filter\": \"/Adobe.PPKLite\", \"/Name\": (\"u:\" + $name), \"/Reason\": (\"u:\" + $reason), \"/M\": (\"u:\" + $date)}}}"
	" + if $old then {($old): {value: ($o[$old].value + {\"/V\": $sig})}} else"
	" {(\"obj:\" + $w): {value: {\"/Type\": \"/Annot\", \"/Subtype\": \"/Widget\", \"/FT\": \"/Sig\", \"/T\": (\"u:\" + $name), \"/Rect\": $rect, \"/F\": 4, \"/P\": $pg, \"/V\": $sig}},"
	" (\"obj:\" + $pg): {value: ($o[\"obj:\" + $pg].value | .[\"/Annots\"] = ((.[\"/Annots\"] // []) + [$w]))}}"
	" + if ($af | type) == \"string\" then {(\"obj:\" + $af): {value: ($o[\"obj:\" + $af].value | add($w))}}"
	" else {(\"obj:\" + $root): {value: ($o[\"obj:\" + $root].value | .[\"/AcroForm\"] = (($af // {}) | add($w)))}} end end]}";

/* The strokes fitted into the rectangle (points, origin top left) of the page, as an overlay. */
static IP add_signature(IP j, const sig_info *si)
{
	pdfinfo_t pi;
	char *file, num[16], *s, *c, tmp[200];
	const char *stamp, *out, *argv[12];
	double a, b, cx, d, sc, x, y;
	int n, page, H, W, k = 0, first;
	FILE *f;
	if (!si || !si->FileName) return fail(j, 87, "no signature info");
	if (!bio || !*bio) return fail(j, 87, "no signature captured");
	file = unix_path(si->FileName);
	if (!pdf_open(j, file, &pi)) { free(file); return 0; }
	page = si->PageNr > 0 && si->PageNr <= pi.pages ? si->PageNr : 1;
	W = pi.w[page]; H = pi.h[page];
	pdf_close(&pi);
	bounds(&a, &b, &cx, &d);
	sc = (cx - a > 0 && d - b > 0) ? ((si->w / (cx - a) < si->h / (d - b)) ? si->w / (cx - a) : si->h / (d - b)) : 1;
	c = malloc(strlen(bio) * 4 + 64);
	n = sprintf(c, "q 0 0 0.5 RG 1.5 w 1 J 1 j\n");
	for (s = bio, first = 1; *s; ) {
		if (sscanf(s, "%lf,%lf%n", &x, &y, &k) != 2) break;
		n += sprintf(c + n, "%.1f %.1f %s\n", si->x + (x - a) * sc, H - (si->y + (y - b) * sc), first ? "m" : "l");
		s += k; first = 0;
		if (*s == ';') { n += sprintf(c + n, "S\n"); first = 1; }
		while (*s == ' ' || *s == ';') s++;
	}
	n += sprintf(c + n, "S Q\n");
	stamp = tmp_file(j, ".pdf"); out = tmp_file(j, ".pdf");
	if (!(f = fopen(stamp, "wb"))) { free(c); free(file); return fail(j, 5, "cannot write the stamp"); }
	{
		long o[5]; long x0;
		fprintf(f, "%%PDF-1.4\n"); o[1] = ftell(f);
		fprintf(f, "1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n"); o[2] = ftell(f);
		fprintf(f, "2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n"); o[3] = ftell(f);
		fprintf(f, "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 %d %d] /Contents 4 0 R >> endobj\n", W, H); o[4] = ftell(f);
		fprintf(f, "4 0 obj << /Length %d >> stream\n%s\nendstream endobj\n", n, c); x0 = ftell(f);
		fprintf(f, "xref\n0 5\n0000000000 65535 f \n");
		for (k = 1; k < 5; k++) fprintf(f, "%010ld 00000 n \n", o[k]);
		fprintf(f, "trailer << /Size 5 /Root 1 0 R >>\nstartxref\n%ld\n%%%%EOF\n", x0);
	}
	fclose(f); free(c);
	snprintf(num, sizeof num, "--to=%d", page);
	n = 0; argv[n++] = "qpdf"; argv[n++] = file; argv[n++] = out; argv[n++] = "--overlay"; argv[n++] = stamp; argv[n++] = num; argv[n++] = "--from=1"; argv[n++] = "--"; argv[n] = NULL;
	if (qpdf_failed(run(NULL, argv))) { free(file); return fail(j, 5, "qpdf could not stamp the PDF"); }
	{
		const char *js = tmp_file(j, ".json"), *upd = tmp_file(j, ".json"), *signed_pdf = tmp_file(j, ".pdf");
		char pg[16], rect[96], date[32], up[1100];
		time_t now = time(NULL);
		snprintf(pg, sizeof pg, "%d", page);
		snprintf(rect, sizeof rect, "[%d, %d, %d, %d]", si->x, H - si->y - si->h, si->x + si->w, H - si->y);
		strftime(date, sizeof date, "D:%Y%m%d%H%M%S", localtime(&now));
		snprintf(up, sizeof up, "--update-from-json=%s", upd);
		n = 0; argv[n++] = "qpdf"; argv[n++] = "--json=2"; argv[n++] = "--json-key=qpdf"; argv[n++] = "--json-key=pages"; argv[n++] = out; argv[n] = NULL;
		{
			const char *jq[] = { "jq", "--argjson", "p", pg, "--argjson", "rect", rect, "--arg", "date", date, "--arg", "reason", si->Reason ? si->Reason : "",
				"--arg", "name", si->Name && *si->Name ? si->Name : "Signature", "--arg", "field", prop_int(j, "UseDigSig", 0) ? prop(j, "DigSigFieldName") : "",
				sig_jq, js, NULL };
			const char *q[] = { "qpdf", out, up, signed_pdf, NULL };
			if (run(js, argv) || run(upd, jq) || qpdf_failed(run(NULL, q))) { free(file); return fail(j, 5, "could not record the signature field"); }
		}
		out = signed_pdf;
	}
	k = copy_file(out, file);
	snprintf(tmp, sizeof tmp, "cannot write %s", file);
	free(file);
	return k ? fail(j, 5, "%s", tmp) : ok(j);
}

/* Signature fields of the PDF, from qpdf --json (acroform). */
static char *sig_fields(const char *file, int *count)
{
	const char *argv[6] = { "qpdf", "--json", "--json-key=acroform", NULL, NULL, NULL };
	char *p = unix_path(file), *json, *s;
	int st;
	argv[3] = p;
	json = run_capture(argv, &st);
	free(p);
	for (*count = 0, s = json; (s = strstr(s, "\"fieldtype\": \"/Sig\"")); s++) (*count)++;
	return json;
}

static IP sign_count(IP j, const char *file, IP *cnt)
{
	int n;
	free(sig_fields(file, &n));
	if (cnt) *cnt = n;
	return ok(j);
}

static IP sign_data(IP j, const char *file, sig_info *si, IP *num)
{
	int n, i = 0;
	char *json = sig_fields(file, &n), *s, *f, *e;
	if (!si || !num || *num < 1 || *num > n) { free(json); return fail(j, 87, "no signature %ld", num ? (long)*num : 0L); }
	memset(si, 0, sizeof *si);
	for (s = json; (s = strstr(s, "\"fieldtype\": \"/Sig\"")) && ++i < *num; s++) ;
	/* the field's entry starts at the '{' before its fieldtype */
	for (e = s; e > json && *e != '{'; e--) ;
	si->FileName = unix_path(file);
	if ((f = strstr(e, "\"fullname\": \"")) && f < strchr(s, '}') + 400) si->Name = strndup(f + 13, strcspn(f + 13, "\""));
	if ((f = strstr(e, "\"pageposfrom1\": "))) si->PageNr = atoi(f + 16);
	free(json);
	return ok(j);
}

BASE_EXPORTS(AlvavexPad)
JOB_EXPORTS(AlvavexPad)
EXPORT IP AlvavexPadInit(const char *pad) { return init(0); }
EXPORT IP AlvavexPadDeInit(void) { inited = 0; return 1; }
EXPORT IP AlvavexPadIsPadAvailable(void) { return available(0); }
EXPORT IP AlvavexPadRegisterWindow(IP h, IP x, IP y, IP w, IP hh) { return available(0); }
EXPORT IP AlvavexPadUnRegisterWindow(IP h) { return 1; }
EXPORT IP AlvavexPadStartSignature(IP h, IP x, IP y, IP w, IP hh) { return start(0); }
EXPORT IP AlvavexPadStopSignature(IP h) { return 1; }
EXPORT IP AlvavexPadSaveTiffToFile(const char *f) { return save_image(0, f, "tiff"); }
EXPORT IP AlvavexPadSaveDibToFile(const char *f) { return save_image(0, f, "bmp3"); }
EXPORT IP AlvavexPadGetBioData(char *buf, IP *len) { return bio_data(0, buf, len); }
EXPORT IP AlvavexPadAddSignature(const sig_info *si) { return add_signature(0, si); }
EXPORT IP AlvavexPadDrawSignature(IP h, const char *f, IP n, int rt, IP x, IP y, IP w, IP hh) { return 1; }
EXPORT IP AlvavexPadGetSignData(const char *f, sig_info *si, IP *num, IP *cnt) { return sign_data(0, f, si, num); }
EXPORT IP AlvavexPadGetNumberOfSignatures(const char *f, IP *cnt) { return sign_count(0, f, cnt); }
EXPORT IP AlvavexPadJobInit(IP j, const char *pad) { return init(j); }
EXPORT IP AlvavexPadJobDeInit(IP j) { inited = 0; return 1; }
EXPORT IP AlvavexPadJobIsPadAvailable(IP j) { return available(j); }
EXPORT IP AlvavexPadJobRegisterWindow(IP j, IP h, IP x, IP y, IP w, IP hh) { return available(j); }
EXPORT IP AlvavexPadJobUnRegisterWindow(IP j, IP h) { return 1; }
EXPORT IP AlvavexPadJobStartSignature(IP j, IP h, IP x, IP y, IP w, IP hh) { return start(j); }
EXPORT IP AlvavexPadJobStopSignature(IP j, IP h) { return 1; }
EXPORT IP AlvavexPadJobSaveTiffToFile(IP j, const char *f) { return save_image(j, f, "tiff"); }
EXPORT IP AlvavexPadJobSaveDibToFile(IP j, const char *f) { return save_image(j, f, "bmp3"); }
EXPORT IP AlvavexPadJobGetBioData(IP j, char *buf, IP *len) { return bio_data(j, buf, len); }
EXPORT IP AlvavexPadJobAddSignature(IP j, const sig_info *si) { return add_signature(j, si); }
EXPORT IP AlvavexPadJobDrawSignature(IP j, IP h, const char *f, IP n, int rt, IP x, IP y, IP w, IP hh) { return 1; }
EXPORT IP AlvavexPadJobGetSignData(IP j, const char *f, sig_info *si, IP *num, IP *cnt) { return sign_data(j, f, si, num); }
EXPORT IP AlvavexPadJobGetNumberOfSignatures(IP j, const char *f, IP *cnt) { return sign_count(j, f, cnt); }
EXPORT IP AlvavexPadJobHasDocumentChanged(IP j, const char *f, IP *changed) { if (changed) *changed = 0; return 1; }

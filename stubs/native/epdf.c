/* Stand-in for the embedded-PDF module (AlvavexEpdf32.dll / AlvavexEpdf64.dll, loaded by 003 AlvavexEpdfInterface):
 * reads the files embedded in the PDF named by InputFilename with qpdf. GetEPdfInfo fills
 * EnhancedPdfInfo ("N embedded files", then Name/Creation Date/Size/Length/Modification Date per
 * file, lines ended by CRLF) and EmbeddedFileCount; GetEmbeddedFile(i) writes file i (0-based) to
 * OutputFilename, or into the folder OutputDirectory under its own name; GetEPdf writes all of
 * them to OutputDirectory; GetEPdfSettings fills EnhancedPdfSettings with pdfinfo's facts.
 * IsEPdf, IsEncryptedPdf and IsPasswordValid (EncryptUserPassword/EncryptOwnerPassword) answer
 * 1, or 0 with the reason as the error. */
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

BASE_EXPORTS(AlvavexEpdf)
JOB_EXPORTS(AlvavexEpdf)

#define MAXATT 64
typedef struct { char key[256], name[256], created[64], modified[64]; } att_t;

static char *input(IP j) { return unix_path(prop(j, "InputFilename")); }

/* the attachments as qpdf --list-attachments --verbose lists them */
static int list(IP j, const char *in, att_t *a)
{
	const char *argv[8];
	char *out, *l, *s, *p;
	int n = 0, k = 0, st;
	argv[k++] = "qpdf"; pw_args(j, argv, &k, 1); argv[k++] = "--list-attachments"; argv[k++] = "--verbose"; argv[k++] = in; argv[k] = NULL;
	out = run_capture(argv, &st);
	if (qpdf_failed(st)) { free(out); return -1; }
	for (l = strtok_r(out, "\n", &s); l; l = strtok_r(NULL, "\n", &s)) {
		if (*l != ' ' && (p = strstr(l, " -> ")) && n < MAXATT) {
			memset(&a[n], 0, sizeof a[n]);
			snprintf(a[n].key, sizeof a[n].key, "%.*s", (int)(p - l), l);
			snprintf(a[n].name, sizeof a[n].name, "%s", a[n].key); n++;
		}
		else if (n && (p = strstr(l, "preferred name: "))) snprintf(a[n - 1].name, sizeof a[n - 1].name, "%s", p + 16);
		else if (n && (p = strstr(l, "creation date: ")) && !*a[n - 1].created) snprintf(a[n - 1].created, 64, "%s", p + 15);
		else if (n && (p = strstr(l, "modification date: ")) && !*a[n - 1].modified) snprintf(a[n - 1].modified, 64, "%s", p + 19);
	}
	free(out);
	return n;
}

static IP save(IP j, const char *in, att_t *a, const char *target)
{
	const char *argv[8];
	char opt[300];
	int k = 0, st;
	snprintf(opt, sizeof opt, "--show-attachment=%s", a->key);
	argv[k++] = "qpdf"; pw_args(j, argv, &k, 1); argv[k++] = opt; argv[k++] = in; argv[k] = NULL;
	st = run(target, argv);
	return !qpdf_failed(st) ? 1 : fail(j, 5, "cannot extract %s", a->name);
}

static IP attachments(IP j, att_t *a, int *n, char **in)
{
	*in = input(j);
	if ((*n = list(j, *in, a)) < 0) { IP r = fail(j, 324, "cannot read PDF %s (password?)", *in); free(*in); return r; }
	return 1;
}

static IP info(IP j)
{
	att_t a[MAXATT];
	char *in, *text, line[700], tmp[1100];
	struct stat st;
	int n, i;
	if (!attachments(j, a, &n, &in)) return 0;
	text = malloc(64 + n * 1400);
	sprintf(text, "%d embedded files\r\n", n);
	for (i = 0; i < n; i++) {
		snprintf(tmp, sizeof tmp, "%s", tmp_file(j, ".att"));
		if (!save(j, in, &a[i], tmp) || stat(tmp, &st)) { free(in); free(text); return 0; }
		snprintf(line, sizeof line, "Name: %s\r\nCreation Date: %s\r\nSize: %ld Bytes\r\nLength: %ld\r\nModification Date: %s\r\n",
			a[i].name, a[i].created, (long)st.st_size, (long)st.st_size, a[i].modified);
		strcat(text, line);
	}
	put_prop(j, "EnhancedPdfInfo", text);
	sprintf(line, "%d", n); put_prop(j, "EmbeddedFileCount", line);
	free(in); free(text);
	return ok(j);
}

static IP extract(IP j, IP index)
{
	att_t a[MAXATT];
	char *in, *dir, path[1200];
	int n, i;
	IP r = 1;
	if (!attachments(j, a, &n, &in)) return 0;
	dir = unix_path(prop(j, "OutputDirectory"));
	if (index >= n || (index < 0 && !n)) r = fail(j, 1404, "no embedded file %ld (the PDF has %d)", (long)index, n);
	for (i = index < 0 ? 0 : index; r && i < n && (index < 0 || i == index); i++) {
		if (index >= 0 && *prop(j, "OutputFilename")) { char *o = unix_path(prop(j, "OutputFilename")); snprintf(path, sizeof path, "%s", o); free(o); }
		else if (*dir) snprintf(path, sizeof path, "%s/%s", dir, strrchr(a[i].name, '/') ? strrchr(a[i].name, '/') + 1 : a[i].name);
		else r = fail(j, 87, "OutputFilename or OutputDirectory is needed");
		if (r) r = save(j, in, &a[i], path);
	}
	free(in); free(dir);
	return r ? ok(j) : 0;
}

static IP is_epdf(IP j)
{
	att_t a[MAXATT];
	char *in;
	int n;
	if (!attachments(j, a, &n, &in)) return 0;
	free(in);
	return n ? ok(j) : fail(j, 1404, "the PDF has no embedded files");
}

static IP settings(IP j)
{
	char *in = input(j), *out;
	const char *argv[8];
	int k = 0, st;
	argv[k++] = "pdfinfo"; pw_args(j, argv, &k, 0); argv[k++] = in; argv[k] = NULL;
	out = run_capture(argv, &st);
	if (!st) put_prop(j, "EnhancedPdfSettings", out);
	free(out);
	st = st ? fail(j, 324, "pdfinfo cannot read %s (password?)", in) : ok(j);
	free(in);
	return st;
}

static IP encrypted(IP j, int check_password)
{
	char *in = input(j);
	const char *argv[8];
	int k = 0, st;
	argv[k++] = "qpdf"; if (check_password) pw_args(j, argv, &k, 1);
	argv[k++] = check_password ? "--check" : "--is-encrypted"; argv[k++] = in; argv[k] = NULL;
	st = run(NULL, argv);
	free(in);
	if (check_password) return !qpdf_failed(st) ? ok(j) : fail(j, 324, "password needed or wrong");
	return st == 0 ? ok(j) : fail(j, 1405, st == 2 ? "the PDF is not encrypted" : "cannot read the PDF");
}

EXPORT IP AlvavexEpdfIsEPdf(void) { return is_epdf(0); }
EXPORT IP AlvavexEpdfGetEPdfInfo(void) { return info(0); }
EXPORT IP AlvavexEpdfGetEPdfSettings(void) { return settings(0); }
EXPORT IP AlvavexEpdfGetEPdf(void) { return extract(0, -1); }
EXPORT IP AlvavexEpdfGetEmbeddedFile(IP i) { return extract(0, i); }
EXPORT IP AlvavexEpdfIsEncryptedPdf(void) { return encrypted(0, 0); }
EXPORT IP AlvavexEpdfIsPasswordValid(void) { return encrypted(0, 1); }
EXPORT IP AlvavexEpdfJobIsEPdf(IP j) { return is_epdf(j); }
EXPORT IP AlvavexEpdfJobGetEPdfInfo(IP j) { return info(j); }
EXPORT IP AlvavexEpdfJobGetEmbeddedFile(IP j, IP i) { return extract(j, i); }
EXPORT IP AlvavexEpdfJobGetEPdf(IP j) { return extract(j, -1); }
EXPORT IP AlvavexEpdfJobGetEPdfSettings(IP j) { return settings(j); }
EXPORT IP AlvavexEpdfJobIsEncryptedPdf(IP j) { return encrypted(j, 0); }

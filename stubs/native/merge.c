/* Stand-in for the PDF merge module (cibmrg32.dll / cibmrg64.dll, loaded by 003 AlvavexMergeInterface): cibmerge
 * takes the wrapper's argument list ("-" + name + value, ending with "-@") and merges the PDFs
 * with qpdf. Parameters: InputFilename (files separated by ';'), OutputFilename, PageSelection
 * (qpdf page ranges, applied to every input), Blkrotation (90/180/270: rotate every page),
 * EncryptUserPassword/EncryptOwnerPassword (encrypt the result), LicenseCompany/LicenseKey (stored).
 * AlvavexMergeVB takes the same arguments in one space-separated string, AlvavexMergePFile reads
 * them one a line from a file. Unlike the other calls, 0 means success. */
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

BASE_EXPORTS(AlvavexMerge)
EXPORT IP GetMergeVersion(uintptr_t *v) { if (v) *v = 0x00010001; return 0x00010001; }

static const char *names[] = { "InputFilename", "OutputFilename", "PageSelection", "Blkrotation",
	"EncryptUserPassword", "EncryptOwnerPassword", "LicenseCompany", "LicenseKey", NULL };

static IP merge(int argc, char **argv)
{
	const char *a[200], **n, *sel;
	char *in, *s, *tok, rot[16], *out;
	int i, k = 0, st;
	set_prop(0, "", NULL, 0);
	for (i = 0; i < argc && argv[i] && strcmp(argv[i], "-@"); i++) {
		const char *p = argv[i] + (argv[i][0] == '-');
		for (n = names; *n && strncmp(p, *n, strlen(*n)); n++) ;
		if (!*n) { fail(0, 87, "unknown merge parameter '%s'", argv[i]); return 87; }
		set_prop(0, *n, p + strlen(*n), -1);
	}
	in = unix_path(prop(0, "InputFilename")); out = unix_path(prop(0, "OutputFilename")); sel = prop(0, "PageSelection");
	if (!*in || !*out) { free(in); free(out); fail(0, 87, "InputFilename and OutputFilename are needed"); return 87; }
	a[k++] = "qpdf"; a[k++] = "--empty"; a[k++] = "--pages";
	for (tok = strtok_r(in, ";", &s); tok && k < 180; tok = strtok_r(NULL, ";", &s)) { a[k++] = tok; if (*sel) a[k++] = sel; }
	a[k++] = "--";
	if (*prop(0, "Blkrotation")) { snprintf(rot, sizeof rot, "--rotate=+%d", atoi(prop(0, "Blkrotation"))); a[k++] = rot; }
	if (*prop(0, "EncryptUserPassword") || *prop(0, "EncryptOwnerPassword")) {
		a[k++] = "--encrypt"; a[k++] = prop(0, "EncryptUserPassword"); a[k++] = prop(0, "EncryptOwnerPassword"); a[k++] = "256"; a[k++] = "--";
	}
	a[k++] = out; a[k] = NULL;
	st = run(NULL, a);
	free(in); free(out);
	if (qpdf_failed(st)) { fail(0, 5, "qpdf could not merge the files (status %d)", st); return 5; }
	ok(0);
	return 0;
}

EXPORT IP cibmerge(IP argc, char **argv) { return merge((int)argc, argv); }

static IP split_merge(char *text, const char *seps)
{
	char *argv[100], *s, *t;
	int n = 0;
	IP r;
	for (t = strtok_r(text, seps, &s); t && n < 99; t = strtok_r(NULL, seps, &s)) argv[n++] = t;
	r = merge(n, argv);
	free(text);
	return r;
}

EXPORT IP AlvavexMergeVB(const char *params) { return split_merge(strdup(params ? params : ""), " "); }

EXPORT IP AlvavexMergePFile(const char *file)
{
	char *p = unix_path(file ? file : ""), *text = read_all(p, NULL);
	free(p);
	if (!text) { fail(0, 2, "cannot read parameter file %s", file); return 2; }
	return split_merge(text, "\r\n");
}

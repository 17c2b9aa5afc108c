/* Shared core of the engine module stand-ins: job table, property
 * store with the decoding rules of 003 ComodBase/ComodJobBase, error slots, the base exports, and
 * helpers that hand the work on to Debian's command-line tools. Linked into every module. */
#ifndef COMOD_H
#define COMOD_H
#include <stddef.h>
#include <stdint.h>

typedef intptr_t IP;
#define EXPORT __attribute__((visibility("default")))

/* STARTPAGEOBJECT as 001 Converter/StartpageObject.cs reads it (Pack=1, 54 bytes). */
#pragma pack(push, 1)
typedef struct {
	uint32_t page; int32_t paperW, paperH; uint32_t nPages, prevPos, nextPos, startPos;
	int16_t sColstu; int32_t multiDocu, hasEditFields, breaksToNext, breaksFromPrev, flags;
	int16_t rotation, hidden;
} STARTPAGEOBJECT;
#pragma pack(pop)

typedef int (*view_cb)(void *startPage, void *ud);
typedef int (*mem_cb)(const void *data, size_t len, void *ud, IP err, IP, IP, const void *, size_t, void *, IP);

/* jobs and properties; job 0 is the module-level store */
IP job_create(IP *job);
IP job_free(IP *job);
int job_valid(IP j);
IP set_prop(IP j, const char *name, const void *value, IP len);
IP get_prop(IP j, const char *name, char *buf, IP max, int binary);
const char *prop(IP j, const char *name);          /* "" when unset */
int prop_int(IP j, const char *name, int def);
void *prop_ptr(IP j, const char *name);
void put_prop(IP j, const char *name, const char *value); /* result properties */
IP fail(IP j, int code, const char *fmt, ...);     /* sets the error, returns 0 */
IP ok(IP j);                                       /* clears the error, returns 1 */
IP get_err(IP j, IP *code);
IP get_errtext(IP j, char *buf, IP max);
IP copy_out(char *buf, IP max, const char *text);
const char *tmp_file(IP j, const char *suffix);    /* removed at JobFree */

/* helpers */
char *read_all(const char *path, size_t *len);
int write_all(const char *path, const void *data, size_t len);
int copy_file(const char *src, const char *dst);              /* 0 when copied */
IP job_ok(IP j);                                               /* a created job, else error 6 */
int qpdf_failed(int status);                                   /* qpdf's 3 means warnings only */
const char *recode(IP j, const char *file, const char *from, const char *to); /* iconv; NULL on error */
int run(const char *out, const char *const argv[]);            /* exit status; stdout to out (or /dev/null) */
char *run_capture(const char *const argv[], int *status);       /* stdout, NUL-terminated */
char *unix_path(const char *p);                                 /* malloc'd, '\' -> '/' */
IP send_memory(IP j, const char *file);                         /* MemoryOutputCallback */
IP spool(IP j, const char *file);                               /* the printer stand-in */
int page_selected(const char *sel, int page);

/* pdfview.c: PDF facts and the viewer's WebView pages */
typedef struct {
	int pages, encrypted, r; char algo[16]; long p;
	char title[256], author[256], subject[256], keywords[256], creator[256], producer[256], created[64], modified[64];
	char hidden[256]; /* the hidden pages ("2;5") */
	int *w, *h; /* points, as shown (rotation applied) */
} pdfinfo_t;
IP pdf_open(IP j, const char *file, pdfinfo_t *pi);
void pdf_close(pdfinfo_t *pi);
void pw_args(IP j, const char **argv, int *n, int qpdf);
IP pdf_webview(IP j, const char *file, pdfinfo_t *pi, const char *sel, const char *outbase, int first, int total);
IP text_to_pdf(const char *text, const char *out, int paperW, int paperH);
char *rtf_to_text(const char *rtf);
int redact_rects(const char *xfdf, int page0, double *r, int max);
IP redact_image(IP j, const char *img, const double *r, int n, double dpi);

#define BASE_EXPORTS(P) \
EXPORT IP P##SetProperty(const char *n, const void *v) { return set_prop(0, n, v, -1); } \
EXPORT IP P##GetProperty(const char *n, char *b, IP m) { return get_prop(0, n, b, m, 1); } \
EXPORT IP P##GetLastError(IP *e) { return get_err(0, e); } \
EXPORT IP P##GetLastErrorText(char *b, IP m) { return get_errtext(0, b, m); } \
EXPORT IP P##GetVersion(uintptr_t *v) { *v = 0x00010000; return 1; } \
EXPORT IP P##GetVersionText(char *b, IP m) { return copy_out(b, m, "1.0 (Linux stand-in)"); } \
EXPORT IP P##GetErrorText(IP e, char *b, IP m) { return copy_out(b, m, e == 324 ? "password needed or wrong" : e == 1000 ? "cancelled by callback" : e ? "error" : "no error"); }

#define JOB_EXPORTS(P) \
EXPORT IP P##JobCreate(IP *j, IP r) { return job_create(j); } \
EXPORT IP P##JobFree(IP *j) { return job_free(j); } \
EXPORT IP P##JobGetProperty(IP j, const char *n, char *b, IP m) { return get_prop(j, n, b, m, 0); } \
EXPORT IP P##JobSetProperty(IP j, const char *n, const void *v, IP l) { return set_prop(j, n, v, l); } \
EXPORT IP P##JobGetError(IP j, IP *e) { return get_err(j, e); } \
EXPORT IP P##JobGetErrorText(IP j, char *b, IP m) { return get_errtext(j, b, m); }

#endif

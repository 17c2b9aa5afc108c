/* Shared core of the engine module stand-ins: job table, property store, errors and the helpers
 * that run Debian's tools. Stands in for the common runtime of the native engine modules. */
#define _GNU_SOURCE
#include "comod.h"
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>
#include "typed.h"

#define MAXJOBS 256
typedef struct prop_s { char *name, *value; struct prop_s *next; } prop_t;
typedef struct tmp_s { char *path; struct tmp_s *next; } tmp_t;
typedef struct { int used; prop_t *props; tmp_t *tmps; IP code; char text[1024]; } job_t;

static job_t jobs[MAXJOBS];
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static const char *raw_names[] = { "ViewCallback", "CallbackPointer", "AbortDlg", "SearchCallback", "AbortDocCallback",
	"ParentHwnd", "FieldAnalyzeCallback", "BackgroundCallback", "SignCallback", "SignInfoCallback", "FormularCallback", NULL };

static int debug(void) { const char *d = getenv("COMOD_DEBUG"); return d && *d; }
static int in_list(const char **l, const char *n) { for (; *l; l++) if (!strcmp(*l, n)) return 1; return 0; }
int job_valid(IP j) { return j >= 0 && j < MAXJOBS && (j == 0 || jobs[j].used); }

IP fail(IP j, int code, const char *fmt, ...)
{
	va_list ap;
	if (!job_valid(j)) j = 0;
	va_start(ap, fmt);
	pthread_mutex_lock(&mtx);
	jobs[j].code = code;
	vsnprintf(jobs[j].text, sizeof jobs[j].text, fmt, ap);
	if (j) { jobs[0].code = code; snprintf(jobs[0].text, sizeof jobs[0].text, "%s", jobs[j].text); }
	pthread_mutex_unlock(&mtx);
	va_end(ap);
	if (debug()) fprintf(stderr, "comod: error %d: %s\n", code, jobs[j].text);
	return 0;
}

IP ok(IP j) { if (job_valid(j)) { jobs[j].code = 0; jobs[j].text[0] = 0; } return 1; }

IP copy_out(char *buf, IP max, const char *text)
{
	if (!buf || max <= 0) return 1;
	snprintf(buf, max, "%s", text);
	return 1;
}

IP get_err(IP j, IP *code) { if (code) *code = job_valid(j) ? jobs[j].code : 6; return 1; }
IP get_errtext(IP j, char *buf, IP max) { return copy_out(buf, max, job_valid(j) ? jobs[j].text : "invalid job handle"); }

static void free_props(job_t *jb)
{
	prop_t *p, *n;
	for (p = jb->props; p; p = n) { n = p->next; free(p->name); free(p->value); free(p); }
	jb->props = NULL;
}

IP job_create(IP *job)
{
	int i;
	pthread_mutex_lock(&mtx);
	for (i = 1; i < MAXJOBS && jobs[i].used; i++) ;
	if (i < MAXJOBS) { memset(&jobs[i], 0, sizeof jobs[i]); jobs[i].used = 1; }
	pthread_mutex_unlock(&mtx);
	if (i == MAXJOBS) return fail(0, 8, "too many jobs");
	*job = i;
	return ok(0);
}

IP job_free(IP *job)
{
	tmp_t *t, *n;
	if (!job || !*job || !job_valid(*job)) return fail(0, 6, "invalid job handle");
	pthread_mutex_lock(&mtx);
	free_props(&jobs[*job]);
	for (t = jobs[*job].tmps; t; t = n) { n = t->next; unlink(t->path); free(t->path); free(t); }
	jobs[*job].used = 0;
	pthread_mutex_unlock(&mtx);
	*job = 0;
	return 1;
}

const char *tmp_file(IP j, const char *suffix)
{
	char p[512];
	const char *d = getenv("TMPDIR");
	int fd;
	tmp_t *t;
	snprintf(p, sizeof p, "%s/comod-XXXXXX%s", d && *d ? d : "/tmp", suffix);
	if ((fd = mkstemps(p, strlen(suffix))) < 0) return NULL;
	close(fd);
	t = calloc(1, sizeof *t);
	t->path = strdup(p);
	pthread_mutex_lock(&mtx);
	t->next = jobs[j].tmps; jobs[j].tmps = t;
	pthread_mutex_unlock(&mtx);
	return t->path;
}

static void store(IP j, const char *name, const char *value)
{
	prop_t *p;
	pthread_mutex_lock(&mtx);
	for (p = jobs[j].props; p && strcmp(p->name, name); p = p->next) ;
	if (!p) { p = calloc(1, sizeof *p); p->name = strdup(name); p->next = jobs[j].props; jobs[j].props = p; }
	free(p->value);
	p->value = strdup(value);
	pthread_mutex_unlock(&mtx);
}

void put_prop(IP j, const char *name, const char *value) { store(j, name, value); }

/* Memory input ("#;addr#len" for the toolbox, "addr;len" for InputMemoryAddress) is copied into a
 * temporary file at set time: the caller frees or moves its buffer afterwards. */
static const char *mem_to_file(IP j, const char *v, int hashform)
{
	unsigned long long addr, len;
	const char *f;
	if (hashform ? sscanf(v, "#;%llu#%llu", &addr, &len) != 2 : sscanf(v, "%llu;%llu", &addr, &len) != 2) return NULL;
	if (!(f = tmp_file(j, ".bin")) || write_all(f, (const void *)(uintptr_t)addr, len)) return NULL;
	return f;
}

IP set_prop(IP j, const char *name, const void *value, IP len)
{
	char num[32], *buf;
	const char *v = value, *f, *pages;
	if (!job_valid(j)) return fail(0, 6, "invalid job handle %ld", (long)j);
	if (!name) return fail(j, 87, "property name missing");
	if (!*name) { pthread_mutex_lock(&mtx); free_props(&jobs[j]); pthread_mutex_unlock(&mtx); return ok(j); }
	if (in_list(raw_names, name)) {
		snprintf(num, sizeof num, "%llu", (unsigned long long)(uintptr_t)value);
		store(j, name, num);
		return ok(j);
	}
	if (value && in_list(typed_names, name) && (len < 0 || len == sizeof(IP))) {
		snprintf(num, sizeof num, "%ld", (long)*(const IP *)value);
		store(j, name, num);
		return ok(j);
	}
	if (!v) v = "";
	if (!strncmp(v, "\xEF\xBB\xBF", 3)) v += 3;
	if (!strcmp(name, "InputMemoryAddress")) {
		if (!(f = mem_to_file(j, v, 0))) return fail(j, 87, "bad InputMemoryAddress '%s'", v);
		store(j, "InputFilename", f);
		store(j, name, v);
		return ok(j);
	}
	pages = v[0] == '{' && strstr(v, "};") ? strstr(v, "};") + 2 : v;
	if (!strncmp(pages, "#;", 2)) {
		if (!(f = mem_to_file(j, pages, 1))) return fail(j, 87, "bad memory address in %s", name);
		buf = malloc(strlen(f) + (pages - v) + 1);
		memcpy(buf, v, pages - v);
		strcpy(buf + (pages - v), f);
		store(j, name, buf);
		free(buf);
		return ok(j);
	}
	store(j, name, v);
	return ok(j);
}

const char *prop(IP j, const char *name)
{
	prop_t *p;
	const char *r = "";
	pthread_mutex_lock(&mtx);
	for (p = jobs[j].props; p; p = p->next) if (!strcmp(p->name, name)) { r = p->value; break; }
	pthread_mutex_unlock(&mtx);
	return r;
}

int prop_int(IP j, const char *name, int def) { const char *v = prop(j, name); return *v ? atoi(v) : def; }
void *prop_ptr(IP j, const char *name) { return (void *)(uintptr_t)strtoull(prop(j, name), NULL, 10); }

IP get_prop(IP j, const char *name, char *buf, IP max, int binary)
{
	const char *v;
	if (!job_valid(j)) return fail(0, 6, "invalid job handle %ld", (long)j);
	if (!name || !buf) return fail(j, 87, "bad get-property arguments");
	v = prop(j, name);
	if (binary && in_list(typed_names, name)) {
		int32_t n = atoi(v);
		if (max < 4) return fail(j, 47, "buffer too small");
		memcpy(buf, &n, 4);
		return 1;
	}
	if ((IP)strlen(v) + 1 > max) return fail(j, 47, "buffer too small");
	strcpy(buf, v);
	return 1;
}

char *read_all(const char *path, size_t *len)
{
	FILE *f = fopen(path, "rb");
	char *d;
	long n;
	if (!f) return NULL;
	fseek(f, 0, SEEK_END); n = ftell(f); fseek(f, 0, SEEK_SET);
	d = malloc(n + 1);
	if (fread(d, 1, n, f) != (size_t)n) { free(d); fclose(f); return NULL; }
	d[n] = 0;
	fclose(f);
	if (len) *len = n;
	return d;
}

int write_all(const char *path, const void *data, size_t len)
{
	FILE *f = fopen(path, "wb");
	if (!f) return -1;
	if (len && fwrite(data, 1, len, f) != len) { fclose(f); return -1; }
	return fclose(f);
}

int copy_file(const char *src, const char *dst)
{
	size_t len;
	char *data = read_all(src, &len);
	int r = !data || write_all(dst, data, len);
	free(data);
	return r;
}

IP job_ok(IP j) { return j && job_valid(j) ? 1 : fail(0, 6, "invalid job handle"); }

int qpdf_failed(int status) { return status != 0 && status != 3; }

/* the file recoded by iconv (from -> to); returns a temporary file, or the file itself when either
 * code page is empty or both are the same */
const char *recode(IP j, const char *file, const char *from, const char *to)
{
	const char *argv[8] = { "iconv", "-f", from, "-t", to, file, NULL }, *out;
	if (!*from || !*to || !strcasecmp(from, to)) return file;
	out = tmp_file(j, ".txt");
	return run(out, argv) ? NULL : out;
}

static pid_t spawn(int out, const char *const argv[])
{
	pid_t pid = fork();
	if (pid == 0) {
		int nul = open("/dev/null", O_RDWR);
		dup2(nul, 0);
		dup2(out >= 0 ? out : nul, 1);
		if (!debug()) dup2(nul, 2);
		execvp(argv[0], (char *const *)argv);
		_exit(127);
	}
	return pid;
}

int run(const char *out, const char *const argv[])
{
	int fd = out ? open(out, O_WRONLY | O_CREAT | O_TRUNC, 0644) : -1, st = -1;
	pid_t pid;
	if (debug()) { const char *const *a; fprintf(stderr, "comod: run"); for (a = argv; *a; a++) fprintf(stderr, " %s", *a); fprintf(stderr, "\n"); }
	pid = spawn(fd, argv);
	if (fd >= 0) close(fd);
	if (pid < 0 || waitpid(pid, &st, 0) < 0) return -1;
	return WIFEXITED(st) ? WEXITSTATUS(st) : -1;
}

char *run_capture(const char *const argv[], int *status)
{
	int p[2], st = -1;
	size_t n = 0, cap = 4096;
	ssize_t r;
	char *d = malloc(cap);
	pid_t pid;
	if (pipe(p)) return NULL;
	pid = spawn(p[1], argv);
	close(p[1]);
	while ((r = read(p[0], d + n, cap - n - 1)) > 0) { n += r; if (cap - n < 2) d = realloc(d, cap *= 2); }
	close(p[0]);
	d[n] = 0;
	waitpid(pid, &st, 0);
	if (status) *status = WIFEXITED(st) ? WEXITSTATUS(st) : -1;
	return d;
}

char *unix_path(const char *p)
{
	char *r = strdup(p), *s;
	for (s = r; *s; s++) if (*s == '\\') *s = '/';
	return r;
}

IP send_memory(IP j, const char *file)
{
	mem_cb cb = (mem_cb)prop_ptr(j, "MemoryOutputCallback");
	void *ud = prop_ptr(j, "MemoryOutputUserdata");
	size_t len;
	char *data;
	int r;
	if (!cb) return fail(j, 87, "MemoryOutputCallback not set");
	if (!(data = read_all(file, &len))) return fail(j, 2, "cannot read output %s", file);
	r = cb(data, len, ud, 0, 0, 0, data, len, ud, 0);
	cb(data, 0, ud, 0, 0, 0, data, 0, ud, 0);
	free(data);
	return r ? ok(j) : fail(j, 1000, "memory output callback stopped the job");
}

/* The printer stand-in: what is printed lands as a file in $COMOD_SPOOL_DIR (default /tmp/comod-spool). */
IP spool(IP j, const char *file)
{
	static int count;
	const char *dir = getenv("COMOD_SPOOL_DIR"), *pn = prop(j, "PrinterName"), *base = strrchr(file, '/');
	char dst[1024], name[128], *s;
	size_t len;
	char *data;
	if (!dir || !*dir) dir = "/tmp/comod-spool";
	mkdir(dir, 0777);
	snprintf(name, sizeof name, "%s", *pn ? pn : "printer");
	for (s = name; *s; s++) if (*s == '/' || *s == '\\' || *s == ' ') *s = '_';
	snprintf(dst, sizeof dst, "%s/%s-%ld-%d-%s", dir, name, (long)time(NULL), ++count, base ? base + 1 : file);
	if (!(data = read_all(file, &len))) return fail(j, 2, "cannot read %s", file);
	if (write_all(dst, data, len)) { free(data); return fail(j, 5, "cannot write to spool folder %s", dir); }
	free(data);
	put_prop(j, "SpoolFile", dst);
	return ok(j);
}

int page_selected(const char *sel, int page)
{
	const char *s = sel;
	int a, b;
	char *e;
	if (!sel || !*sel) return 1;
	while (*s) {
		a = strtol(s, &e, 10);
		if (e == s) { s++; continue; }
		b = a; s = e;
		if (*s == '-') { s++; b = strtol(s, &e, 10); if (e == s) b = 1 << 30; s = e; }
		if (page >= a && page <= b) return 1;
		while (*s == ',' || *s == ' ' || *s == ';') s++;
	}
	return 0;
}

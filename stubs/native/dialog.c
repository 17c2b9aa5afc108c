/* Stand-in for the HTML dialog module (cibdialg.dll, loaded by 003 AlvavexDialogInterface). A
 * dialog host is a UI engine that cannot run here: each browser handle keeps the form that
 * LoadHtml reads (the <input>/<select>/<textarea> fields with their values, the buttons, the
 * title), LoadCSV/SaveCSV read and write the field values (a line of names and a line of values,
 * ';'-separated, recoded from/to the given code page by iconv), ExecuteAction "name=value" sets a
 * value, DoPlausiCheck checks the fields marked required, and DoModal/DoModeless answer without a
 * screen with the form's first submit button. Options, properties and the browser choice are
 * stored; window calls record the position. */
#define _GNU_SOURCE
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define NF 256
typedef struct { char name[128], *value; int required; } field_t;
typedef struct { field_t f[NF]; int n, changed, page; char button[128]; } form_t;
static form_t *forms[256];

static form_t *form(IP h) { if (h <= 0 || h >= 256 || !job_valid(h) || !forms[h]) { fail(h, 6, "invalid browser handle %ld", (long)h); return NULL; } return forms[h]; }

static field_t *field(form_t *f, const char *name, int add)
{
	int i;
	for (i = 0; i < f->n; i++) if (!strcmp(f->f[i].name, name)) return &f->f[i];
	if (!add || f->n == NF) return NULL;
	snprintf(f->f[f->n].name, sizeof f->f[0].name, "%s", name);
	f->f[f->n].value = strdup("");
	return &f->f[f->n++];
}

static void set_value(field_t *x, const char *v, size_t n) { free(x->value); x->value = strndup(v, n); }

static char *path(IP h, const char *file)
{
	const char *ws = prop(h, "WorkSpace");
	char *p = unix_path(file ? file : ""), *r;
	if (!*ws || *p == '/') return p;
	if (asprintf(&r, "%s/%s", ws, p) < 0) r = NULL;
	free(p);
	return r;
}

/* value of attribute a in the tag starting at t (up to '>') */
static int attr(const char *t, const char *a, char *out, size_t max)
{
	const char *e = strchr(t, '>'), *p = t;
	size_t al = strlen(a), n;
	char q;
	while ((p = strcasestr(p + 1, a)) && (!e || p < e)) {
		if (!strchr(" \t\r\n", p[-1])) continue;
		p += al;
		if (*p != '=') return out ? (out[0] = 0, 1) : 1;
		p++; q = (*p == '"' || *p == '\'') ? *p++ : 0;
		n = q ? strcspn(p, q == '"' ? "\"" : "'") : strcspn(p, " \t\r\n>");
		if (out) snprintf(out, max, "%.*s", (int)n, p);
		return 1;
	}
	return 0;
}

static IP load_html(IP h, const char *file)
{
	form_t *f = form(h);
	char *p = path(h, file), *html, *t, name[128], type[32], val[1024], *e;
	field_t *x;
	if (!f) { free(p); return 0; }
	if (!(html = read_all(p, NULL))) { fail(h, 2, "cannot read HTML file %s", p); free(p); return 0; }
	put_prop(h, "HtmlFile", p); free(p);
	f->n = 0; f->changed = 0; f->page = 1; f->button[0] = 0;
	if ((t = strcasestr(html, "<title>")) && (e = strcasestr(t, "</title>"))) { snprintf(val, sizeof val, "%.*s", (int)(e - t - 7), t + 7); put_prop(h, "DGHtmlTitle", val); }
	for (t = html; (t = strchr(t, '<')); t++) {
		int input = !strncasecmp(t, "<input", 6), area = !strncasecmp(t, "<textarea", 9), sel = !strncasecmp(t, "<select", 7);
		if (!(input || area || sel) || !attr(t, "name", name, sizeof name)) continue;
		if (input && attr(t, "type", type, sizeof type) && (!strcasecmp(type, "submit") || !strcasecmp(type, "button"))) {
			if (!f->button[0]) snprintf(f->button, sizeof f->button, "%s", name);
			continue;
		}
		if (!(x = field(f, name, 1))) continue;
		x->required = attr(t, "required", NULL, 0);
		if (input && attr(t, "value", val, sizeof val)) set_value(x, val, strlen(val));
		if (area && (e = strchr(t, '>')) && strcasestr(e, "</textarea>")) set_value(x, e + 1, strcasestr(e, "</textarea>") - e - 1);
		if (sel && (e = strcasestr(t, "<option")) && attr(e, "value", val, sizeof val)) set_value(x, val, strlen(val));
	}
	free(html);
	return ok(h);
}

static char *csv_cell(char **s)
{
	char *c = *s, *e = c + strcspn(c, ";");
	*s = *e ? e + 1 : e;
	*e = 0;
	if (*c == '"' && e > c + 1 && e[-1] == '"') { e[-1] = 0; c++; }
	return c;
}

static IP load_csv(IP h, const char *file, const char *cp)
{
	form_t *f = form(h);
	char *p = path(h, file), *text, *names, *vals, *s;
	const char *src;
	field_t *x;
	if (!f) { free(p); return 0; }
	if (!(src = recode(h, p, cp ? cp : "", "UTF-8")) || !(text = read_all(src, NULL))) { fail(h, 2, "cannot read CSV file %s", p); free(p); return 0; }
	free(p);
	names = strtok_r(text, "\r\n", &s); vals = strtok_r(NULL, "\r\n", &s);
	while (names && *names) { char *n = csv_cell(&names), *v = vals ? csv_cell(&vals) : ""; if ((x = field(f, n, 1))) set_value(x, v, strlen(v)); }
	free(text);
	f->changed = 0;
	return ok(h);
}

static IP save_csv(IP h, const char *file, const char *cp)
{
	form_t *f = form(h);
	char *p = path(h, file), *data;
	const char *tmp, *out;
	size_t n = 0;
	int i;
	FILE *m;
	if (!f) { free(p); return 0; }
	m = open_memstream(&data, &n);
	for (i = 0; i < f->n; i++) fprintf(m, "%s%s", i ? ";" : "", f->f[i].name);
	fprintf(m, "\r\n");
	for (i = 0; i < f->n; i++) fprintf(m, "%s%s", i ? ";" : "", f->f[i].value);
	fprintf(m, "\r\n");
	fclose(m);
	tmp = tmp_file(h, ".csv");
	write_all(tmp, data, n); free(data);
	if (!(out = recode(h, tmp, "UTF-8", cp ? cp : "")) || copy_file(out, p)) { fail(h, 5, "cannot write CSV file %s", p); free(p); return 0; }
	free(p);
	return ok(h);
}

EXPORT uintptr_t GetDialogVersion(void) { return 0x00010000; }
EXPORT IP AlvavexPrGetVersionText(char *b, IP m) { return copy_out(b, m, "1.0 (Linux stand-in)"); }
EXPORT IP AlvavexGetLastError(IP h) { IP c = 0; get_err(job_valid(h) ? h : 0, &c); return c; }
EXPORT IP AlvavexGetDGErrorString(IP h, IP err, char *b, IP m)
{
	IP c = 0;
	char t[1024];
	get_err(job_valid(h) ? h : 0, &c);
	get_errtext(job_valid(h) ? h : 0, t, sizeof t);
	return copy_out(b, m, c == err && *t ? t : err ? "error" : "no error");
}
EXPORT IP AlvavexDGSetProperty(IP h, const char *n, const void *v)
{
	char num[32];
	size_t l = n ? strlen(n) : 0;
	if (!form(h)) return 0;
	if (l > 2 && !strcmp(n + l - 2, "CB")) { snprintf(num, sizeof num, "%llu", (unsigned long long)(uintptr_t)v); put_prop(h, n, num); return ok(h); }
	return set_prop(h, n, v, -1);
}
EXPORT IP AlvavexDGGetProperty(IP h, const char *n, char *b, IP m) { return form(h) ? get_prop(h, n, b, m, 0) : 0; }
EXPORT IP AlvavexNewBrowser(void)
{
	IP h = 0;
	if (!job_create(&h)) return 0;
	if (h >= 256) { job_free(&h); return fail(0, 8, "too many browsers"); }
	forms[h] = calloc(1, sizeof(form_t));
	forms[h]->page = 1;
	return h;
}
EXPORT IP AlvavexRemoveBrowser(IP h)
{
	form_t *f = form(h);
	int i;
	if (!f) return 0;
	for (i = 0; i < f->n; i++) free(f->f[i].value);
	free(f); forms[h] = NULL;
	job_free(&h);
	return ok(0);
}
EXPORT IP AlvavexPosHTMLWindow(IP h, IP x, IP y, IP w, IP hh)
{
	char r[96];
	if (!form(h)) return 0;
	snprintf(r, sizeof r, "%ld;%ld;%ld;%ld", (long)x, (long)y, (long)w, (long)hh); put_prop(h, "WindowRect", r);
	return ok(h);
}
EXPORT IP AlvavexLoadHtml(IP h, IP hwnd, const char *html, const char *rules, IP inst, IP prev)
{
	char *p;
	if (rules && *rules) {
		p = path(h, rules);
		if (access(p, R_OK)) { fail(h, 2, "cannot read rules file %s", p); free(p); return 0; }
		put_prop(h, "RulesFile", p); free(p);
	}
	return load_html(h, html);
}
EXPORT IP AlvavexReloadHTML(IP h) { char *p = form(h) ? strdup(prop(h, "HtmlFile")) : NULL; IP r = p ? load_html(h, p) : 0; free(p); return r; }
EXPORT IP AlvavexCloseHTML(IP h) { if (!form(h)) return 0; put_prop(h, "HtmlFile", ""); return ok(h); }
EXPORT IP AlvavexLoadCSV(IP h, const char *csv, IP multi, const char *cp) { return load_csv(h, csv, cp); }
EXPORT IP AlvavexSaveCSV(IP h, const char *csv, const char *cp) { return save_csv(h, csv, cp); }
EXPORT IP AlvavexDoModal(IP h, char *control, IP len)
{
	form_t *f = form(h);
	if (!f) return 0;
	if (!*prop(h, "HtmlFile")) return fail(h, 1400, "no HTML dialog loaded");
	copy_out(control, len, *f->button ? f->button : "OK");
	return ok(h);
}
EXPORT void AlvavexRemoveData(IP h) { form_t *f = form(h); int i; if (f) for (i = 0; i < f->n; i++) set_value(&f->f[i], "", 0); }
EXPORT IP AlvavexDoModeless(IP h, void (*stop)(int16_t, const char *, int32_t), IP hook)
{
	char name[128];
	if (!AlvavexDoModal(h, name, sizeof name)) return 0;
	if (stop) stop(1, name, (int32_t)hook);
	return 1;
}
EXPORT IP AlvavexExecuteAction(IP h, const char *action)
{
	form_t *f = form(h);
	const char *eq = action ? strchr(action, '=') : NULL;
	char name[128];
	field_t *x;
	if (!f) return 0;
	if (!eq) return fail(h, 87, "unknown action '%s'", action ? action : "");
	snprintf(name, sizeof name, "%.*s", (int)(eq - action), action);
	if (!(x = field(f, name, 0))) return fail(h, 87, "no field '%s'", name);
	set_value(x, eq + 1, strlen(eq + 1));
	f->changed = 1;
	return ok(h);
}
EXPORT IP AlvavexPage(IP h, IP down)
{
	form_t *f = form(h);
	char v[16];
	if (!f) return 0;
	if (!down && f->page == 1) return fail(h, 1401, "already on the first page");
	f->page += down ? 1 : -1;
	snprintf(v, sizeof v, "%d", f->page); put_prop(h, "Page", v);
	return ok(h);
}
EXPORT IP AlvavexSetDGWorkSpace(IP h, const char *ws) { return form(h) ? set_prop(h, "WorkSpace", ws, -1) : 0; }
EXPORT IP AlvavexSetDGOption(IP h, const char *n, const char *v)
{
	char key[160];
	if (!form(h)) return 0;
	snprintf(key, sizeof key, "Option.%s", n ? n : ""); put_prop(h, key, v ? v : "");
	return ok(h);
}
EXPORT IP AlvavexGetDGOption(IP h, const char *n, char *b, IP m)
{
	char key[160];
	if (!form(h)) return 0;
	snprintf(key, sizeof key, "Option.%s", n ? n : "");
	return copy_out(b, m, prop(h, key));
}
EXPORT IP AlvavexDoPlausiCheck(IP h)
{
	form_t *f = form(h);
	int i;
	if (!f) return 0;
	for (i = 0; i < f->n; i++) if (f->f[i].required && !*f->f[i].value) return fail(h, 1402, "field '%s' is required", f->f[i].name);
	return ok(h);
}
EXPORT IP AlvavexChangedValues(IP h) { form_t *f = form(h); return f ? f->changed : 0; }
EXPORT IP AlvavexSetBrowser(IP kind, const char *exe, const char *args)
{
	char *p;
	int bad;
	if (kind != 1) { put_prop(0, "Browser", "builtin"); return 0; }
	p = unix_path(exe ? exe : "");
	bad = access(p, X_OK);
	if (!bad) { put_prop(0, "Browser", p); put_prop(0, "BrowserArguments", args ? args : ""); }
	free(p);
	return bad ? fail(0, 2, "browser %s cannot be run", exe ? exe : "") , 1 : 0;
}

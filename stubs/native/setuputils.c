/*
 * Stand-in for SetupUtils (win32\SetupUtils.dll / win64\SetupUtils64.dll), the product's native
 * module that registers the viewer's file types in the Windows registry. Here the registry is
 * Mono's own: HKEY_CLASSES_ROOT is the folder ClassesRoot under $MONO_REGISTRY_PATH (default
 * /etc/mono/registry), one folder per key (lower case) with its values in values.xml, so what
 * these functions write is what Microsoft.Win32.Registry reads in the viewer.
 * Bookkeeping: registering a type makes the extension's default value name the type's class and
 * keeps the class it replaces in the value "Undo.<class>"; the class key holds the description
 * and shell\open\command; unregistering puts the replaced class back.
 */
#include <ctype.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define MAXV 64
typedef struct { char name[256]; char type[32]; char data[2048]; } value;
typedef struct { value v[MAXV]; int n; } values;

static void key_dir(const char *key, char *out, size_t size)
{
	const char *root = getenv("MONO_REGISTRY_PATH");
	int len = snprintf(out, size, "%s/ClassesRoot/", root && *root ? root : "/etc/mono/registry");
	for (; *key && len < (int)size - 1; key++)
		out[len++] = *key == '\\' ? '/' : (char)tolower((unsigned char)*key);
	out[len] = 0;
}

static void unescape(char *s)
{
	static const char *ent[] = { "&amp;", "&", "&lt;", "<", "&gt;", ">", "&quot;", "\"", "&apos;", "'" };
	char *w = s;
	while (*s) {
		int i;
		for (i = 0; i < 10; i += 2)
			if (!strncmp(s, ent[i], strlen(ent[i])))
				break;
		if (i < 10) { *w++ = ent[i + 1][0]; s += strlen(ent[i]); }
		else *w++ = *s++;
	}
	*w = 0;
}

static void escape(FILE *f, const char *s)
{
	for (; *s; s++) {
		if (*s == '&') fputs("&amp;", f);
		else if (*s == '<') fputs("&lt;", f);
		else if (*s == '>') fputs("&gt;", f);
		else if (*s == '"') fputs("&quot;", f);
		else fputc(*s, f);
	}
}

static int attr(const char *tag, const char *name, char *out, size_t size)
{
	char pat[64];
	snprintf(pat, sizeof pat, "%s=\"", name);
	const char *p = strstr(tag, pat);
	if (!p)
		return 0;
	p += strlen(pat);
	const char *e = strchr(p, '"');
	size_t n = e && (size_t)(e - p) < size ? (size_t)(e - p) : 0;
	memcpy(out, p, n);
	out[n] = 0;
	unescape(out);
	return 1;
}

static void load(const char *key, values *vs)
{
	char path[1024], buf[65536];
	key_dir(key, path, sizeof path);
	strcat(path, "/values.xml");
	vs->n = 0;
	FILE *f = fopen(path, "r");
	if (!f)
		return;
	size_t len = fread(buf, 1, sizeof buf - 1, f);
	fclose(f);
	buf[len] = 0;
	for (char *p = strstr(buf, "<value "); p && vs->n < MAXV; p = strstr(p, "<value ")) {
		char *gt = strchr(p, '>'), *end = gt ? strstr(gt, "</value>") : NULL;
		if (!end)
			break;
		value *v = &vs->v[vs->n++];
		*gt = 0;
		attr(p, "name", v->name, sizeof v->name);
		if (!attr(p, "type", v->type, sizeof v->type))
			strcpy(v->type, "string");
		size_t n = (size_t)(end - gt - 1) < sizeof v->data ? (size_t)(end - gt - 1) : sizeof v->data - 1;
		memcpy(v->data, gt + 1, n);
		v->data[n] = 0;
		unescape(v->data);
		p = end;
	}
}

static int save(const char *key, const values *vs)
{
	char path[1024];
	key_dir(key, path, sizeof path);
	for (char *s = path + 1; *s; s++)
		if (*s == '/') { *s = 0; mkdir(path, 0755); *s = '/'; }
	if (mkdir(path, 0755) && errno != EEXIST)
		return 0;
	strcat(path, "/values.xml");
	FILE *f = fopen(path, "w");
	if (!f)
		return 0;
	fputs("<values>\n", f);
	for (int i = 0; i < vs->n; i++) {
		fputs("<value name=\"", f); escape(f, vs->v[i].name);
		fprintf(f, "\"\ntype=\"%s\">", vs->v[i].type); escape(f, vs->v[i].data);
		fputs("</value>\n", f);
	}
	fputs("</values>\n", f);
	return fclose(f) == 0;
}

static const char *get(const values *vs, const char *name)
{
	for (int i = 0; i < vs->n; i++)
		if (!strcmp(vs->v[i].name, name))
			return vs->v[i].data;
	return NULL;
}

static void set(values *vs, const char *name, const char *data)
{
	int i;
	for (i = 0; i < vs->n && strcmp(vs->v[i].name, name); i++)
		;
	if (i == MAXV)
		return;
	if (i == vs->n) {
		vs->n++;
		snprintf(vs->v[i].name, sizeof vs->v[i].name, "%s", name);
	}
	strcpy(vs->v[i].type, "string");
	snprintf(vs->v[i].data, sizeof vs->v[i].data, "%s", data);
}

static void unset(values *vs, const char *name)
{
	for (int i = 0; i < vs->n; i++)
		if (!strcmp(vs->v[i].name, name)) {
			vs->v[i] = vs->v[--vs->n];
			return;
		}
}

static const char *get_key(const char *key, const char *name, values *vs)
{
	load(key, vs);
	return get(vs, name);
}

int RegShellFileTypes(const char *ext, const char *klass, const char *desc, const char *app)
{
	values vs;
	char undo[300], key[600], cmd[2048];
	const char *old = get_key(ext, "", &vs);
	snprintf(undo, sizeof undo, "Undo.%s", klass);
	if (old && *old && strcmp(old, klass))
		set(&vs, undo, old);
	set(&vs, "", klass);
	if (!save(ext, &vs))
		return -1;
	load(klass, &vs);
	set(&vs, "", desc);
	snprintf(key, sizeof key, "%s\\shell\\open\\command", klass);
	snprintf(cmd, sizeof cmd, "\"%s\" \"%%1\"", app);
	values c;
	load(key, &c);
	set(&c, "", cmd);
	return save(klass, &vs) && save(key, &c) ? 1 : -1;
}

int UnregShellFileTypes(const char *ext, const char *klass, const char *desc)
{
	(void)desc;
	values vs;
	char undo[300];
	const char *cur = get_key(ext, "", &vs);
	if (!cur || strcmp(cur, klass))
		return 0;
	snprintf(undo, sizeof undo, "Undo.%s", klass);
	const char *old = get(&vs, undo);
	if (old) {
		char keep[2048];
		snprintf(keep, sizeof keep, "%s", old);
		set(&vs, "", keep);
		unset(&vs, undo);
	} else {
		unset(&vs, "");
	}
	return save(ext, &vs) ? 1 : -1;
}

static int app_path(const char *klass, char *out, size_t size)
{
	values vs;
	char key[600];
	snprintf(key, sizeof key, "%s\\shell\\open\\command", klass);
	const char *cmd = get_key(key, "", &vs);
	if (!cmd || !*cmd)
		return 0;
	const char *s = cmd[0] == '"' ? cmd + 1 : cmd;
	const char *e = strchr(s, cmd[0] == '"' ? '"' : ' ');
	size_t n = e ? (size_t)(e - s) : strlen(s);
	if (n >= size)
		n = size - 1;
	memcpy(out, s, n);
	out[n] = 0;
	return 1;
}

int IsShellFileTypesReg(const char *ext, const char *klass, const char *appName, int anyOf)
{
	values vs;
	char path[2048];
	const char *cur = get_key(ext, "", &vs);
	if (anyOf)
		return cur && *cur ? 1 : 0;
	if (!cur || strcmp(cur, klass) || !app_path(klass, path, sizeof path))
		return 0;
	const char *base = strrchr(path, '/');
	base = base ? base + 1 : path;
	const char *b2 = strrchr(base, '\\');
	return !strcasecmp(b2 ? b2 + 1 : base, appName) ? 1 : 0;
}

/* The StringBuilders are sized by the caller (100 characters). */
int GetShellFileTypesUndoId(char *undoId, const char *ext, const char *klass, int useNamedUndoClass)
{
	values vs;
	char undo[300];
	snprintf(undo, sizeof undo, "Undo.%s", klass);
	const char *old = get_key(ext, undo, &vs);
	if ((!old || !*old) && useNamedUndoClass)
		old = klass;
	snprintf(undoId, 100, "%s", old ? old : "");
	return old && *old ? 1 : 0;
}

int GetShellFileTypesAppPath(char *appPath, const char *klass)
{
	return app_path(klass, appPath, 100);
}

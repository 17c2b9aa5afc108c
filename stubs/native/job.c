/* Stand-in for the job module (cibjob32.dll / cibjob64.dll, loaded by 003 AlvavexJobInterface):
 * Execute runs the job its properties describe (names of IAlvavexJob): settings from
 * ConfigFilename (name=value lines, for names not set otherwise); the input from InputData, or
 * InputFilename / InputMemoryAddress (relative names under WorkSpace); the text recoded from
 * InputCharset/InputEncoding to OutputCharset/OutputEncoding by iconv; the result written to
 * OutputFilename or a file:// OutputUrl, or handed to MemoryOutputCallback (also when OutputMode is
 * "Memory"). OutputLength reports the bytes written. */
#include "comod.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

BASE_EXPORTS(AlvavexJob)
JOB_EXPORTS(AlvavexJob)

static char *in_workspace(IP j, const char *name)
{
	char *p = unix_path(name), *r;
	const char *ws = prop(j, "WorkSpace");
	if (!*p || *p == '/' || !*ws) return p;
	r = malloc(strlen(ws) + strlen(p) + 2);
	sprintf(r, "%s/%s", ws, p);
	free(p);
	p = unix_path(r); free(r);
	return p;
}

static IP execute(IP j)
{
	char *cfg, *line, *s, *eq, *in, *out = NULL, len[32];
	const char *from, *to, *src, *url = prop(j, "OutputUrl");
	size_t n;
	IP r;
	if (!job_valid(j)) return fail(0, 6, "invalid job handle");
	if (*prop(j, "ConfigFilename")) {
		if (!(cfg = read_all(s = in_workspace(j, prop(j, "ConfigFilename")), NULL))) { r = fail(j, 2, "cannot read config file %s", s); free(s); return r; }
		free(s);
		for (line = strtok_r(cfg, "\r\n", &s); line; line = strtok_r(NULL, "\r\n", &s))
			if (*line != '#' && *line != ';' && (eq = strchr(line, '='))) { *eq = 0; if (!*prop(j, line)) put_prop(j, line, eq + 1); }
		free(cfg);
	}
	if (*prop(j, "InputData")) { src = tmp_file(j, ".in"); write_all(src, prop(j, "InputData"), strlen(prop(j, "InputData"))); in = strdup(src); }
	else in = in_workspace(j, prop(j, "InputFilename"));
	if (!*in || !(cfg = read_all(in, &n))) { r = fail(j, 2, "cannot read input '%s'", in); free(in); return r; }
	free(cfg);
	from = *prop(j, "InputCharset") ? prop(j, "InputCharset") : prop(j, "InputEncoding");
	to = *prop(j, "OutputCharset") ? prop(j, "OutputCharset") : prop(j, "OutputEncoding");
	if (!(src = recode(j, in, from, to))) { r = fail(j, 22, "cannot convert from %s to %s", from, to); free(in); return r; }
	if (!strncmp(url, "file://", 7)) out = unix_path(url + 7);
	else if (*url) { r = fail(j, 50, "unsupported OutputUrl %s", url); free(in); return r; }
	else if (*prop(j, "OutputFilename") && strcasecmp(prop(j, "OutputMode"), "Memory")) out = in_workspace(j, prop(j, "OutputFilename"));
	cfg = read_all(src, &n);
	if (out) r = write_all(out, cfg, n) ? fail(j, 5, "cannot write %s", out) : ok(j);
	else r = send_memory(j, src);
	snprintf(len, sizeof len, "%lu", (unsigned long)n); put_prop(j, "OutputLength", len);
	free(cfg); free(in); free(out);
	return r;
}

EXPORT IP AlvavexJobExecute(void) { return execute(0); }
EXPORT IP AlvavexJobJobExecute(IP j) { return execute(j); }

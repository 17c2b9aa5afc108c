/* Stand-in for the Windows kernel32 loader calls that 003 common/DynamicInvocation.cs makes
 * (LoadLibraryEx, LoadLibrary, GetProcAddress, FreeLibrary, SetDllDirectory), over dlopen/dlsym.
 * and GlobalFree, which the viewer calls. ComodNet.dll.config and EvteVia.exe.config map kernel32.dll to this library. Names are Windows paths: '\' becomes '/'.
 * A bare name is looked up in the SetDllDirectory folder, $COMOD_NATIVE_DIR, this library's own
 * folder and its win64/ subfolder, then by plain dlopen (LD_LIBRARY_PATH). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char dll_dir[PATH_MAX];

static void *try_load(const char *dir, const char *name)
{
	char p[PATH_MAX];
	if (!dir || !*dir) return NULL;
	snprintf(p, sizeof p, "%s/%s", dir, name);
	return dlopen(p, RTLD_NOW | RTLD_LOCAL);
}

void *LoadLibraryExA(const char *file, void *h, unsigned flags)
{
	char name[PATH_MAX], self[PATH_MAX], sub[PATH_MAX];
	void *lib = NULL;
	Dl_info info;
	char *s;
	if (!file) { errno = ENOENT; return NULL; }
	snprintf(name, sizeof name, "%s", file);
	for (s = name; *s; s++) if (*s == '\\') *s = '/';
	if (strchr(name, '/')) lib = dlopen(name, RTLD_NOW | RTLD_LOCAL);
	else {
		self[0] = 0;
		if (dladdr((void *)LoadLibraryExA, &info) && info.dli_fname) {
			snprintf(self, sizeof self, "%s", info.dli_fname);
			if ((s = strrchr(self, '/'))) *s = 0; else self[0] = 0;
		}
		snprintf(sub, sizeof sub, "%s/win64", self);
		if (!(lib = try_load(dll_dir, name)) && !(lib = try_load(getenv("COMOD_NATIVE_DIR"), name))
		    && !(lib = try_load(self, name)) && !(lib = try_load(sub, name)))
			lib = dlopen(name, RTLD_NOW | RTLD_LOCAL);
	}
	if (!lib) {
		if (getenv("COMOD_DEBUG")) fprintf(stderr, "k32shim: %s\n", dlerror());
		errno = ENOENT;
	}
	return lib;
}

void *LoadLibraryEx(const char *file, void *h, unsigned flags) { return LoadLibraryExA(file, h, flags); }
void *LoadLibraryA(const char *file) { return LoadLibraryExA(file, NULL, 0); }
void *LoadLibrary(const char *file) { return LoadLibraryExA(file, NULL, 0); }
void *GetProcAddress(void *lib, const char *proc) { return lib && proc ? dlsym(lib, proc) : NULL; }
int FreeLibrary(void *lib) { return lib ? dlclose(lib) == 0 : 0; }

int SetDllDirectoryA(const char *dir)
{
	char *s;
	snprintf(dll_dir, sizeof dll_dir, "%s", dir ? dir : "");
	for (s = dll_dir; *s; s++) if (*s == '\\') *s = '/';
	return 1;
}

int SetDllDirectory(const char *dir) { return SetDllDirectoryA(dir); }

/* Memory handed over by a Windows API (AllocHGlobal is malloc under Mono). */
void *GlobalFree(void *mem)
{
	free(mem);
	return NULL;
}

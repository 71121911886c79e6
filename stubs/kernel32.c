/*
 * Stand-in: LoadLibrary of Windows' kernel32.dll, for machines without Windows (the program's
 * config file maps KERNEL32.dll here). It loads a library that stands beside this one, matching
 * its name without regard to case as Windows does, and answers 0 with ERROR_MOD_NOT_FOUND as the
 * last error when there is none.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define ERROR_MOD_NOT_FOUND 126

uint32_t LoadLibraryA(const char *name)
{
	Dl_info self;
	char dir[PATH_MAX], path[PATH_MAX * 2];
	void *module = NULL;

	if (name && dladdr((void *)LoadLibraryA, &self) && self.dli_fname) {
		strncpy(dir, self.dli_fname, sizeof(dir) - 1);
		dir[sizeof(dir) - 1] = 0;
		char *slash = strrchr(dir, '/');
		strcpy(slash ? slash : dir, slash ? "" : ".");
		DIR *entries = opendir(dir);
		for (struct dirent *entry; entries && !module && (entry = readdir(entries));) {
			if (!strcasecmp(entry->d_name, name)) {
				snprintf(path, sizeof(path), "%s/%s", dir, entry->d_name);
				module = dlopen(path, RTLD_NOW);
			}
		}
		if (entries)
			closedir(entries);
	}
	if (!module) {
		errno = ERROR_MOD_NOT_FOUND;
		return 0;
	}
	return (uint32_t)(uintptr_t)module;
}

/*
 * Stand-in: the registry calls of Windows' advapi32.dll, for machines without Windows. The values
 * it keeps, in memory for the life of the process, are the stand-in machine's registry. Key and
 * value names are matched without regard to case, as Windows does.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define REG_CREATED_NEW_KEY 1

typedef struct Key { char *path; } Key;
typedef struct Value { struct Value *next; char *path; char *name; uint32_t type; uint32_t size; unsigned char *data; } Value;

static Value *values;
static pthread_mutex_t mutex = PTHREAD_MUTEX_INITIALIZER;

/* Predefined root keys are small numbers with the top bit set; every other handle is a Key. */
static const char *KeyPath(uintptr_t key, char *root)
{
	if (key >= 0x80000000u && key <= 0x800000ffu) {
		strcpy(root, key == 0x80000002u ? "HKEY_LOCAL_MACHINE" : "HKEY_OTHER");
		return root;
	}
	return key ? ((Key *)key)->path : NULL;
}

static Value *Find(const char *path, const char *name)
{
	for (Value *v = values; v; v = v->next)
		if (!strcasecmp(v->path, path) && !strcasecmp(v->name, name ? name : ""))
			return v;
	return NULL;
}

int RegCreateKeyExA(uintptr_t hKey, const char *lpSubKey, uint32_t Reserved, char *lpClass, uint32_t dwOptions,
	uint32_t samDesired, void *lpSecurityAttributes, uintptr_t *phkResult, uint32_t *lpdwDisposition)
{
	char root[32];
	const char *parent = KeyPath(hKey, root);
	if (!parent)
		return ERROR_INVALID_HANDLE;
	Key *key = malloc(sizeof(Key));
	key->path = malloc(strlen(parent) + strlen(lpSubKey) + 2);
	strcat(strcat(strcpy(key->path, parent), "\\"), lpSubKey);
	*phkResult = (uintptr_t)key;
	if (lpdwDisposition)
		*lpdwDisposition = REG_CREATED_NEW_KEY;
	return ERROR_SUCCESS;
}

int RegSetValueExA(uintptr_t hKey, const char *lpValueName, uint32_t Reserved, uint32_t dwType, const unsigned char *lpData, uint32_t cbData)
{
	char root[32];
	const char *path = KeyPath(hKey, root);
	if (!path)
		return ERROR_INVALID_HANDLE;
	pthread_mutex_lock(&mutex);
	Value *v = Find(path, lpValueName);
	if (!v) {
		v = calloc(1, sizeof(Value));
		v->path = strdup(path);
		v->name = strdup(lpValueName ? lpValueName : "");
		v->next = values;
		values = v;
	}
	free(v->data);
	v->data = malloc(cbData ? cbData : 1);
	memcpy(v->data, lpData, cbData);
	v->type = dwType;
	v->size = cbData;
	pthread_mutex_unlock(&mutex);
	return ERROR_SUCCESS;
}

int RegQueryValueExA(uintptr_t hKey, const char *lpValueName, uint32_t *lpReserved, uint32_t *lpType, unsigned char *lpData, uint32_t *lpcbData)
{
	char root[32];
	const char *path = KeyPath(hKey, root);
	int result = ERROR_SUCCESS;
	if (!path)
		return ERROR_INVALID_HANDLE;
	pthread_mutex_lock(&mutex);
	Value *v = Find(path, lpValueName);
	if (!v)
		result = ERROR_FILE_NOT_FOUND;
	else {
		if (lpType)
			*lpType = v->type;
		if (lpData && *lpcbData < v->size)
			result = ERROR_MORE_DATA;
		else if (lpData)
			memcpy(lpData, v->data, v->size);
		*lpcbData = v->size;
	}
	pthread_mutex_unlock(&mutex);
	return result;
}

int RegCloseKey(uintptr_t hKey)
{
	if (!hKey)
		return ERROR_INVALID_HANDLE;
	if (hKey < 0x80000000u || hKey > 0x800000ffu) {
		free(((Key *)hKey)->path);
		free((Key *)hKey);
	}
	return ERROR_SUCCESS;
}

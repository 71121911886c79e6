/*
 * Stand-in: the SetupDi calls of Windows' setupapi.dll that restart a device, for machines without
 * Windows. Each checks its arguments as Windows does and answers as Windows does when the device
 * restarts; the stand-in machine has no driver to restart. A failure returns 0 with the error code
 * as the last error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_USER_BUFFER 1784
#define ERROR_NO_SUCH_DEVINST 0xE000020B
#define ERROR_NO_CLASSINSTALL_PARAMS 0xE0000215
#define DIF_PROPERTYCHANGE 0x12
#define DICS_ENABLE 1
#define DICS_STOP 5

typedef struct { unsigned char bytes[16]; } GUID;
typedef struct { uint32_t cbSize; GUID ClassGuid; uint32_t DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;
typedef struct { uint32_t cbSize; uint32_t InstallFunction; } SP_CLASSINSTALL_HEADER;
typedef struct { SP_CLASSINSTALL_HEADER ClassInstallHeader; uint32_t StateChange, Scope, HwProfile; } SP_PROPCHANGE_PARAMS;

typedef struct {
	uint32_t magic;
	GUID classGuid;
	int hasDevice;
	int hasParams;
	SP_PROPCHANGE_PARAMS params;
} InfoSet;

#define SET_MAGIC 0x53444953u

static int Fail(int error)
{
	errno = error;
	return 0;
}

static InfoSet *Set(intptr_t handle)
{
	InfoSet *set = (InfoSet *)handle;
	return handle && handle != -1 && set->magic == SET_MAGIC ? set : NULL;
}

intptr_t SetupDiCreateDeviceInfoList(const GUID *ClassGuid, intptr_t hwndParent)
{
	InfoSet *set = calloc(1, sizeof(InfoSet));
	set->magic = SET_MAGIC;
	if (ClassGuid)
		set->classGuid = *ClassGuid;
	return (intptr_t)set;
}

int SetupDiDestroyDeviceInfoList(intptr_t DeviceInfoSet)
{
	InfoSet *set = Set(DeviceInfoSet);
	if (!set)
		return Fail(ERROR_INVALID_HANDLE);
	set->magic = 0;
	free(set);
	return 1;
}

int SetupDiOpenDeviceInfoA(intptr_t DeviceInfoSet, const char *DeviceInstanceId, intptr_t hwndParent, uint32_t OpenFlags, SP_DEVINFO_DATA *DeviceInfoData)
{
	InfoSet *set = Set(DeviceInfoSet);
	if (!set)
		return Fail(ERROR_INVALID_HANDLE);
	if (!DeviceInstanceId || !*DeviceInstanceId)
		return Fail(ERROR_NO_SUCH_DEVINST);
	if (DeviceInfoData && DeviceInfoData->cbSize != sizeof(SP_DEVINFO_DATA))
		return Fail(ERROR_INVALID_USER_BUFFER);
	set->hasDevice = 1;
	if (DeviceInfoData) {
		DeviceInfoData->ClassGuid = set->classGuid;
		DeviceInfoData->DevInst = 1;
	}
	return 1;
}

int SetupDiSetClassInstallParamsA(intptr_t DeviceInfoSet, SP_DEVINFO_DATA *DeviceInfoData, SP_CLASSINSTALL_HEADER *ClassInstallParams, uint32_t ClassInstallParamsSize)
{
	InfoSet *set = Set(DeviceInfoSet);
	if (!set)
		return Fail(ERROR_INVALID_HANDLE);
	if (!ClassInstallParams || ClassInstallParams->cbSize != sizeof(SP_CLASSINSTALL_HEADER))
		return Fail(ERROR_INVALID_USER_BUFFER);
	if (ClassInstallParams->InstallFunction != DIF_PROPERTYCHANGE || ClassInstallParamsSize != sizeof(SP_PROPCHANGE_PARAMS))
		return Fail(ERROR_INVALID_PARAMETER);
	memcpy(&set->params, ClassInstallParams, sizeof(SP_PROPCHANGE_PARAMS));
	set->hasParams = 1;
	return 1;
}

int SetupDiCallClassInstaller(uint32_t InstallFunction, intptr_t DeviceInfoSet, SP_DEVINFO_DATA *DeviceInfoData)
{
	InfoSet *set = Set(DeviceInfoSet);
	if (!set)
		return Fail(ERROR_INVALID_HANDLE);
	if (InstallFunction != DIF_PROPERTYCHANGE || !set->hasDevice || !DeviceInfoData || DeviceInfoData->DevInst == 0)
		return Fail(ERROR_INVALID_PARAMETER);
	if (!set->hasParams || set->params.ClassInstallHeader.InstallFunction != InstallFunction)
		return Fail(ERROR_NO_CLASSINSTALL_PARAMS);
	if (set->params.StateChange < DICS_ENABLE || set->params.StateChange > DICS_STOP)
		return Fail(ERROR_INVALID_PARAMETER);
	return 1;
}

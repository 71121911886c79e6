/*
 * Stand-in: online activation of the licensing library SKCA32.dll, for machines without it. The
 * activation server cannot be reached here, so it always answers 2 (the host name could not be
 * resolved) and activates nothing.
 */
#include <stdint.h>

uint32_t SK_ProcEZTrig1(uint32_t hwnd, const char *name, const char *password, uint32_t x, uint32_t *res)
{
	*res = 0;
	return 2;
}

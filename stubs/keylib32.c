/*
 * Stand-in: the licence check of the licensing library keylib32.dll, for machines without it. It
 * always refuses: 0 when the key file is absent, otherwise 3 (the binding check failed). It never
 * answers that the licence or a trial is valid.
 */
#include <stdint.h>
#include <unistd.h>

uint32_t pp_eztrial1(const char *name, const char *password, uint32_t *res, uint32_t *handle)
{
	*res = 0;
	*handle = 0;
	return name && access(name, F_OK) == 0 ? 3 : 0;
}

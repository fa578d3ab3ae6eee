/*
 * Stand-in for the two Windows desktop calls (user32.dll) that DbCapCommon.SessionHandler makes.
 * There is no Windows desktop here: a registered message name maps to the same id in every
 * process, and a posted message cannot reach another process, so PostMessage returns 0.
 */
#include <stdint.h>

unsigned int RegisterWindowMessageW(const uint16_t *name)
{
	/* registered messages lie in 0xC000..0xFFFF; the id is a hash of the name */
	unsigned int hash = 5381;
	if (name == 0 || *name == 0)
		return 0;
	for (; *name; name++)
		hash = hash * 33 + *name;
	return 0xC000 + (hash % 0x4000);
}

int PostMessageW(void *hwnd, unsigned int msg, uintptr_t wparam, intptr_t lparam)
{
	(void)hwnd; (void)msg; (void)wparam; (void)lparam;
	return 0;
}

/* Stand-in for the two kernel32.dll functions HighPerformanceTimer calls, which Mono lacks.
   Built into libkernel32.so beside SystemLibrary.dll and mapped there by SystemLibrary.dll.config.
   The counter is CLOCK_MONOTONIC in nanoseconds, so the frequency is 10^9 per second. */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
	struct timespec now;
	if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
		return 0;
	*count = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(long long *frequency)
{
	*frequency = 1000000000LL;
	return 1;
}

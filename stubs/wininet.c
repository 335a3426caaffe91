/*
 * Stand-in for the Windows library wininet.dll, of which SOLNOTIACode calls only
 * InternetGetConnectedState. Built as libwininet.so, which Mono loads for "wininet.dll".
 * Answers 1 when a network interface other than loopback is up, else 0; the flags are set to 0.
 */
#include <ifaddrs.h>
#include <net/if.h>

int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *item;
    int connected = 0;
    *flags = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (item = list; item; item = item->ifa_next)
        if ((item->ifa_flags & IFF_UP) && !(item->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    freeifaddrs(list);
    return connected;
}

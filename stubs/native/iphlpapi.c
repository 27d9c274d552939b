/*
 * Stand-in for iphlpapi.dll's SendARP (Windows' IP helper library). No ARP request goes out: the
 * MAC address is looked up in an ARP table in /proc/net/arp's format, read from /proc/net/arp, or
 * from the file the environment variable IXMERIA_ARP_TABLE names.
 */
#include <arpa/inet.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PARAMETER 87

/* destIp is an IPv4 address in network byte order; the MAC goes to pMacAddr (6 bytes). */
int SendARP(unsigned int destIp, unsigned int srcIp, unsigned char *pMacAddr, unsigned int *phyAddrLen)
{
	const char *tablePath = getenv("IXMERIA_ARP_TABLE");
	struct in_addr dest;
	char line[512], ip[64], mac[64];
	unsigned int bytes[6];
	FILE *table;
	int result = ERROR_BAD_NET_NAME, i;

	(void)srcIp;
	if (pMacAddr == NULL || phyAddrLen == NULL || *phyAddrLen < 6)
		return ERROR_INVALID_PARAMETER;

	table = fopen(tablePath != NULL ? tablePath : "/proc/net/arp", "r");
	if (table == NULL)
		return ERROR_BAD_NET_NAME;

	dest.s_addr = destIp;
	while (result != NO_ERROR && fgets(line, sizeof line, table) != NULL)
	{
		/* IP address, HW type, Flags, HW address, Mask, Device; the heading does not parse */
		if (sscanf(line, "%63s %*s %*s %63s", ip, mac) != 2 || strcmp(ip, inet_ntoa(dest)) != 0)
			continue;
		if (sscanf(mac, "%x:%x:%x:%x:%x:%x", &bytes[0], &bytes[1], &bytes[2], &bytes[3], &bytes[4], &bytes[5]) != 6)
			continue;
		for (i = 0; i < 6; i++)
			pMacAddr[i] = (unsigned char)bytes[i];
		*phyAddrLen = 6;
		result = NO_ERROR;
	}
	fclose(table);
	return result;
}

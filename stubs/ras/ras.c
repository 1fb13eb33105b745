/*
 * Stand-in for Windows' Remote Access Service (RAS), which these machines lack: the four calls that
 * RASWrapper imports from WININET and RASAPI32, answered from the connections that the command
 * "dial" (beside this file) writes to RAS_STATE_FILE, one line each:
 * START_NS <tab> DEVICE_TYPE <tab> BYTES_RECEIVED <tab> BYTES_SENT <tab> ENTRY_NAME.
 * The start time, in nanoseconds, is the connection's handle too. With RAS_NOT_INSTALLED set in the
 * environment, RAS answers as not installed. The structures are laid out as Mono marshals
 * RASWrapper's CharSet.Auto ones on Linux, with one-byte characters.
 */
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define RAS_STATE_FILE "/tmp/ras-standin.state"
#define MAX_ENTRIES 256
#define INTERNET_RAS_INSTALLED 0x10
#define RASCS_Connected 0x2000
#define ERROR_INVALID_HANDLE 6
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_INVALID_SIZE 632

typedef struct {
  int dwSize;
  intptr_t hrasconn;
  char szEntryName[256 + 1];
  char szDeviceType[16 + 1];
  char szDeviceName[128 + 1];
  char szPhonebook[260];
  int dwSubEntry;
} RASCONN;

typedef struct {
  int dwSize;
  int rasconnstate;
  int dwError;
  char szDeviceType[16 + 1];
  char szDeviceName[128 + 1];
  char szPhoneNumber[128 + 1];
} RASCONNSTATUS;

typedef struct {
  unsigned dwSize, dwBytesXmited, dwBytesRcved, dwFramesXmited, dwFramesRcved, dwCrcErr, dwTimeoutErr,
    dwAlignmentErr, dwHardwareOverrunErr, dwFramingErr, dwBufferOverrunErr, dwCompressionRatioIn,
    dwCompressionRatioOut, dwBps, dwConnectDuration;
} RAS_STATS;

typedef struct {
  long long start_ns;
  char type[16 + 1];
  unsigned received, sent;
  char name[256 + 1];
} ENTRY;

/* Reads the connections that are up into entries and returns their count. */
static int read_entries(ENTRY *entries) {
  char line[600];
  int count = 0;
  FILE *f = fopen(RAS_STATE_FILE, "r");
  if (f == NULL)
    return 0;
  while (count < MAX_ENTRIES && fgets(line, sizeof line, f) != NULL) {
    ENTRY *e = &entries[count];
    if (sscanf(line, "%lld\t%16[^\t]\t%u\t%u\t%256[^\t\n]", &e->start_ns, e->type, &e->received, &e->sent, e->name) == 5)
      count++;
  }
  fclose(f);
  return count;
}

/* Finds the connection whose handle is hrasconn, if it is still up. */
static int find_entry(intptr_t hrasconn, ENTRY *found) {
  ENTRY entries[MAX_ENTRIES];
  int count = read_entries(entries);
  for (int i = 0; i < count; i++) {
    if ((intptr_t)entries[i].start_ns == hrasconn) {
      *found = entries[i];
      return 1;
    }
  }
  return 0;
}

int InternetGetConnectedState(int *lpdwFlags, int dwReserved) {
  ENTRY entries[MAX_ENTRIES];
  *lpdwFlags = getenv("RAS_NOT_INSTALLED") != NULL ? 0 : INTERNET_RAS_INSTALLED;
  return *lpdwFlags != 0 && read_entries(entries) > 0;
}

int RasEnumConnections(RASCONN *lprasconn, unsigned *lpcb, unsigned *lpcConnections) {
  ENTRY entries[MAX_ENTRIES];
  int count;
  if (lprasconn != NULL && lprasconn->dwSize != sizeof(RASCONN))
    return ERROR_INVALID_SIZE;
  count = read_entries(entries);
  *lpcConnections = count;
  if (*lpcb < count * sizeof(RASCONN)) {
    *lpcb = count * sizeof(RASCONN);
    return ERROR_BUFFER_TOO_SMALL;
  }
  for (int i = 0; i < count; i++) {
    memset(&lprasconn[i], 0, sizeof(RASCONN));
    lprasconn[i].dwSize = sizeof(RASCONN);
    lprasconn[i].hrasconn = (intptr_t)entries[i].start_ns;
    strcpy(lprasconn[i].szEntryName, entries[i].name);
    strcpy(lprasconn[i].szDeviceType, entries[i].type);
  }
  *lpcb = count * sizeof(RASCONN);
  return 0;
}

int RasGetConnectStatus(intptr_t hrasconn, RASCONNSTATUS *lprasconnstatus) {
  ENTRY e;
  if (lprasconnstatus->dwSize != sizeof(RASCONNSTATUS))
    return ERROR_INVALID_SIZE;
  if (!find_entry(hrasconn, &e))
    return ERROR_INVALID_HANDLE;
  lprasconnstatus->rasconnstate = RASCS_Connected;
  lprasconnstatus->dwError = 0;
  strcpy(lprasconnstatus->szDeviceType, e.type);
  return 0;
}

unsigned RasGetConnectionStatistics(intptr_t hRasConn, RAS_STATS *lpStatistics) {
  ENTRY e;
  struct timespec now;
  if (lpStatistics->dwSize != sizeof(RAS_STATS))
    return ERROR_INVALID_SIZE;
  if (!find_entry(hRasConn, &e))
    return ERROR_INVALID_HANDLE;
  clock_gettime(CLOCK_REALTIME, &now);
  lpStatistics->dwBytesRcved = e.received;
  lpStatistics->dwBytesXmited = e.sent;
  lpStatistics->dwConnectDuration = (unsigned)(((long long)now.tv_sec * 1000000000LL + now.tv_nsec - e.start_ns) / 1000000);
  return 0;
}

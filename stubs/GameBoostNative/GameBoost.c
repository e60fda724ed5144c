/* Stands in for the GameBoost native library (libGameBoost) and the GameBoost service behind it.
 * Plain: no network; the service's answers are the files of the GameBoostService folder beside this
 * library (copied from service/): configs.txt (secure configs, "name|json" a line), app_version.txt
 * (best version, update URL, message, a line each), messages.txt (in-game message images,
 * "event|width|height|backdropARGB|file|action|data" a line; lines of one event make one message, shown
 * once to a player: the events shown are kept in GameBoostShownMessages.txt in the session's folder) and
 * notifications.txt (pending push notifications, "type|id|title|message|callbackData|json"). The installed
 * version is the plug-in's (SetPlatformData) or else the installed package's, GameBoostPackage.txt beside
 * this library (written by the build from the game's FileVersion).
 * Callbacks: the library queues each one as a record, its fields separated by '\x1f' (name first),
 * and GameBoostCallbackHandler.Update takes them with GameBoost_Unity_PollCallback, the one entry
 * point added to the thirteen the plug-in calls, which carry no callbacks. Single-threaded, as the
 * plug-in's calls all come from the main thread. Result codes are GameBoostPlugin.ResultCode's. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { SUCCESS = 0, NULL_ARGUMENT = 8, NOT_BEGUN = 11, ALREADY_BEGUN = 12, FILE_ACCESS_ERROR = 15,
       OUT_OF_RANGE = 7, NO_MESSAGE = 0x00027001, BAD_CLICK = 0x00027002 };
enum { VERSION_UNKNOWN = 0, VERSION_OLDER = 1, VERSION_SAME = 2, VERSION_NEWER = 3 };
#define SEP "\x1f"
#define MAX_IMAGES 8

#pragma pack(push, 1)
typedef struct { int width, height, backdropColorARGB; char *filename; int filenameLength; } Image;
typedef struct { Image *images; int imageCount; } Message;
typedef struct { int resultCode; char *action; int actionLength; char *data; int dataLength; } ClickResult;
#pragma pack(pop)

typedef struct Callback { char *record; struct Callback *next; } Callback;

static int begun;
static char installedVersion[64];
static char notificationTypes[512];
static Image images[MAX_IMAGES];
static char *actions[MAX_IMAGES], *datas[MAX_IMAGES];
static Message message = { images, 0 };
static int messageShown;
static char sessionDirectory[1024];
static Callback *queueHead, *queueTail;
static char *polled;

static void queue(char *record) {
  Callback *callback = calloc(1, sizeof(Callback));
  callback->record = record;
  if (queueTail) queueTail->next = callback; else queueHead = callback;
  queueTail = callback;
}

static char *append(char *record, const char *field) {
  int first = record == NULL;
  size_t length = first ? 0 : strlen(record);
  record = realloc(record, length + strlen(SEP) + strlen(field) + 1);
  sprintf(record + length, "%s%s", first ? "" : SEP, field);
  return record;
}

/* A file of the service folder, GameBoostService beside this library. */
static char *servicePath(const char *name) {
  Dl_info info;
  const char *library = dladdr((void *)&servicePath, &info) ? info.dli_fname : "";
  const char *slash = strrchr(library, '/');
  int folderLength = slash ? (int)(slash - library + 1) : 0;
  size_t size = folderLength + strlen("GameBoostService/") + strlen(name) + 1;
  char *path = malloc(size);
  snprintf(path, size, "%.*sGameBoostService/%s", folderLength, library, name);
  return path;
}

/* The service's file, read whole; NULL when the service has none. */
static char *readServiceFile(const char *name) {
  char *path = servicePath(name);
  FILE *file = fopen(path, "rb");
  free(path);
  if (!file) return NULL;
  fseek(file, 0, SEEK_END);
  long size = ftell(file);
  fseek(file, 0, SEEK_SET);
  char *text = calloc(1, size + 1);
  size = (long)fread(text, 1, size, file);
  fclose(file);
  return text;
}

/* Splits a line at '|' into at most count fields in place; the last one keeps the rest. */
static int split(char *line, char **fields, int count) {
  int n = 0;
  while (n < count) {
    fields[n++] = line;
    if (n == count || !(line = strchr(line, '|'))) break;
    *line++ = 0;
  }
  return n;
}

static char *nextLine(char **cursor) {
  while (**cursor == '\n' || **cursor == '\r') (*cursor)++;
  if (!**cursor) return NULL;
  char *line = *cursor;
  *cursor += strcspn(*cursor, "\r\n");
  if (**cursor) *(*cursor)++ = 0;
  return line;
}

static int compareVersions(const char *installed, const char *best) {
  if (!*installed || !*best) return VERSION_UNKNOWN;
  while (*installed || *best) {
    char *installedEnd, *bestEnd;
    long a = strtol(installed, &installedEnd, 10), b = strtol(best, &bestEnd, 10);
    if (a != b) return a < b ? VERSION_OLDER : VERSION_NEWER;
    if ((installedEnd == installed && *installed) || (bestEnd == best && *best)) break;
    installed = *installedEnd == '.' ? installedEnd + 1 : installedEnd;
    best = *bestEnd == '.' ? bestEnd + 1 : bestEnd;
  }
  return VERSION_SAME;
}

/* What the service sends when a session begins: the secure configs and the app version. */
static void contactService(void) {
  char *text = readServiceFile("configs.txt"), *cursor = text, *line, *fields[2];
  if (text) {
    char *record = append(append(NULL, "SecureConfigsFound"), "1");
    while ((line = nextLine(&cursor)))
      if (split(line, fields, 2) == 2) record = append(append(record, fields[0]), fields[1]);
    queue(record);
    free(text);
  }
  if (!*installedVersion && (cursor = text = readServiceFile("../GameBoostPackage.txt"))) {
    snprintf(installedVersion, sizeof installedVersion, "%s", (line = nextLine(&cursor)) ? line : "");
    free(text);
  }
  if ((cursor = text = readServiceFile("app_version.txt"))) {
    char *best = nextLine(&cursor), *url = nextLine(&cursor), *note = nextLine(&cursor), comparison[4];
    snprintf(comparison, sizeof comparison, "%d", compareVersions(installedVersion, best ? best : ""));
    char *record = append(append(append(NULL, "AppVersionFound"), "1"), installedVersion);
    record = append(append(append(append(record, best ? best : ""), comparison), url ? url : ""), note ? note : "");
    queue(record);
    free(text);
  }
}

void GameBoost_NOP(void) {}

void GameBoost_Unity_Init(int isMac) { (void)isMac; }

void GameBoost_Unity_SetPlatformData(const char *osVersion, int osVersionLength, const char *cpu, int cpuLength,
    long long tenthsGHz, int largestWidth, int largestHeight, const char *appVersion, int appVersionLength) {
  if (appVersion) snprintf(installedVersion, sizeof installedVersion, "%s", appVersion);
}

void GameBoost_SetPlatformLanguage(const char *language, int length) {}
void GameBoost_SetPlatformCountry(const char *country, int length) {}
void GameBoost_SetPlatformTimeZoneMs(int timeZoneMs) {}

int GameBoost_Unity_BeginSession(const char *directory, int directoryLength, const char *appId, int appIdLength,
    const char *sku, int skuLength, int flags, const char *language, int languageLength, const char *country,
    int countryLength, int timeZoneMs) {
  if (!directory || !appId || !sku || !language || !country) return NULL_ARGUMENT;
  if (begun) return ALREADY_BEGUN;
  if (access(directory, W_OK) != 0) return FILE_ACCESS_ERROR;
  begun = 1;
  snprintf(sessionDirectory, sizeof sessionDirectory, "%s", directory);
  contactService();
  return SUCCESS;
}

static void clearMessage(void) {
  for (int i = 0; i < message.imageCount; i++) {
    free(images[i].filename);
    free(actions[i]);
    free(datas[i]);
  }
  message.imageCount = 0;
  messageShown = 0;
}

int GameBoost_Unity_EndSession(void) {
  if (!begun) return NOT_BEGUN;
  begun = 0;
  notificationTypes[0] = 0;
  if (messageShown) queue(append(NULL, "InGameMessagingMessageClosing"));
  clearMessage();
  return SUCCESS;
}

/* Whether the event's message was shown to this player before; else it is recorded as shown now. */
static int shownBefore(const char *event) {
  char path[1100], line[256];
  snprintf(path, sizeof path, "%s/GameBoostShownMessages.txt", sessionDirectory);
  FILE *file = fopen(path, "a+");
  if (!file) return 0;
  int found = 0;
  while (!found && fgets(line, sizeof line, file)) {
    line[strcspn(line, "\r\n")] = 0;
    found = strcmp(line, event) == 0;
  }
  if (!found) fprintf(file, "%s\n", event);
  fclose(file);
  return found;
}

/* The message the service has for the event (it replaces any shown one): its images, NULL when none. */
Message *GameBoost_InGameMessaging_GetMessageForEvent(const char *event, int eventLength) {
  if (!begun || !event) return NULL;
  clearMessage();
  char *text = readServiceFile("messages.txt"), *cursor = text, *line, *fields[7];
  while (text && (line = nextLine(&cursor)) && message.imageCount < MAX_IMAGES) {
    if (split(line, fields, 7) != 7 || strcmp(fields[0], event) != 0) continue;
    Image *image = &images[message.imageCount];
    image->width = atoi(fields[1]);
    image->height = atoi(fields[2]);
    image->backdropColorARGB = (int)strtoul(fields[3], NULL, 16);
    image->filename = servicePath(fields[4]);
    image->filenameLength = (int)strlen(image->filename);
    actions[message.imageCount] = strdup(fields[5]);
    datas[message.imageCount++] = strdup(fields[6]);
  }
  free(text);
  if (message.imageCount > 0 && shownBefore(event)) clearMessage();
  messageShown = message.imageCount > 0;
  return messageShown ? &message : NULL;
}

/* A click at a point of the shown image: its action, BadClick outside the image. */
ClickResult *GameBoost_InGameMessaging_NotifyImageClicked(int imageIndex, int x, int y) {
  ClickResult *result = calloc(1, sizeof(ClickResult));
  const char *action = "", *data = "";
  if (!begun) result->resultCode = NOT_BEGUN;
  else if (!messageShown) result->resultCode = NO_MESSAGE;
  else if (imageIndex < 0 || imageIndex >= message.imageCount) result->resultCode = OUT_OF_RANGE;
  else if (x < 0 || y < 0 || x >= images[imageIndex].width || y >= images[imageIndex].height) result->resultCode = BAD_CLICK;
  else {
    action = actions[imageIndex];
    data = datas[imageIndex];
  }
  result->action = strdup(action);
  result->actionLength = (int)strlen(action);
  result->data = strdup(data);
  result->dataLength = (int)strlen(data);
  return result;
}

void GameBoost_InGameMessaging_FreeClickResult(ClickResult *result) {
  if (!result) return;
  free(result->action);
  free(result->data);
  free(result);
}

int GameBoost_InGameMessaging_NotifyMessageClosed(void) {
  clearMessage();
  return SUCCESS;
}

/* Registers the comma-separated types; the service then pushes its pending notifications of them. */
int GameBoost_Unity_RegisterForNotifications(const char *types, int typesLength) {
  if (!types) return NULL_ARGUMENT;
  if (!begun) return NOT_BEGUN;
  snprintf(notificationTypes, sizeof notificationTypes, ",%s", types);
  char *text = readServiceFile("notifications.txt"), *cursor = text, *line, *fields[6], type[128];
  while (text && (line = nextLine(&cursor))) {
    if (split(line, fields, 6) != 6) continue;
    snprintf(type, sizeof type, ",%s,", fields[0]);
    if (!strstr(notificationTypes, type)) continue;
    char *record = append(NULL, "PushNotificationReceived");
    for (int i = 1; i < 6; i++) record = append(record, fields[i]);
    queue(record);
  }
  free(text);
  return SUCCESS;
}

/* The next queued callback record, NULL when none; it stays valid until the next call. */
const char *GameBoost_Unity_PollCallback(void) {
  free(polled);
  polled = NULL;
  if (!queueHead) return NULL;
  Callback *callback = queueHead;
  if (!(queueHead = callback->next)) queueTail = NULL;
  polled = callback->record;
  free(callback);
  return polled;
}

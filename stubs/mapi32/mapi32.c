/* Stand-in for the mail program's Simple MAPI library (mapi32.dll), which isn't here. Its one
   function, MAPISendMail, writes each message it is handed (recipients, subject, text and
   attachment paths) to a new file in the folder named by the environment variable MAPI_OUTBOX,
   and fails with MAPI_E_FAILURE when that variable is unset or the file can't be written.
   ZalnofenSupport.exe.config maps mapi32.dll to this library for Mono. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

typedef struct {
    uint32_t ulReserved, ulRecipClass;
    char *lpszName, *lpszAddress;
    uint32_t ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    uint32_t ulReserved, flFlags, nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    uint32_t ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    uint32_t flFlags;
    MapiRecipDesc *lpOriginator;
    uint32_t nRecipCount;
    MapiRecipDesc *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static const char *text(const char *s) { return s ? s : ""; }

uint32_t MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
    static unsigned count;
    const char *outbox = getenv("MAPI_OUTBOX");
    char path[4096];
    FILE *f;
    uint32_t i;

    if (!outbox || !message)
        return MAPI_E_FAILURE;
    snprintf(path, sizeof path, "%s/message-%ld-%d-%u.txt", outbox, (long)time(NULL), (int)getpid(), count++);
    if (!(f = fopen(path, "w")))
        return MAPI_E_FAILURE;
    for (i = 0; i < message->nRecipCount; i++)
        fprintf(f, "To: %s <%s>\n", text(message->lpRecips[i].lpszName), text(message->lpRecips[i].lpszAddress));
    fprintf(f, "Subject: %s\n", text(message->lpszSubject));
    for (i = 0; i < message->nFileCount; i++)
        fprintf(f, "Attachment: %s\n", text(message->lpFiles[i].lpszPathName));
    fprintf(f, "\n%s\n", text(message->lpszNoteText));
    fclose(f);
    return SUCCESS_SUCCESS;
}

/* Stand-in for the mail client behind Simple MAPI (MAPISendMail of MAPI32.DLL), written from this
   program's calls (src/Mapper/MapiMailMessage.cs). Built as libMAPI32.DLL.so by mapi.targets.
   Instead of a compose window, MAPISendMail writes the message as one .eml file (MIME, attachments
   in base64) into the folder named by the environment variable MAPI_OUTBOX (made if missing), and
   returns SUCCESS_SUCCESS; without MAPI_OUTBOX, or if the .eml cannot be written, MAPI_E_FAILURE;
   if an attached file cannot be read, MAPI_E_ATTACHMENT_NOT_FOUND (and no .eml is left). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/stat.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define BOUNDARY "MAPI-STUB-BOUNDARY"

typedef struct
{
    uint32_t ulReserved;
    uint32_t flFlags;
    uint32_t nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct
{
    uint32_t ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    uint32_t flFlags;
    void *lpOriginator;
    uint32_t nRecipCount;
    void *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static int counter;

static void writeBase64(FILE *out, FILE *in)
{
    static const char digits[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    unsigned char b[57];
    size_t n;
    while ((n = fread(b, 1, sizeof b, in)) > 0)
    {
        for (size_t i = 0; i < n; i += 3)
        {
            uint32_t v = b[i] << 16 | (i + 1 < n ? b[i + 1] << 8 : 0) | (i + 2 < n ? b[i + 2] : 0);
            fputc(digits[v >> 18 & 63], out);
            fputc(digits[v >> 12 & 63], out);
            fputc(i + 1 < n ? digits[v >> 6 & 63] : '=', out);
            fputc(i + 2 < n ? digits[v & 63] : '=', out);
        }
        fputs("\r\n", out);
    }
}

uint32_t MAPISendMail(uintptr_t lhSession, uintptr_t ulUIParam, MapiMessage *lpMessage, uint32_t flFlags, uint32_t ulReserved)
{
    const char *outbox = getenv("MAPI_OUTBOX");
    char path[4096];
    if (outbox == NULL)
        return MAPI_E_FAILURE;
    mkdir(outbox, 0777);
    snprintf(path, sizeof path, "%s/%ld-%d-%d.eml", outbox, (long)time(NULL), (int)getpid(), ++counter);
    FILE *out = fopen(path, "wb");
    if (out == NULL)
        return MAPI_E_FAILURE;
    fprintf(out, "Subject: %s\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"" BOUNDARY "\"\r\n\r\n",
            lpMessage->lpszSubject ? lpMessage->lpszSubject : "");
    fprintf(out, "--" BOUNDARY "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: 8bit\r\n\r\n%s\r\n",
            lpMessage->lpszNoteText ? lpMessage->lpszNoteText : "");
    for (uint32_t i = 0; i < lpMessage->nFileCount; i++)
    {
        MapiFileDesc *file = &lpMessage->lpFiles[i];
        // The program gives Windows paths: a backslash is a folder separator, as on Windows.
        char source[4096];
        snprintf(source, sizeof source, "%s", file->lpszPathName);
        for (char *c = source; *c; c++)
            if (*c == '\\')
                *c = '/';
        const char *name = file->lpszFileName;
        if (name == NULL || strpbrk(name, "\\/"))
            name = strrchr(source, '/') ? strrchr(source, '/') + 1 : source;
        FILE *in = fopen(source, "rb");
        if (in == NULL)
        {
            fclose(out);
            remove(path);
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        }
        fprintf(out, "--" BOUNDARY "\r\nContent-Type: application/octet-stream; name=\"%s\"\r\n"
                "Content-Disposition: attachment; filename=\"%s\"\r\nContent-Transfer-Encoding: base64\r\n\r\n", name, name);
        writeBase64(out, in);
        fclose(in);
    }
    fputs("--" BOUNDARY "--\r\n", out);
    fclose(out);
    return SUCCESS_SUCCESS;
}

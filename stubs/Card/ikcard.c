/* Stand-in for the professional smart card and its CSP ("Gemalto Classic Card CSP") behind the Windows CryptoAPI
 * calls that DigSig/CryptoApi/NativeMethods declares (advapi32, crypt32), and for the two other Win32 calls it
 * declares (kernel32 WaitNamedPipe, user32 GetActiveWindow). Mono loads it in place of those DLLs through the dllmap
 * in IKLib.dll.config (stubs/Card/build.sh puts both beside the program).
 * The card is a folder, $IK_CARD or else ~/.config/.mono/ik-test-card (made by stubs/make-certs.sh): a missing
 * folder is a card that is not in the reader. Each container is a file <name>.cer (DER certificate of the key
 * AT_KEYEXCHANGE); "pin" holds the card's PIN. The private keys are in Mono's key containers (~/.config/.mono/keypairs),
 * where Mono's RSACryptoServiceProvider finds them by the same container name.
 * Errors are given as Win32 codes in errno, which Mono's Marshal.GetLastWin32Error reads (SetLastError). */
#include <dirent.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define PROVIDER "Gemalto Classic Card CSP"
#define CRYPT_VERIFYCONTEXT 0xF0000000u
#define CRYPT_FIRST 1u
#define PP_ENUMCONTAINERS 2u
#define PP_KEYEXCHANGE_PIN 32u
#define PP_SIGNATURE_PIN 33u
#define AT_KEYEXCHANGE 1u
#define KP_CERTIFICATE 26u
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define NTE_BAD_KEYSET 0x80090016u
#define NTE_NO_KEY 0x8009000Du
#define NTE_PROV_TYPE_NOT_DEF 0x80090017u
#define NTE_KEYSET_NOT_DEF 0x80090019u
#define SCARD_E_NO_SMARTCARD 0x8010000Cu
#define SCARD_W_WRONG_CHV 0x8010006Bu

typedef unsigned short wchar16;

/* A context: the container it was opened on ("" for CRYPT_VERIFYCONTEXT) and the enumeration position. */
struct context {
    char container[256];
    long position;
};

static int fail(unsigned int code)
{
    errno = (int)code;
    return 0;
}

static void card_path(char *path, size_t size, const char *name)
{
    const char *dir = getenv("IK_CARD");
    if (dir && *dir)
        snprintf(path, size, "%s/%s", dir, name);
    else
        snprintf(path, size, "%s/.config/.mono/ik-test-card/%s", getenv("HOME"), name);
}

static int card_present(void)
{
    char path[1024];
    struct stat st;
    card_path(path, sizeof path, "");
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

/* The n-th container of the card (file order of the folder), or 0. */
static int container_at(long n, char *name, size_t size)
{
    char path[1024];
    DIR *dir;
    struct dirent *entry;
    long i = 0;
    int found = 0;
    card_path(path, sizeof path, "");
    if (!(dir = opendir(path)))
        return 0;
    while (!found && (entry = readdir(dir))) {
        size_t len = strlen(entry->d_name);
        if (len > 4 && strcmp(entry->d_name + len - 4, ".cer") == 0 && i++ == n && len - 4 < size) {
            memcpy(name, entry->d_name, len - 4);
            name[len - 4] = 0;
            found = 1;
        }
    }
    closedir(dir);
    return found;
}

static void narrow(const wchar16 *text, char *out, size_t size)
{
    size_t i = 0;
    for (; text && text[i] && i + 1 < size; i++)
        out[i] = text[i] < 128 ? (char)text[i] : '?';
    out[i] = 0;
}

static long file_bytes(const char *name, unsigned char *data, long size)
{
    char path[1024];
    FILE *file;
    long length;
    card_path(path, sizeof path, name);
    if (!(file = fopen(path, "rb")))
        return -1;
    fseek(file, 0, SEEK_END);
    length = ftell(file);
    rewind(file);
    if (data && length <= size && fread(data, 1, (size_t)length, file) != (size_t)length)
        length = -1;
    fclose(file);
    return length;
}

int CryptAcquireContext(void **prov, const wchar16 *container, const wchar16 *provider, unsigned int type, unsigned int flags)
{
    char name[256], providerName[256], file[300];
    struct context *context;
    narrow(provider, providerName, sizeof providerName);
    if (type != 1)
        return fail(NTE_PROV_TYPE_NOT_DEF);
    if (strcmp(providerName, PROVIDER) != 0)
        return fail(NTE_KEYSET_NOT_DEF);
    if (!card_present())
        return fail(SCARD_E_NO_SMARTCARD);
    narrow(container, name, sizeof name);
    if (!(flags & CRYPT_VERIFYCONTEXT)) {
        snprintf(file, sizeof file, "%s.cer", name);
        if (file_bytes(file, NULL, 0) < 0)
            return fail(NTE_BAD_KEYSET);
    }
    context = calloc(1, sizeof *context);
    strcpy(context->container, (flags & CRYPT_VERIFYCONTEXT) ? "" : name);
    *prov = context;
    return 1;
}

int CryptReleaseContext(void *prov, unsigned int flags)
{
    (void)flags;
    if (!prov)
        return fail(ERROR_INVALID_PARAMETER);
    free(prov);
    return 1;
}

/* PP_ENUMCONTAINERS: with no buffer, the size any name fits in; else the next container's name. */
int CryptGetProvParam(void *prov, unsigned int param, char *data, unsigned int *length, unsigned int flags)
{
    struct context *context = prov;
    char name[256];
    if (!context || param != PP_ENUMCONTAINERS)
        return fail(ERROR_INVALID_PARAMETER);
    if (!card_present())
        return fail(SCARD_E_NO_SMARTCARD);
    if (flags & CRYPT_FIRST)
        context->position = 0;
    if (!data) {
        *length = sizeof name;
        return 1;
    }
    if (!container_at(context->position, name, sizeof name))
        return fail(ERROR_NO_MORE_ITEMS);
    if (strlen(name) + 1 > *length)
        return fail(ERROR_MORE_DATA);
    /* The length stays the buffer's: callers size one buffer from the first call and reuse it for every name. */
    strcpy(data, name);
    context->position++;
    return 1;
}

/* PP_KEYEXCHANGE_PIN / PP_SIGNATURE_PIN: the card checks the PIN. */
int CryptSetProvParam(void *prov, unsigned int param, const char *data, unsigned int flags)
{
    unsigned char pin[64];
    long length;
    (void)flags;
    if (!prov || !data || (param != PP_KEYEXCHANGE_PIN && param != PP_SIGNATURE_PIN))
        return fail(ERROR_INVALID_PARAMETER);
    if (!card_present())
        return fail(SCARD_E_NO_SMARTCARD);
    length = file_bytes("pin", pin, sizeof pin - 1);
    if (length < 0)
        return fail(SCARD_E_NO_SMARTCARD);
    while (length > 0 && (pin[length - 1] == '\n' || pin[length - 1] == '\r'))
        length--;
    pin[length] = 0;
    if (strcmp((const char *)pin, data) != 0)
        return fail(SCARD_W_WRONG_CHV);
    return 1;
}

/* The key handle is the context itself: only AT_KEYEXCHANGE of an opened container exists. */
int CryptGetUserKey(void *prov, unsigned int keySpec, void **key)
{
    struct context *context = prov;
    if (!context || !context->container[0] || keySpec != AT_KEYEXCHANGE)
        return fail(NTE_NO_KEY);
    *key = context;
    return 1;
}

/* KP_CERTIFICATE: the container's certificate; with no buffer, its size. */
int CryptGetKeyParam(void *key, unsigned int param, unsigned char *data, unsigned int *length, unsigned int flags)
{
    struct context *context = key;
    char file[300];
    long size;
    (void)flags;
    if (!context || param != KP_CERTIFICATE)
        return fail(ERROR_INVALID_PARAMETER);
    if (!card_present())
        return fail(SCARD_E_NO_SMARTCARD);
    snprintf(file, sizeof file, "%s.cer", context->container);
    size = file_bytes(file, data, data ? (long)*length : 0);
    if (size < 0)
        return fail(NTE_BAD_KEYSET);
    if (data && size > (long)*length)
        return fail(ERROR_MORE_DATA);
    *length = (unsigned int)size;
    return 1;
}

int CertFreeCertificateContext(void *certContext)
{
    (void)certContext;
    return 1;
}

int CertSetCertificateContextProperty(void *certContext, unsigned int propId, unsigned int flags, void *data)
{
    (void)propId; (void)flags; (void)data;
    return certContext ? 1 : fail(ERROR_INVALID_PARAMETER);
}

/* A named pipe \\.\pipe\NAME is, under Mono, the unix socket $TMPDIR/CoreFxPipe_NAME of NamedPipeServerStream: it
 * exists while a server listens on it (/proc/net/unix lists it with the listening flag 00010000). */
int WaitNamedPipe(const wchar16 *name, int timeout)
{
    char full[1024], suffix[1100], line[1400];
    const char *pipe;
    FILE *sockets;
    int listening = 0;
    (void)timeout;
    narrow(name, full, sizeof full);
    pipe = full + strlen(full);
    while (pipe > full && pipe[-1] != '/' && pipe[-1] != '\\')
        pipe--;
    snprintf(suffix, sizeof suffix, "/CoreFxPipe_%s", pipe);
    if ((sockets = fopen("/proc/net/unix", "r"))) {
        while (!listening && fgets(line, sizeof line, sockets)) {
            char path[1200] = "";
            unsigned int flags = 0;
            size_t len;
            if (sscanf(line, "%*s %*s %*s %x %*s %*s %*s %1199s", &flags, path) == 2 && (flags & 0x10000)) {
                len = strlen(path);
                listening = len >= strlen(suffix) && strcmp(path + len - strlen(suffix), suffix) == 0;
            }
        }
        fclose(sockets);
    }
    return listening ? 1 : fail(ERROR_FILE_NOT_FOUND);
}

/* No window of this thread is active. */
void *GetActiveWindow(void)
{
    return NULL;
}

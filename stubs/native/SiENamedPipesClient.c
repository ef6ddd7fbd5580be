/* Stand-in for SiENamedPipesClient.dll, the named-pipe transport between the programs and the
 * device service. Each served name is a local socket in the folder SIE_PIPE_DIR (default
 * /tmp/sie-pipes). A request and its reply each travel as a 4-byte length and UTF-8 text.
 * RunTrustedProcessAndWaitForExitCode runs a command line whose Windows drive paths ("E:\dir\prog")
 * are mapped to folders under SIE_DRIVES_DIR (default /tmp/sie-drives), E: to $SIE_DRIVES_DIR/E. */
#include <errno.h>
#include <pthread.h>
#include <signal.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

extern char **environ;

/* replyHGlobal is malloc'd memory (Marshal.AllocHGlobal) that the server frees once sent. */
typedef int (*ProcessMessage)(const char *message, void **replyHGlobal, int *replySizeBytes);
typedef void (*ProcessReply)(const char *replyChunk, int charCount);

struct server {
    int fd;
    char path[sizeof(((struct sockaddr_un *)0)->sun_path)];
    ProcessMessage callback;
    struct server *next;
};

static struct server *servers;
static pthread_mutex_t servers_lock = PTHREAD_MUTEX_INITIALIZER;

static int pipe_address(const char *name, struct sockaddr_un *address)
{
    const char *dir = getenv("SIE_PIPE_DIR");
    if (dir == NULL || *dir == '\0')
        dir = "/tmp/sie-pipes";
    mkdir(dir, 0777);
    memset(address, 0, sizeof(*address));
    address->sun_family = AF_UNIX;
    return snprintf(address->sun_path, sizeof(address->sun_path), "%s/%s", dir, name)
        < (int)sizeof(address->sun_path) ? 0 : -1;
}

static int write_all(int fd, const void *data, size_t size)
{
    const char *p = data;
    while (size > 0) {
        ssize_t n = send(fd, p, size, MSG_NOSIGNAL);
        if (n < 0 && errno == EINTR)
            continue;
        if (n <= 0)
            return -1;
        p += n;
        size -= (size_t)n;
    }
    return 0;
}

static int read_all(int fd, void *data, size_t size)
{
    char *p = data;
    while (size > 0) {
        ssize_t n = recv(fd, p, size, 0);
        if (n < 0 && errno == EINTR)
            continue;
        if (n <= 0)
            return -1;
        p += n;
        size -= (size_t)n;
    }
    return 0;
}

static int send_message(int fd, const void *data, uint32_t size)
{
    return write_all(fd, &size, sizeof(size)) == 0 && write_all(fd, data, size) == 0 ? 0 : -1;
}

/* The text comes back NUL-terminated; the caller frees it. */
static char *receive_message(int fd, uint32_t *size)
{
    char *text;
    if (read_all(fd, size, sizeof(*size)) != 0 || (text = malloc(*size + 1)) == NULL)
        return NULL;
    if (read_all(fd, text, *size) != 0) {
        free(text);
        return NULL;
    }
    text[*size] = '\0';
    return text;
}

static void *serve(void *arg)
{
    struct server *server = arg;
    for (;;) {
        int client = accept(server->fd, NULL, NULL);
        if (client < 0) {
            if (errno == EINTR || errno == ECONNABORTED)
                continue;
            break;  /* the listening socket was shut down */
        }
        uint32_t size;
        char *request = receive_message(client, &size);
        if (request != NULL) {
            void *reply = NULL;
            int replySize = 0;
            server->callback(request, &reply, &replySize);
            send_message(client, reply, reply != NULL && replySize > 0 ? (uint32_t)replySize : 0);
            free(reply);
            free(request);
        }
        close(client);
    }
    close(server->fd);
    free(server);
    return NULL;
}

int SieStartPipeServer(const char *pipeName, ProcessMessage callback)
{
    struct sockaddr_un address;
    if (pipeName == NULL || callback == NULL || pipe_address(pipeName, &address) != 0)
        return -1;
    int fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (fd < 0)
        return -1;
    /* A name that another live process serves stays with it; a stale socket file is replaced. */
    if (connect(fd, (struct sockaddr *)&address, sizeof(address)) == 0) {
        close(fd);
        return -1;
    }
    close(fd);
    unlink(address.sun_path);
    fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (fd < 0 || bind(fd, (struct sockaddr *)&address, sizeof(address)) != 0 || listen(fd, 16) != 0) {
        if (fd >= 0)
            close(fd);
        return -1;
    }
    struct server *server = calloc(1, sizeof(*server));
    server->fd = fd;
    server->callback = callback;
    strcpy(server->path, address.sun_path);
    pthread_t thread;
    pthread_mutex_lock(&servers_lock);
    if (pthread_create(&thread, NULL, serve, server) != 0) {
        pthread_mutex_unlock(&servers_lock);
        close(fd);
        unlink(server->path);
        free(server);
        return -1;
    }
    pthread_detach(thread);
    /* The list keeps its own record: the serving thread frees its copy when it stops. */
    struct server *record = malloc(sizeof(*record));
    *record = *server;
    record->next = servers;
    servers = record;
    pthread_mutex_unlock(&servers_lock);
    return 0;
}

/* Stops every server of this process. */
int SieStopPipeServer(void)
{
    pthread_mutex_lock(&servers_lock);
    while (servers != NULL) {
        struct server *record = servers;
        servers = record->next;
        unlink(record->path);
        shutdown(record->fd, SHUT_RDWR);
        free(record);
    }
    pthread_mutex_unlock(&servers_lock);
    return 0;
}

/* Hands the reply to the callback in chunks that end on whole UTF-8 characters.
 * Returns 0 once a reply came, non-zero when nobody serves that name. */
int SieSendPipeRequest(const char *serverType, const char *request, ProcessReply callback)
{
    struct sockaddr_un address;
    if (serverType == NULL || request == NULL || pipe_address(serverType, &address) != 0)
        return 2;
    int fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (fd < 0)
        return 2;
    if (connect(fd, (struct sockaddr *)&address, sizeof(address)) != 0) {
        close(fd);
        return 2;
    }
    uint32_t size;
    char *reply = NULL;
    if (send_message(fd, request, (uint32_t)strlen(request)) == 0)
        reply = receive_message(fd, &size);
    close(fd);
    if (reply == NULL)
        return 109;  /* the pipe was ended before a reply came */

    enum { CHUNK = 4096 };
    char chunk[CHUNK + 1];
    uint32_t offset = 0;
    while (offset < size && callback != NULL) {
        uint32_t length = size - offset < CHUNK ? size - offset : CHUNK;
        while (offset + length < size && length > 0 && ((unsigned char)reply[offset + length] & 0xC0) == 0x80)
            length--;
        memcpy(chunk, reply + offset, length);
        chunk[length] = '\0';
        int characters = 0;
        for (uint32_t i = 0; i < length; i++)
            if (((unsigned char)chunk[i] & 0xC0) != 0x80)
                characters++;
        callback(chunk, characters);
        offset += length;
    }
    free(reply);
    return 0;
}

/* Splits a Windows command line into arguments (double quotes group), mapping drive paths. */
static char **parse_command_line(const char *commandLine)
{
    const char *drives = getenv("SIE_DRIVES_DIR");
    if (drives == NULL || *drives == '\0')
        drives = "/tmp/sie-drives";
    size_t capacity = strlen(commandLine) + 1;
    char **argv = calloc(capacity + 1, sizeof(char *));
    int argc = 0;
    const char *p = commandLine;
    while (*p) {
        while (*p == ' ' || *p == '\t')
            p++;
        if (!*p)
            break;
        char *arg = malloc(capacity + strlen(drives) + 2);
        size_t n = 0;
        int quoted = 0;
        for (; *p && (quoted || (*p != ' ' && *p != '\t')); p++) {
            if (*p == '"')
                quoted = !quoted;
            else
                arg[n++] = *p;
        }
        arg[n] = '\0';
        if (((arg[0] >= 'A' && arg[0] <= 'Z') || (arg[0] >= 'a' && arg[0] <= 'z')) && arg[1] == ':') {
            char *mapped = malloc(capacity + strlen(drives) + 2);
            sprintf(mapped, "%s/%c%s", drives, arg[0] & ~0x20, arg + 2);
            for (char *c = mapped; *c; c++)
                if (*c == '\\')
                    *c = '/';
            free(arg);
            arg = mapped;
        }
        argv[argc++] = arg;
    }
    return argv;
}

/* Returns the program's exit code, or 0xFFFFFFFF when it could not start or ran past the timeout. */
unsigned int RunTrustedProcessAndWaitForExitCode(const char *commandLine, unsigned int timeOutMilliseconds)
{
    unsigned int result = 0xFFFFFFFFu;
    if (commandLine == NULL)
        return result;
    char **argv = parse_command_line(commandLine);
    pid_t pid;
    if (argv[0] != NULL && posix_spawnp(&pid, argv[0], NULL, NULL, argv, environ) == 0) {
        struct timespec step = { 0, 20 * 1000 * 1000 };
        unsigned int waited = 0;
        int status;
        for (;;) {
            pid_t done = waitpid(pid, &status, WNOHANG);
            if (done == pid) {
                if (WIFEXITED(status))
                    result = (unsigned int)WEXITSTATUS(status);
                break;
            }
            if (done < 0 || waited >= timeOutMilliseconds) {
                kill(pid, SIGKILL);
                waitpid(pid, &status, 0);
                break;
            }
            nanosleep(&step, NULL);
            waited += 20;
        }
    }
    for (char **arg = argv; *arg; arg++)
        free(*arg);
    free(argv);
    return result;
}

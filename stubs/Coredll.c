/*
 * Stand-in for the phone's Coredll.dll (Windows CE), built with gcc into libCoredll.so,
 * which Mono loads for [DllImport("Coredll.dll")]. It is not the phone's library: it holds
 * only what the programs call, done the plain way on this machine.
 *   CreateProcess  starts the named program (phone path: backslashes, any letter case;
 *                  a .exe runs under mono) and does not wait; nonzero when started,
 *                  0 when there is no such file.
 *   CloseHandle    closes nothing: CreateProcess here hands out no handles (it leaves the
 *                  caller's process information as it was); nonzero for a handle, 0 for none.
 *   ShowWindow     says on standard error which window and command it was given.
 *   fopen          when stubs/device preloads this library: a phone path with backslashes
 *                  opened by native code (libgdiplus loading or saving a picture) is taken
 *                  as a path of this machine, as MONO_IOMAP does for managed code.
 *   unlink         when preloaded: deleting a file in a folder that is not there is an error,
 *                  as on the phone (File.Delete throws there), not "no such file" (a no-op here).
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

/* The phone's "\A\b" as this machine's "/A/b", each part matched in any letter case; a last
   part with no match keeps its name (a file about to be made). 0 when a folder is missing. */
static int phone_path(const char *phone, char *out, size_t size)
{
    char copy[4096], *part, *next, *save;
    size_t len;
    struct stat st;

    if (strlen(phone) >= sizeof copy)
        return 0;
    strcpy(copy, phone);
    for (char *c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    strcpy(out, copy[0] == '/' ? "" : ".");
    for (part = strtok_r(copy, "/", &save); part; part = next) {
        next = strtok_r(NULL, "/", &save);
        len = strlen(out);
        if (len + strlen(part) + 2 > size)
            return 0;
        snprintf(out + len, size - len, "/%s", part);
        if (stat(out, &st) == 0)
            continue;
        out[len] = 0;
        DIR *dir = opendir(len ? out : "/");
        struct dirent *entry;
        int found = 0;
        while (dir && (entry = readdir(dir)))
            if (strcasecmp(entry->d_name, part) == 0) {
                snprintf(out + len, size - len, "/%s", entry->d_name);
                found = 1;
                break;
            }
        if (dir)
            closedir(dir);
        if (!found) {
            if (next)
                return 0;
            snprintf(out + len, size - len, "/%s", part);
        }
    }
    return 1;
}

int CreateProcess(const char *image, const char *cmdLine, void *processAttributes,
                  void *threadAttributes, int inheritHandles, int creationFlags,
                  void *environment, void *currentDir, unsigned char *startupInfo,
                  void *processInfo)
{
    char path[4096];
    struct stat st;
    pid_t child;
    size_t len;

    if (!image || !phone_path(image, path, sizeof path) || stat(path, &st) != 0 || S_ISDIR(st.st_mode))
        return 0;
    len = strlen(path);
    child = fork();
    if (child < 0)
        return 0;
    if (child == 0) {
        /* a second fork, so that the started program is nobody's child to wait for */
        if (fork() == 0) {
            closefrom(3); /* the caller's X connection and pipes stay the caller's */
            if (len > 4 && strcasecmp(path + len - 4, ".exe") == 0)
                execlp("mono", "mono", path, (char *)NULL);
            else
                execl(path, path, (char *)NULL);
            _exit(127);
        }
        _exit(0);
    }
    waitpid(child, NULL, 0);
    return 1;
}

int CloseHandle(void *handle)
{
    return handle != NULL;
}

int ShowWindow(void *window, int command)
{
    fprintf(stderr, "Coredll ShowWindow: window %p, command %d\n", window, command);
    fflush(stderr);
    return 1;
}

FILE *fopen(const char *name, const char *mode)
{
    static FILE *(*real_fopen)(const char *, const char *);
    char path[4096];

    if (!real_fopen)
        real_fopen = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, "fopen");
    if (name && strchr(name, '\\') && phone_path(name, path, sizeof path))
        return real_fopen(path, mode);
    return real_fopen(name, mode);
}

int unlink(const char *name)
{
    static int (*real_unlink)(const char *);
    char path[4096];
    int result;

    if (!real_unlink)
        real_unlink = (int (*)(const char *))dlsym(RTLD_NEXT, "unlink");
    result = real_unlink(name);
    if (result != 0 && errno == ENOENT)
        errno = phone_path(name, path, sizeof path) ? ENOENT : ENOTDIR;
    return result;
}

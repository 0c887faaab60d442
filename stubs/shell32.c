/* A stand-in for Windows' shell32.dll, built as libshell32.so: ShellExecuteEx starts lpFile with
 * lpParameters (split as a shell would, without running commands), in lpDirectory when one is
 * given. With SEE_MASK_NOCLOSEPROCESS, hProcess receives the new process's id. It returns false,
 * with errno set, when the start fails. The layout is PlatformApi.SHELLEXECUTEINFO's; Mono hands
 * its strings over as UTF-8. */
#define _GNU_SOURCE
#include <errno.h>
#include <spawn.h>
#include <stdint.h>
#include <wordexp.h>

#define SEE_MASK_NOCLOSEPROCESS 0x00000040

typedef struct {
    int cbSize;
    unsigned int fMask;
    void *hwnd;
    const char *lpVerb;
    const char *lpFile;
    const char *lpParameters;
    const char *lpDirectory;
    int nShow;
    void *hInstApp;
    void *lpIDList;
    const char *lpClass;
    void *hkeyClass;
    unsigned int dwHotKey;
    void *hIcon;
    void *hProcess;
} SHELLEXECUTEINFO;

extern char **environ;

int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
    wordexp_t words;
    posix_spawn_file_actions_t actions;
    pid_t pid;
    int error;

    words.we_offs = 1;
    if (wordexp(info->lpParameters ? info->lpParameters : "", &words, WRDE_NOCMD | WRDE_DOOFFS) != 0)
        return errno = EINVAL, 0;
    words.we_wordv[0] = (char *)info->lpFile;
    posix_spawn_file_actions_init(&actions);
    if (info->lpDirectory && *info->lpDirectory)
        posix_spawn_file_actions_addchdir_np(&actions, info->lpDirectory);
    error = posix_spawnp(&pid, info->lpFile, &actions, NULL, words.we_wordv, environ);
    posix_spawn_file_actions_destroy(&actions);
    wordfree(&words);
    if (error != 0)
        return errno = error, 0;
    if (info->fMask & SEE_MASK_NOCLOSEPROCESS)
        info->hProcess = (void *)(intptr_t)pid;
    return 1;
}

/* Stand-in for the advapi32 sign-in functions SharedTool calls under Mono. A sign-in service is not
   rebuilt: any non-empty user name is accepted and gets a handle that CloseHandle can close; an
   empty one fails with ERROR_LOGON_FAILURE, as Marshal.GetLastWin32Error reads it. */
#include <errno.h>
#include <fcntl.h>
#include <stddef.h>

#define ERROR_LOGON_FAILURE 1326

int LogonUser(const char *user, const char *domain, const char *password, int type, int provider, long *token)
{
    if (user == NULL || user[0] == 0) {
        errno = ERROR_LOGON_FAILURE;
        return 0;
    }
    *token = open("/dev/null", O_RDONLY);
    return *token >= 0;
}

int ImpersonateLoggedOnUser(long token) { return 1; }

int RevertToSelf(void) { return 1; }

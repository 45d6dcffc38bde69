/* Stand-in for the Windows API functions DVRConfig and USBLib import from user32, shell32, setupapi, kernel32 and cfgmgr32 (not there under Mono): it answers as a PC with no USB host controller. */
#include <errno.h>
#include <stdint.h>

typedef uint16_t WCHAR;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_NO_MORE_ITEMS 259
#define CR_NO_SUCH_DEVNODE 0x0D

/* setupapi: an empty device information set. */
void *SetupDiGetClassDevsW(const void *guid, const WCHAR *enumerator, void *hwnd, uint32_t flags) { return (void *)1; }
int SetupDiEnumDeviceInterfaces(void *set, void *info, const void *guid, uint32_t index, void *data) { errno = ERROR_NO_MORE_ITEMS; return 0; }
int SetupDiGetDeviceInterfaceDetailW(void *set, void *data, void *detail, uint32_t size, uint32_t *required, void *info) { errno = ERROR_NO_MORE_ITEMS; return 0; }
int SetupDiGetDeviceRegistryPropertyW(void *set, void *info, uint32_t property, uint32_t *type, void *buffer, uint32_t size, uint32_t *required) { errno = ERROR_NO_MORE_ITEMS; return 0; }
int SetupDiDestroyDeviceInfoList(void *set) { return 1; }

/* kernel32: no device can be opened. */
void *CreateFileW(const WCHAR *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *template) { errno = ERROR_FILE_NOT_FOUND; return (void *)-1; }
int DeviceIoControl(void *h, uint32_t code, void *in, uint32_t inSize, void *out, uint32_t outSize, uint32_t *returned, void *overlapped) { return 0; }
int CloseHandle(void *h) { return 1; }

/* cfgmgr32: no device node exists. */
uint32_t CM_Get_Parent(uint32_t *parent, uint32_t devInst, uint32_t flags) { return CR_NO_SUCH_DEVNODE; }
uint32_t CM_Get_Device_IDW(uint32_t devInst, WCHAR *buffer, uint32_t length, uint32_t flags) { return CR_NO_SUCH_DEVNODE; }
uint32_t CM_Locate_DevNodeW(uint32_t *devInst, const WCHAR *id, uint32_t flags) { return CR_NO_SUCH_DEVNODE; }
uint32_t CM_Request_Device_EjectW(uint32_t devInst, int *veto, WCHAR *vetoName, uint32_t length, uint32_t flags) { return CR_NO_SUCH_DEVNODE; }

/* user32 */
intptr_t SendMessageW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam) { return 0; }
void *RegisterDeviceNotificationW(void *recipient, void *filter, uint32_t flags) { return (void *)1; }
int UnregisterDeviceNotification(void *handle) { return 1; }

/* The same name always gets the same message number in 0xC000..0xFFFF. */
uint32_t RegisterWindowMessageW(const WCHAR *name)
{
    uint32_t h = 2166136261u;
    while (*name)
        h = (h ^ *name++) * 16777619u;
    return 0xC000 + h % 0x4000;
}

/* shell32: SHFMT_ERROR */
uint32_t SHFormatDrive(void *hwnd, uint32_t drive, uint32_t formatID, uint32_t options) { return 0xFFFFFFFF; }

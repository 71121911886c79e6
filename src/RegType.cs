/*
 * Registry value type codes, numbered like the Win32 REG_* constants, for reading the
 * PropertyRegDataType that SetupDi property calls return.
 */
namespace PAlpha;

public enum RegType : uint
{
    NONE = 0,                    // 0
    SZ = 1,                    // 1
    EXPAND_SZ = 2,                // 2
    BINARY = 3,                // 3
    DWORD = 4,                    // 4
    DWORD_BIG_ENDIAN = 5,            // 5
    LINK = 6,                    // 6
    MULTI_SZ = 7,                // 7
    RESOURCE_LIST = 8,            // 8
    FULL_RESOURCE_DESCRIPTOR = 9,        // 9
    RESOURCE_REQUIREMENTS_LIST = 10,        // A
    REG_QWORD = 11,                // B
}

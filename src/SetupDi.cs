/*
 * Declares P/Invoke bindings into setupapi.dll for device classes, device information sets, device
 * and class registry properties, device interfaces and class installers. CharSet.Ansi makes the
 * marshaler bind the A entry points and pass strings and StringBuilders as ANSI text. SetLastError
 * lets callers read Marshal.GetLastWin32Error after a false return, for example to tell a
 * too-small buffer from another failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PAlpha;

public static class SetupDi
{
    /// <summary>
    /// Pass the StringBuilder's capacity in characters as ClassNameSize; RequiredSize receives the
    /// length needed, so a false return with a small buffer can be retried at that size.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiClassNameFromGuid", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool ClassNameFromGuid(
        ref Guid ClassGuid,
        StringBuilder ClassName,
        uint ClassNameSize,
        ref uint RequiredSize);

    /// <summary>
    /// guids is a reference to one Guid, so ClassNameSize should be at most 1; ReqSize reports how
    /// many class GUIDs match the name, which can be more than were written.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiClassGuidsFromName", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool ClassGuidsFromName(string ClassName, ref Guid guids, uint ClassNameSize, ref uint ReqSize);

    /// <summary>
    /// Walks a device information set by index: call with MemberIndex 0, 1, 2 and so on until it
    /// returns false with ERROR_NO_MORE_ITEMS.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInfo", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool EnumDeviceInfo(nint DeviceInfoSet, uint MemberIndex, SP_DEVINFO_DATA DeviceInfoData);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInstanceId", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetDeviceInstanceId(
        nint DeviceInfoSet,
        SP_DEVINFO_DATA DeviceInfoData,
        StringBuilder DeviceInstanceId,
        uint DeviceInstanceIdSize,
        ref uint RequiredSize);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDescription", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetClassDescription(
        ref Guid guid,
        StringBuilder description,
        uint size,
        ref uint required_size);

    /// <summary>
    /// Returns a device information set handle, or INVALID_HANDLE_VALUE on failure; each set it
    /// returns must later be freed with DestroyDeviceInfoList. Enumerator is a uint, so 0 leaves it
    /// unset.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern nint GetClassDevs(ref Guid ClassGuid, uint Enumerator, nint hwndParent, uint Flags);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiDestroyDeviceInfoList", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool DestroyDeviceInfoList(nint DeviceInfoSet);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassImageList", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetClassImageList(SP_CLASSIMAGELIST_DATA l);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassImageIndex", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetClassImageIndex(SP_CLASSIMAGELIST_DATA l, ref Guid guid, ref int index);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiCreateDeviceInfoList", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern nint CreateDeviceInfoList(ref Guid ClassGuid, nint hwndParent);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiOpenDeviceInfo", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool OpenDeviceInfo(nint DeviceInfoSet, string DeviceInstanceId, nint hwndParent, DIOD OpenFlags, SP_DEVINFO_DATA DeviceInfoData);

    /// <summary>
    /// Property takes an SPDRP value cast to uint, PropertyRegDataType receives a code matching
    /// RegType, and PropertyBufferSize counts bytes rather than characters.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceRegistryProperty", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetDeviceRegistryProperty(
        nint DeviceInfoSet,
        SP_DEVINFO_DATA DeviceInfoData,
        uint Property,
        ref uint PropertyRegDataType,
        StringBuilder PropertyBuffer,
        uint PropertyBufferSize,
        ref uint RequiredSize);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetCustomDeviceProperty", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetCustomDeviceProperty(
        nint DeviceInfoSet,
        SP_DEVINFO_DATA DeviceInfoData,
        string CustomPropertyName,
        uint Flags,
        ref uint PropertyRegDataType,
        StringBuilder PropertyBuffer,
        uint PropertyBufferSize,
        ref uint RequiredSize);

    /// <summary>
    /// Property takes an SPCRP value; a null MachineName means the local computer, and Reserved
    /// must be zero.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassRegistryProperty", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetClassRegistryProperty(
        ref Guid ClassGuid,
        uint Property,
        ref uint PropertyRegDataType,
        StringBuilder PropertyBuffer,
        uint PropertyBufferSize,
        ref uint RequiredSize,
        string MachineName,
        nint Reserved);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInterfaces", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool EnumDeviceInterfaces(
        nint DeviceInfoSet,
        SP_DEVINFO_DATA DeviceInfoData,
        ref Guid InterfaceClassGuid,
        uint MemberIndex,
        SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiChangeState", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool ChangeState(nint DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

    /// <summary>
    /// Usually called twice: first with a zero buffer pointer and size 0 to learn requiredSize,
    /// then with unmanaged memory of that size; deviceInfoData may be zero when the device element
    /// is not needed.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetail", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetDeviceInterfaceDetail(
    nint hDevInfo,
    ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
    nint deviceInterfaceDetailData,
    uint deviceInterfaceDetailDataSize,
    ref uint requiredSize,
    nint deviceInfoData
);

    /// <summary>
    /// Stores the parameters that a following CallClassInstaller with the matching DIF code reads;
    /// ClassInstallParamsSize is the size of the whole parameter structure that begins with the
    /// header.
    /// </summary>
    [DllImport("setupapi.dll", EntryPoint = "SetupDiSetClassInstallParams", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool SetClassInstallParams(
    nint DeviceInfoSet,
    SP_DEVINFO_DATA DeviceInfoData,
    SP_CLASSINSTALL_HEADER ClassInstallParams,
    uint ClassInstallParamsSize
);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassInstallParams", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool GetClassInstallParams(
    nint DeviceInfoSet,
    SP_DEVINFO_DATA DeviceInfoData,
    out SP_CLASSINSTALL_HEADER ClassInstallParams,
    uint ClassInstallParamsSize,
    out uint RequiredSize
);

    [DllImport("setupapi.dll", EntryPoint = "SetupDiCallClassInstaller", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool CallClassInstaller(
    DIF InstallFunction,
    nint DeviceInfoSet,
    SP_DEVINFO_DATA DeviceInfoData
);
}

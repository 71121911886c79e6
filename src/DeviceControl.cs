/*
 * Restarts one device so that its driver reads its settings again, through the SetupDi wrappers.
 * It builds an empty device information set for the class, opens the device into that set by its
 * instance ID, and stores DICS_PROPCHANGE parameters for DIF.PROPERTYCHANGE. It then has the class
 * installer run that function. The first step that fails throws with its Windows error code, and
 * the set is destroyed in every case.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Controls a device through SetupDi.
/// </summary>
public class DeviceControl
{
    private const nint INVALID_HANDLE_VALUE = -1;
    private const uint DICS_PROPCHANGE = 3;
    private const uint DICS_FLAG_GLOBAL = 1;

    private Guid theClassGuid;
    private string theDeviceInstanceId;

    public DeviceControl(Guid classGuid, string deviceInstanceId)
    {
        theClassGuid = classGuid;
        theDeviceInstanceId = deviceInstanceId;
    }

    /// <summary>
    /// Restart the device so its driver reads its parameters again. Throws with the Windows error
    /// code when a step fails.
    /// </summary>
    public void Restart()
    {
        nint deviceInfoSet = SetupDi.CreateDeviceInfoList(ref theClassGuid, 0);
        if (deviceInfoSet == INVALID_HANDLE_VALUE)
            throw new Win32Exception(Marshal.GetLastWin32Error());
        try
        {
            SP_DEVINFO_DATA deviceInfo = new SP_DEVINFO_DATA();
            if (!SetupDi.OpenDeviceInfo(deviceInfoSet, theDeviceInstanceId, 0, 0, deviceInfo))
                throw new Win32Exception(Marshal.GetLastWin32Error());

            SP_PROPCHANGE_PARAMS change = new SP_PROPCHANGE_PARAMS();
            change.InstallFunction = DIF.PROPERTYCHANGE;
            change.StateChange = DICS_PROPCHANGE;
            change.Scope = DICS_FLAG_GLOBAL;
            // The parameters have to be stored in the set for this device before
            // CallClassInstaller runs PROPERTYCHANGE. The size passed is that of the whole derived
            // class, header included.
            if (!SetupDi.SetClassInstallParams(deviceInfoSet, deviceInfo, change, (uint)Marshal.SizeOf(change)))
                throw new Win32Exception(Marshal.GetLastWin32Error());

            if (!SetupDi.CallClassInstaller(DIF.PROPERTYCHANGE, deviceInfoSet, deviceInfo))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
        finally
        {
            SetupDi.DestroyDeviceInfoList(deviceInfoSet);
        }
    }
}

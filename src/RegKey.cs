using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PAlpha;

/// <summary>
/// Owns an open registry key handle and closes it when finalized.
/// </summary>
public class RegKey
{
    private nint theHandle;

    [DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int RegSetValueEx(nint hKey, string lpValueName, uint Reserved, RegType dwType, string lpData, uint cbData);

    [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int RegCloseKey(nint hKey);

    public RegKey(nint handle)
    {
        theHandle = handle;
    }

    ~RegKey()
    {
        // A finalizer must not throw, so a failure to close is ignored.
        if (theHandle != 0)
            RegCloseKey(theHandle);
    }

    /// <summary>
    /// Write a string value. The registry's error code is thrown on failure.
    /// </summary>
    public void SetValue(string name, string value)
    {
        // The ANSI size counts the terminating null.
        int result = RegSetValueEx(theHandle, name, 0, RegType.SZ, value, (uint)value.Length + 1);
        if (result != 0)
            throw new Win32Exception(result);
    }
}

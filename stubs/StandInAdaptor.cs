// Stand-in: the network adaptors of a Windows machine, for machines without Windows. They are read
// from adaptors.txt beside the program; CNetCfg and the System.Management stand-in answer for them.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace PAlpha;

/// <summary>
/// One network adaptor of the stand-in machine.
/// </summary>
internal class StandInAdaptor
{
    private static readonly nint HKEY_LOCAL_MACHINE = unchecked((nint)0x80000002u);
    private const uint KEY_ALL_ACCESS = 0xF003F;

    [DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int RegCreateKeyEx(nint hKey, string lpSubKey, uint Reserved, string lpClass, uint dwOptions,
        uint samDesired, nint lpSecurityAttributes, out nint phkResult, out uint lpdwDisposition);

    [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int RegQueryValueEx(nint hKey, string lpValueName, nint lpReserved, out RegType lpType,
        StringBuilder lpData, ref uint lpcbData);

    [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int RegCloseKey(nint hKey);

    /// <summary>
    /// The adaptors, in the order of the file.
    /// </summary>
    public static readonly List<StandInAdaptor> All = Load();

    public string DisplayName;
    public string BindName;
    public string Id;
    public string PnpDevNodeId;
    public string HardwareAddress;
    public ushort AdapterTypeId;
    public bool IsWireless;
    public string ParamKeyPath;

    private static List<StandInAdaptor> Load()
    {
        List<StandInAdaptor> adaptors = new List<StandInAdaptor>();
        string file = Path.Combine(Path.GetDirectoryName(typeof(StandInAdaptor).Assembly.Location), "adaptors.txt");
        foreach (string line in File.ReadAllLines(file))
        {
            if (line.StartsWith("#") || line.Trim() == "")
                continue;
            string[] fields = line.Split('|');
            StandInAdaptor adaptor = new StandInAdaptor();
            adaptor.DisplayName = fields[0];
            adaptor.BindName = fields[1];
            adaptor.Id = fields[2];
            adaptor.PnpDevNodeId = fields[3];
            adaptor.HardwareAddress = fields[4];
            adaptor.AdapterTypeId = ushort.Parse(fields[5]);
            adaptor.IsWireless = fields[6] == "yes";
            adaptor.ParamKeyPath = string.Format(@"SYSTEM\CurrentControlSet\Control\Class\{{{0}}}\{1:D4}", GUID_DEVCLASS.NET, adaptors.Count);
            adaptors.Add(adaptor);
        }
        return adaptors;
    }

    /// <summary>
    /// Open (creating it if need be) a key under HKEY_LOCAL_MACHINE of the stand-in registry.
    /// </summary>
    public static nint OpenKey(string path)
    {
        nint key;
        uint disposition;
        int result = RegCreateKeyEx(HKEY_LOCAL_MACHINE, path, 0, null, 0, KEY_ALL_ACCESS, 0, out key, out disposition);
        if (result != 0)
            throw new System.ComponentModel.Win32Exception(result);
        return key;
    }

    /// <summary>
    /// The address the adaptor uses, as WMI writes it: NetworkAddress from its parameter key once
    /// one is set, else its hardware address.
    /// </summary>
    public string CurrentAddress
    {
        get
        {
            nint key = OpenKey(ParamKeyPath);
            StringBuilder value = new StringBuilder(64);
            uint size = (uint)value.Capacity;
            RegType type;
            int result = RegQueryValueEx(key, "NetworkAddress", 0, out type, value, ref size);
            RegCloseKey(key);
            if (result != 0 || value.Length != 12)
                return HardwareAddress;
            string address = value.ToString();
            return string.Join(":", address.Substring(0, 2), address.Substring(2, 2), address.Substring(4, 2),
                address.Substring(6, 2), address.Substring(8, 2), address.Substring(10, 2));
        }
    }
}

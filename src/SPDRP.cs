namespace PAlpha;

/// <summary>
/// Device property codes for GetDeviceRegistryProperty. Unused slots keep later ordinals aligned
/// with the native values. R marks read-only properties.
/// </summary>
public enum SPDRP : int
{
    DEVICEDESC = 0,  // DeviceDesc (R/W)
    /// <summary>
    /// Hardware and compatible IDs come back as MULTI_SZ lists.
    /// </summary>
    HARDWAREID = 1,  // HardwareID (R/W)
    COMPATIBLEIDS = 2,  // CompatibleIDs (R/W)
    UNUSED0 = 3,  // unused

    SERVICE = 4,  // Service (R/W)
    UNUSED1 = 5,  // unused
    UNUSED2 = 6,  // unused

    /// <summary>
    /// Read-only because it follows CLASSGUID, so changing CLASSGUID changes this class name.
    /// </summary>
    CLASS = 7,  // Class (R--tied to ClassGUID)
    CLASSGUID = 8,  // ClassGUID (R/W)
    DRIVER = 9,  // Driver (R/W)

    CONFIGFLAGS = 10,  // ConfigFlags (R/W)

    MFG = 11,  // Mfg (R/W)

    FRIENDLYNAME = 12,  // FriendlyName (R/W)
    LOCATION_INFORMATION = 13,  // LocationInformation (R/W)
    PHYSICAL_DEVICE_OBJECT_NAME = 14,  // PhysicalDeviceObjectName (R)
    CAPABILITIES = 15,  // Capabilities (R)
    UI_NUMBER = 16,  // UiNumber (R)
    UPPERFILTERS = 17,  // UpperFilters (R/W)
    LOWERFILTERS = 18,  // LowerFilters (R/W)

    BUSTYPEGUID = 19,  // BusTypeGUID (R)
    LEGACYBUSTYPE = 20,  // LegacyBusType (R)
    BUSNUMBER = 21,  // BusNumber (R)

    ENUMERATOR_NAME = 22,  // Enumerator Name (R)

    SECURITY = 23,  // Security (R/W, binary form)
    SECURITY_SDS = 24,  // Security (W, SDS form)
    DEVTYPE = 25,  // Device Type (R/W)
    EXCLUSIVE = 26,  // Device is exclusive-access (R/W)
    CHARACTERISTICS = 27,  // Device Characteristics (R/W)

    ADDRESS = 28,  // Device Address (R)
    UI_NUMBER_DESC_FORMAT = 29,

    MAXIMUM_PROPERTY = 31,  // Upper bound on ordinals
}

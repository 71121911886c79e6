namespace PAlpha;

/// <summary>
/// Flags for OpenDeviceInfo; zero asks for none.
/// </summary>
public enum DIOD : uint
{
    INHERIT_CLASSDRVS = 0x00000002,
    CANCEL_REMOVE = 0x00000004
}

namespace PAlpha;

/// <summary>
/// Class property codes for GetClassRegistryProperty. The ordinals equal the same-named SPDRP
/// entries.
/// </summary>
public enum SPCRP : int
{
    SECURITY = 23,
    SECURITY_SDS = 24,
    DEVTYPE = 25,
    EXCLUSIVE = 26,
    CHARACTERISTICS = 27,

    MAXIMUM_PROPERTY = 28  // Upper bound on ordinals
}

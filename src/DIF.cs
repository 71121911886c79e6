namespace PAlpha;

/// <summary>
/// Device installation functions for CallClassInstaller and the class install header.
/// </summary>
public enum DIF : uint
{
    PROPERTYCHANGE = 0x00000012
}

using System;

namespace PAlpha;

/// <summary>
/// Device setup class GUIDs.
/// </summary>
public static class GUID_DEVCLASS
{
    /// <summary>
    /// Network adaptors.
    /// </summary>
    public static readonly Guid NET = new Guid("4D36E972-E325-11CE-BFC1-08002BE10318");
}

namespace PAlpha;

/// <summary>
/// Wrapper around the components of one network class.
/// </summary>
public class NetCfgClass
{
    private INetCfgClass theWrapped;

    public NetCfgClass(INetCfgClass wrapped)
    {
        theWrapped = wrapped;
    }

    /// <summary>
    /// The wrapped COM object.
    /// </summary>
    public INetCfgClass Wrapped
    {
        get { return theWrapped; }
    }
}

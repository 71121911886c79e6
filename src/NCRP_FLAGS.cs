/*
 * Flag values for the dwFlags argument of INetCfgComponent.RaisePropertyUi.
 */
namespace PAlpha;

public enum NCRP_FLAGS
{
    NCRP_QUERY_PROPERTY_UI = 0x00000001,
    NCRP_SHOW_PROPERTY_UI = 0x00000002
}

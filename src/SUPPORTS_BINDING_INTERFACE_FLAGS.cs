/*
 * Flags choosing the lower or upper side in SupportsBindingInterface.
 */
namespace PAlpha;

public enum SUPPORTS_BINDING_INTERFACE_FLAGS
{
    NCF_LOWER = 0x00000001,
    NCF_UPPER = 0x00000002
}

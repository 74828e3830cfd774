// GameManagerBase imports this namespace but uses nothing from it; the empty block makes the namespace exist.
namespace QuaneLio.Common.BL.SocialFacebook
{
}

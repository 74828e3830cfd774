// Files import this namespace but use nothing from it; the empty block makes the namespace exist.
namespace QuaneLio.Common.RemoteConfiguration.API
{
}

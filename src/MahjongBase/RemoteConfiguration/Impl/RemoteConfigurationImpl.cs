// Imported by CasualMahjongApplication; no type of this namespace is used anywhere.
namespace QuaneLio.MahjongBase.RemoteConfiguration.Impl
{
}

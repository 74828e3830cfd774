// Imported by GameAdapterBase; no type of this namespace is used anywhere (PlaceholderTile lives
// in QuaneLio.MahjongBase.Models).
namespace QuaneLio.MahjongBase.Reachability.Models
{
}

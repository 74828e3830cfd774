/*
 * Tile families numbered 1 to 7; the default value 0 matches none of them.
 */
namespace QuaneLio.MahjongBase.Models {

    public enum Family {
        Bamboos  = 1, 
        Man      = 2, 
        Pins     = 3, 
        Winds    = 4, 
        Dragons  = 5, 
        Flowers  = 6, 
        Seasons  = 7 
    }
}

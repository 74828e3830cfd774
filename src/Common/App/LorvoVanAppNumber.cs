/*
 * Apps numbered explicitly from 1, so the default value 0 has no name.
 */
namespace QuaneLio.Common.App {

    public enum LorvoVanAppNumber {
        CasualMahjong = 1,
        KlondikeSolitaire = 2,
        BrametorMahjong = 3,
        BrametorSolitaire = 4,
    }

}

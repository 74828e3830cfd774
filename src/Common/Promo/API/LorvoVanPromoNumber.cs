/*
 * Known promos; None is first and is the default value 0.
 */
namespace QuaneLio.Common.Promo.API {

    public enum LorvoVanPromoNumber {
        None,
        KlondikeSolitaireAppGratis,
        KlondikeSolitaireAppGratuita,
    }
}

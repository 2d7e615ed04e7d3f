/*
 * Product type separates in-app items from subscriptions, while product kind adds a purchasable
 * case to five subscription lengths counted in days.
 */
namespace CafeBazaar.Billing {
    public enum ProductType {
        InApp, Subs
    }

    public enum ProductKind {
        _Purchasable,
        _30_DaysSubscription,
        _60_DaysSubscription,
        _90_DaysSubscription,
        _180_DaysSubscription,
        _365_DaysSubscription
    }
}

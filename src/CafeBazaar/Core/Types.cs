/*
 * Result enums for initialization, sign-in, storage, inventory, purchase lookups, product details
 * and consumption. Most are Success/Failed pairs with Success as the zero value, while purchase
 * status adds Canceled and purchase state holds Purchased, Canceled or Refunded.
 */
namespace CafeBazaar.Core {
    public enum CoreInitStatus { Success, Failed }

    public enum CoreSignInStatus { Success, Failed }

    public enum CoreStorageStatus { Success, Failed }

    public enum GetInventoryStatus { Success, Failed }

    public enum GetPurchasesStatus { Success, Failed }

    public enum GetSkuDetailsStatus { Success, Failed }

    public enum GetStorageStatus { Success, Failed }

    public enum InitStorageStatus { Success, Failed }

    public enum PurchaseState { Purchased, Canceled, Refunded }

    public enum PurchaseStatus { Success, Canceled, Failed }

    public enum SetStorageStatus { Success, Failed }

    public enum ConsumeStatus { Success, Failed }
}

// Stand-in for the CafeBazaar in-app billing service: every purchase answers unpaid. Only a test
// may make it answer paid (answerPaid is internal, visible to the Tests assembly alone).
using System;
using System.Runtime.CompilerServices;
using CafeBazaar.Core;

[assembly: InternalsVisibleTo("Tests")]

namespace CafeBazaar.Billing
{
    public class PurchaseInfo
    {
        public string ProductId;
        public PurchaseState State;
        public string PurchaseToken;
    }

    public static class BazaarBilling
    {
        internal static bool answerPaid;

        public static void Purchase(string productId, Action<BazaarResponse<PurchaseInfo>> callback)
        {
            if (!answerPaid)
            {
                callback(BazaarResponse<PurchaseInfo>.Error("Purchase of " + productId + " was not paid"));
                return;
            }
            callback(BazaarResponse<PurchaseInfo>.Success(new PurchaseInfo
            {
                ProductId = productId,
                State = PurchaseState.Purchased,
                PurchaseToken = Guid.NewGuid().ToString("N")
            }));
        }
    }
}

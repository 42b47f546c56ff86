// Stands in for the app-store billing service (Google Play Billing) that the game's IAPController sells through.
// Nothing is paid here: every purchase fails unless a test sets PaymentSucceeds (a stand-in-only setting).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Billing
{
    public static class BillingService
    {
        public static bool PaymentSucceeds;

        static readonly Dictionary<string, decimal> catalog = new Dictionary<string, decimal>();
        static int orders;

        // Registers the products (id, price in US dollars) and answers their localized price strings.
        public static void Initialize(IDictionary<string, decimal> products, Action<Dictionary<string, string>> onReady)
        {
            var prices = new Dictionary<string, string>();
            foreach (var product in products)
            {
                catalog[product.Key] = product.Value;
                prices[product.Key] = product.Value.ToString("C", CultureInfo.GetCultureInfo("en-US"));
            }
            onReady(prices);
        }

        // onPaid(transactionId, receipt) or onFailed(reason).
        public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
        {
            if (!catalog.ContainsKey(productId))
            {
                onFailed("unknown product " + productId);
                return;
            }
            if (!PaymentSucceeds)
            {
                onFailed("payment not completed");
                return;
            }
            orders++;
            string transactionId = "GPA.0000-" + orders;
            onPaid(transactionId, "{\"orderId\":\"" + transactionId + "\",\"productId\":\"" + productId + "\"}");
        }
    }
}

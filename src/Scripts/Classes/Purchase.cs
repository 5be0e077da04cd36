/*
 * Serializable record of one purchasable item: identifiers, currency code, count, decimal price
 * with display string, title and description.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class PurchaseClass
    {
        public string Id;
        public string StoreSpecificId;
        public string CurrencyCode;
        public int Count;
        public decimal Price;
        public string PriceString;
        public string Title;
        public string Description;
    }
}

/*
 * The "Purchase" sheet as Google2u generates it: one row per store product, its store SKU and the
 * diamonds it gives. The SKUs are the store_id values of ShopTypeStoreContainer.
 */
using System.Collections.Generic;

namespace Google2u
{
    public class PurchaseRow
    {
        public string _StoreId;
        public int _Diamond;

        public PurchaseRow(string storeId, int diamond)
        {
            _StoreId = storeId;
            _Diamond = diamond;
        }
    }

    public sealed class Purchase
    {
        static readonly Purchase instance = new Purchase();

        public static Purchase Instance
        {
            get { return instance; }
        }

        public List<PurchaseRow> Rows = new List<PurchaseRow>
        {
            new PurchaseRow("diamond_100", 100),
            new PurchaseRow("diamond_550", 550),
            new PurchaseRow("diamond_1200", 1200),
        };
    }
}

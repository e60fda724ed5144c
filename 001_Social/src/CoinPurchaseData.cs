/*
 * Holds one store product for coin purchases, built from a hashtable keyed by store name.
 * CreateWithHash marks the entry active only when the current store has data; otherwise only the
 * ids are set.
 */
using UnityEngine;
using System.Collections;
using System;

public class CoinPurchaseData : IEquatable<CoinPurchaseData>
{
    public PurchasesEnum storeIdEnum;
    public string storeId;

    public bool active;

    public string productSKU;
    public int amount;
    public float initialPrice;
    public float salePrice;
    public bool onSale;

    public float RealPrice
    {
        get
        {
            // The lower of the two prices; after CreateWithHash both are equal, so this gives
            // initialPrice.
            return Mathf.Min (initialPrice, salePrice);
        }
    }

    public static CoinPurchaseData CreateWithHash (string id, Hashtable pHash)
    {
        string storeName = InAppPurchasesManager.Singleton.StoreName ();

        CoinPurchaseData result = new CoinPurchaseData ();
        result.storeId = id;
        result.storeIdEnum = PBUtils.ParseEnum<PurchasesEnum>(result.storeId);
        result.active = false;

        if(pHash != null && pHash.ContainsKey(storeName))
        {
            Hashtable data = pHash.GetHashtable (storeName);

            result.active = true;
            result.productSKU = data.GetString ("id");
            result.amount = (int)data.GetDouble ("amount");
            result.initialPrice = (float)data.GetDouble ("price");
            // CheckSalePrice returns initialPrice, and onSale keeps its default of false here.
            result.salePrice = result.CheckSalePrice ();
        }
        
        return result;
    }

    private float CheckSalePrice()
    {
        return initialPrice;
    }

    public bool Equals(CoinPurchaseData b)
    {
        // Equality, like the hash code below, uses storeId alone.
        return b != null && storeId == b.storeId;
    }

    public override int GetHashCode()
    {
        return storeId.GetHashCode ();
    }
}

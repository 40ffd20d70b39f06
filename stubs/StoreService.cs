// Stand-in for the app store's in-app purchases: logs each request and answers every purchase and
// restore unpaid.
using System;
using UnityEngine;

public class StoreService
{
    public static StoreService Current = new StoreService();

    public virtual void Purchase(string p_productId, Action<bool> p_onResult)
    {
        Debug.Log("StoreService.Purchase " + p_productId + " unpaid");
        p_onResult(false);
    }

    public virtual void Restore(Action<bool> p_onResult)
    {
        Debug.Log("StoreService.Restore unpaid");
        p_onResult(false);
    }
}

/*
 * Passes store item use and purchase on to EconomyManager.instance, and each frame copies its coin
 * count into ScrollStore.coins so the store can display it.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public ScrollStore ScrollStore;

    public void OnItemUsed(Item purchasedItem)
    {
        EconomyManager.instance.OnItemUsed(purchasedItem);
    }

    public void OnItemPurchased(Item purchasedItem)
    {
        EconomyManager.instance.OnItemPurchased(purchasedItem);
    }

    public void Update()
    {
        ScrollStore.coins = EconomyManager.instance.coins;
    }
}

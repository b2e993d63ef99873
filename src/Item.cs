using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class StoreItemEvent : UnityEvent<Item> { }

/// <summary>
/// One store element: shows its model, its price and which of buy, use and in use applies, and raises
/// its events from the buy and use buttons. The coin check is EconomyManager's.
/// </summary>
public class Item : MonoBehaviour
{
    public int price;
    public List<GameObject> products;

    public Transform modelHolder;
    public Text priceText;
    public GameObject watchAdLabel;
    public GameObject lockedMark;
    public GameObject buyButton;
    public GameObject useButton;
    public GameObject inUseLabel;

    public StoreItemEvent OnItemSelected = new StoreItemEvent();
    public StoreItemEvent OnItemPurchased = new StoreItemEvent();
    public StoreItemEvent OnItemUsed = new StoreItemEvent();

    GameObject model;
    bool bought;

    public void Render(int price, GameObject model, List<GameObject> products, bool bought, bool used, bool affordable)
    {
        this.price = price;
        this.products = products;
        this.bought = bought;

        if (this.model) Destroy(this.model);
        if (model) this.model = Instantiate(model, modelHolder);

        // A price of -1 is a video item, labelled "Watch Ad" instead of a price.
        priceText.text = price.ToString();
        priceText.gameObject.SetActive(price != -1);
        watchAdLabel.SetActive(price == -1);
        lockedMark.SetActive(!bought && !affordable);

        buyButton.SetActive(!bought);
        useButton.SetActive(bought && !used);
        inUseLabel.SetActive(bought && used);
    }

    // Buy button.
    public void OnBuyClicked()
    {
        OnItemSelected.Invoke(this);
    }

    // Use button.
    public void OnUseClicked()
    {
        OnItemUsed.Invoke(this);
    }

    public void Purchase()
    {
        bought = true;
        OnItemPurchased.Invoke(this);
        lockedMark.SetActive(false);
        buyButton.SetActive(false);
        useButton.SetActive(true);
    }

    public void Used()
    {
        useButton.SetActive(false);
        inUseLabel.SetActive(true);
    }

    public void UnUsed()
    {
        useButton.SetActive(bought);
        inUseLabel.SetActive(false);
    }
}

/*
 * Holds the coin balance in one persistent object: Start loads it from PlayerPrefs and Save writes
 * it back. OnItemPurchased deducts the price and saves before calling Purchase. AddCoins and
 * direct changes to coins stay unsaved until Save runs.
 */
using UnityEngine;

public class EconomyManager : MonoBehaviour
{
	public int coins;
	public ScrollStore storeUI;
	public GameObject storeUsedItem;


	public static EconomyManager instance;

	void Awake()
	{
		Debug.Log("EconomyManager_Awake===============");
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		Debug.Log("EconomyManager_Start===============");
		coins = PlayerPrefs.GetInt("coins", 0);
	}

	public void Save()
	{
		Debug.Log("EconomyManager_Save===============");

		PlayerPrefs.SetInt("coins", coins);
	}

	public void AddCoins(int coins)
	{
		this.coins += coins;
	}



	public void OnItemUsed(Item purchasedItem)
	{
		Debug.Log("EconomyManager_OnItemUsed===============");
		instance.storeUsedItem = purchasedItem.products[0];

	}

	public void OnItemPurchased(Item purchasedItem)
	{
		Debug.Log("EconomyManager_OnItemPurchased===============");
		// A price of -1 marks an item paid for by a video: it skips the coin check and is
		// purchased with nothing deducted.
		if (purchasedItem.price == -1)
		{
			watchVideoSuccess(purchasedItem);
			return;
		}

		// With too few coins, nothing is deducted or purchased and the caller is not told.
		if (coins < purchasedItem.price)
		{
			return;
		}

		coins -= purchasedItem.price;

		Save();

		purchasedItem.Purchase();
	}


	public void watchVideoSuccess(Item purchasedItem)
	{
		purchasedItem.Purchase();
	}

	public void watchVideoFailed()
	{

	}

}

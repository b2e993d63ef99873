/*
 * Builds a scrolling store from the StoreItems list and keeps each entry's bought and used flags
 * in PlayerPrefs, under keys made from the entry's list index. Start finds the canvas hierarchy,
 * restores the saved flags and instantiates one itemPrefab per entry, wiring that Item's events
 * back to its entry. The first Update hides the object; after that, Update shows the coins value
 * that StoreManager copies in each frame. Using an item clears the used flag on every entry first,
 * so only one item is in use at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


    [System.Serializable]
    public class StoreItem
    {
    public int price;
    public GameObject Model;

    public List<GameObject> products;
    public bool bought;
    public bool used;

    /// <summary>
    /// The instantiated UI element for this entry, set by PopulateItems.
    /// </summary>
    public Item el;
}

    public class ScrollStore : MonoBehaviour
    {
        public GameObject itemPrefab;

        private GameObject storeCanvas;
        private GameObject scroller;
        private GameObject content;
        private bool deactivated;

        public int coins;
        public List<StoreItem> StoreItems = new List<StoreItem>();
        public StoreItemEvent OnItemSelected = new StoreItemEvent();
        public StoreItemEvent OnItemUsed = new StoreItemEvent();
        public UnityEvent OnClose = new UnityEvent();

        void Start()
        {
        storeCanvas = transform.Find("MenusCanvas").gameObject;
            scroller = storeCanvas.transform.Find("Horizontal Scroll Snap").gameObject;
            content = scroller.transform.Find("Content").gameObject;

            Restore();
            PopulateItems();
        }

        void Restore()
        {
            foreach(StoreItem item in StoreItems)
            {
                // Saved values come from bool.ToString, so they read True or False. A missing key
                // falls back to false, which is not True, so the flag starts false. Because keys
                // follow list position, reordering StoreItems moves saved state onto different
                // items.
                item.bought = PlayerPrefs.GetString("item-" + StoreItems.IndexOf(item) + "-bought", "false") == "True";
                item.used = PlayerPrefs.GetString("item-" + StoreItems.IndexOf(item) + "-used", "false") == "True";
            }
        }

        void Save()
        {
            foreach(StoreItem item in StoreItems)
            {
                PlayerPrefs.SetString("item-" + StoreItems.IndexOf(item) + "-bought", item.bought.ToString());
                PlayerPrefs.SetString("item-" + StoreItems.IndexOf(item) + "-used", item.used.ToString());
            }
        }

        void Update()
        {
            // The first Update after activation hides the store and sets the flag, so Start has
            // already run and built the items before it is hidden.
            if(!deactivated)
            {
                Deactivate();
                return;
            }

            GetComponentInChildren<StoreCanvas>().coinsText.text = coins.ToString();
        }

        void Deactivate()
        {
            gameObject.SetActive(false);
            deactivated = true;
        }

        // refresh logic
        void OnEnable()
        {
        // Each time the store is shown, existing elements are rendered again so that affordability
        // (price at most coins) reflects the current coins.
        foreach (StoreItem item in StoreItems )
        {
                // render with correct status; before Start has populated the items there is nothing to render
                if (item.el) item.el.Render(item.price, item.Model, item.products,item.bought, item.used, item.price <= coins);
            }
        }

        public void PopulateItems()
        {
            foreach(StoreItem item in StoreItems)
            {
                // Instantiate
                GameObject el = Object.Instantiate(itemPrefab, content.transform);
                Item _item = el.GetComponent<Item>();
                item.el = _item;

                _item.Render(item.price, item.Model, item.products, item.bought, item.used , item.price <= coins);

                _item.OnItemSelected.AddListener(delegate(Item evItem) {
                    OnItemSelected.Invoke(evItem);
                });

                _item.OnItemPurchased.AddListener(delegate(Item evItem)
                {
                    // The closure captures this entry, so a purchase marks only this entry as
                    // bought and saves right away.
                    item.bought = true;
                    Save();
                });

                _item.OnItemUsed.AddListener(delegate(Item evItem)
                {
                    // Every entry is cleared and told UnUsed before this one is marked, which
                    // leaves exactly one item in use.
                    foreach(StoreItem _storeItem in StoreItems)
                    {
                        _storeItem.used = false;
                        _storeItem.el.UnUsed();
                    }
                    item.used = true;
                    evItem.Used();
                    OnItemUsed.Invoke(evItem);
                    Save();
                });
            // [Optional] load persisted state for used items
            if (item.used)
            {
                // OnItemUsed listeners receive the saved in-use item at startup, even though no
                // one clicked it.
                OnItemUsed.Invoke(item.el);
            }
            }
        }

        public void OnCloseClicked()
        {
            // Listeners run before the flags are written.
            OnClose.Invoke();
            Save();
        }

        void OnDestroy()
        {
            Save();
        }
    }

/*
 * Shows and handles one shop entry, keyed in the data manager by its GameObject name. CheckStatus
 * hides the panel of an equipped entry, or dims the button and fills the panel with "Equip", the
 * Dreamcoin price or "Not Connected", and it reruns on each refresh-shop event. A click equips an
 * item already bought, changing the background for type 0 and refreshing the shop, and otherwise
 * asks Dreamcoin to buy it.
 */
using UnityEngine;
using UnityEngine.UI;
using Syrolor.Service;

public class Item : MonoBehaviour {

    private FruitRanger.GameManager_Master gameManagerMaster;
    public GameObject panel;
    public Text textPanel;
    /// <summary>
    /// Dreamcoin's item id, used for price and purchase; the data manager uses transform.name
    /// instead.
    /// </summary>
    public int id;
    public int type;
    private Button button;
    private Dreamcoin dreamcoin;
    private DataManager dataManager;

    void OnEnable()
    {
        SetInitialReferences();
        gameManagerMaster.RefreshShopEvent += CheckStatus;
        CheckStatus();
    }

    private void CheckStatus()
    {
        // ColorBlock is a struct, so this is a copy; the change takes effect only when it is
        // assigned back at the end.
        ColorBlock colors = button.colors;

        if (dataManager.isItemEquipped(transform.name))
        {
            panel.SetActive(false);
            colors.normalColor = new Color32(255, 255, 255, 255);
        }
        else
        {
            panel.SetActive(true);
            // Not-equipped entries are tinted 210 grey, against full white for the equipped one.
            colors.normalColor = new Color32(210, 210, 210, 255);

            if (dataManager.GetItemStatus(transform.name))
            {
                textPanel.text = "Equip";
            }
            else
            {
                int currentPrice = dreamcoin.GetItemPrice(id);
                //means not connected to dreamcoin's server
                if (currentPrice < 0)
                {
                    textPanel.text = "Not Connected";
                    // The font size switches between 18 for this message and 40 for a price.
                    textPanel.fontSize = 18;
                }
                else
                {
                    textPanel.text = "" + currentPrice;
                    textPanel.fontSize = 40;
                }
            }
        }

        button.colors = colors;
    }

    public void BuyItem()
    {
        if (dataManager.isItemPurchased(transform.name))
        {
            dataManager.EquipItem(type, transform.name);
            //if item purchased is a bacground, then change the game's background
            if (type == 0)
            {
                gameManagerMaster.CallChangeBackgroundEvent();
            }
            // Each Item subscribed to the refresh event reruns CheckStatus, so every entry redraws
            // against the new equipped state.
            gameManagerMaster.CallRefreshShopEvent();
        }
        else
        {
            dreamcoin.BuyItem(id, transform.name);
        }
    }

    void SetInitialReferences()
    {
        gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
        dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        dreamcoin = GameObject.Find("MainMenu").GetComponent<Dreamcoin>();
        button = GetComponent<Button>();
        // Clicking the entry's button calls BuyItem.
        button.onClick.AddListener(() => { BuyItem(); });
    }
}

// Stand-in for the Dreamcoin coin service (Syrolor.Service), a billing service that can't be had
// here. It keeps the account, prices the items of the list that the scene fills (-1, not connected,
// for any other id), and answers every purchase unpaid; only a test's own AnswerPaid call makes it
// answer paid.
using System.Collections.Generic;
using UnityEngine;

namespace Syrolor.Service
{
    public class Dreamcoin : MonoBehaviour
    {
        public List<Equip> items = new List<Equip>();
        private string accountName, accountEmail;
        private bool paid;
        private FruitRanger.GameManager_Master gameManagerMaster;

        void OnEnable()
        {
            gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
            gameManagerMaster.OpenDreamcoinEvent += Open;
        }

        public void setNameAndEmail(string name, string email)
        {
            accountName = name;
            accountEmail = email;
            Debug.Log("Dreamcoin: account " + name + " " + email);
        }

        public int GetItemPrice(int id)
        {
            Equip equip = items.Find(item => item.id == id);
            return equip != null ? equip.price : -1;
        }

        public void BuyItem(int id, string itemName)
        {
            Debug.Log("Dreamcoin: " + itemName + " for " + GetItemPrice(id) + (paid ? ": paid" : ": unpaid"));
            if (paid)
            {
                GameObject.Find("DataManager").GetComponent<DataManager>().buyItem(itemName);
                gameManagerMaster.CallRefreshShopEvent();
            }
        }

        // For tests only.
        public void AnswerPaid(bool answer)
        {
            paid = answer;
        }

        void Open()
        {
            Debug.Log("Dreamcoin: open for " + accountName + " " + accountEmail);
        }
    }
}

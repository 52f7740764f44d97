using UnityEngine;

namespace PlayerInventory
{
    // Opens the player's inventory screen.
    public class InventorySystem : MonoBehaviour
    {
        public static InventorySystem Instance;

        public GameObject inventoryScreen;

        void Awake()
        {
            Instance = this;
        }

        public void ShowPlayerInventory()
        {
            inventoryScreen.SetActive(true);
        }
    }
}

/*
 * Keeps the last instance to wake in a static field so that any caller can open the inventory by
 * activating the assigned screen object.
 */
using UnityEngine;

namespace PlayerInventory
{
    /// <summary>
    /// Opens the player's inventory screen.
    /// </summary>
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

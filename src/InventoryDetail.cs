using System.Collections.Generic;
using UnityEngine;
using SelnoRel;

namespace PlayerInventory
{
    public enum InventoryType
    {
        MP5
    }

    [System.Serializable]
    public class InventoryItem
    {
        public InventoryType type;
        // The name of the gun's card in the weapons store (WeaponDetail.name), its save key.
        public string weaponName;
        [HideInInspector]
        public bool purchased;
    }

    /// <summary>
    /// The player's guns and whether the store has sold each one.
    /// </summary>
    [System.Serializable]
    public class InventoryDetail
    {
        public List<InventoryItem> items = new List<InventoryItem>();

        public InventoryItem getCurrentDetail(InventoryType type)
        {
            InventoryItem item = items.Find(i => i.type == type);
            if (item == null)
            {
                // A gun not listed is looked up under its type's name.
                item = new InventoryItem();
                item.type = type;
                item.weaponName = type.ToString();
                items.Add(item);
            }
            item.purchased = PlayerPrefs.GetInt(item.weaponName + WeaponDetail.purchasedString, 0) == 1;
            return item;
        }
    }
}

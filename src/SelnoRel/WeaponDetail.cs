/*
 * Handles one weapon card in the store. It shows the name, the stat bars and either the price or
 * Purchased, and it stores ownership in PlayerPrefs under the weapon name followed by Purchased.
 * Default weapons are marked as owned on Start. Purchased and Selected update the flags and redraw
 * the card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    public class WeaponDetail : MonoBehaviour
    {
       /// <summary>
       /// This suffix forms the ownership key: a weapon named X counts as owned when key X followed
       /// by Purchased holds 1.
       /// </summary>
       public static string purchasedString="Purchased";
       public static string selectedString="Selected";
        public string name;
        public int price;
        public int goldPrice = 0;
        [Range(0, 100)]
        public int damage;
        [Range(0, 100)]
        public int fireRate;
        [Range(0, 100)]
        public int accuracy;
        [Range(0, 100)]
        public int ammo;
        [Range(0, 100)]
        public int zoom;
        [Range(0, 100)]
        public int range;
        public Text nameText;
        public Text priceText;
        public Image damageFiller;
        public Image fireRateFiller;
        public Image accuracyFiller;
        public Image ammoFiller;
        public Image zoomFiller;
        public Image rangeFiller;
        public bool isPurchased = false;
        public bool isDefault;
        public bool isSelected;
        // Use this for initialization
        void Start()
        {
            if (isDefault)
            {
                PlayerPrefs.SetInt(name + purchasedString, 1);
            }
            SetDetail();
        }
        public void SetDetail()
        {
            // The stored flag decides the shown state, not the isPurchased field, so every redraw
            // rereads PlayerPrefs.
            if (PlayerPrefs.GetInt(name + purchasedString, 0).Equals(1))
            {
                priceText.text = "Purchased";
                isPurchased = true;
            }
            else
            {
                isPurchased = false;
                // Shows both prices: a price of 500 and a gold price of 20 give "500 $   |
                // 20Gold".
                priceText.text = price.ToString()+" $   |   "+goldPrice+"Gold";
            }
            // Stats run from 0 to 100 and map to fill amounts from 0 to 1, so a damage of 75 fills
            // the bar to 0.75.
            damageFiller.fillAmount = damage / 100f;
            fireRateFiller.fillAmount = fireRate / 100f;
            accuracyFiller.fillAmount = accuracy / 100f;
            ammoFiller.fillAmount = ammo / 100f;
            zoomFiller.fillAmount = zoom / 100f;
            rangeFiller.fillAmount = range / 100f;
            nameText.text = name;
        }
        public void Show()
        {
            SetDetail();
        }
        public void Hide()
        {
        }
        public void Purchased()
        {
            PlayerPrefs.SetInt(name + purchasedString, 1);
            SetDetail();
        }
        public void Selected()
        {
            isSelected = true;
            SetDetail();
        }
    }
}

/*
 * Runs the weapon store carousel. Next and previous buttons step through WeaponDetail cards; each
 * frame the new card slides in and the old one slides out, and the MenuPlayer shows the matching
 * gun. Card index i maps to gun index i + 2 in MenuPlayer and in the CurrentGun PlayerPrefs key.
 * Buying spends cash first and gold otherwise, selecting saves the gun index, and the buy button
 * shows only for weapons not yet owned.
 */
using UnityEngine;
using System.Collections.Generic;
namespace SelnoRel
{
    public class WeaponsStore : MonoBehaviour
    {
        public int currentIndex;
        public int previousIndex;
        public List<WeaponDetail> weapons;
        public MenuPlayer menuPlayer;
        public Transform mainPos;
        public Transform startPos;
        public Transform endPos;
        public float speed = 2;
        public float tempSpeed;
        public bool isNextLerp;
        public bool isPrevLerp;
        public GameObject notEnoughPanel;
        public GameObject buyButton;
        
        void OnEnable()
        {


        }
        void OnDisable()
        {


        }
        // Use this for initialization
        void Start()
        {
			// Shifts the saved gun index back by 2 to find the card. With the default of 2, the
			// first card is marked as selected.
			int selectedIndex = PlayerPrefs.GetInt("CurrentGun", 2) - 2;
			if (selectedIndex >= 0)
			{
				weapons[selectedIndex].isSelected = true;
			}
			// Starting at the last card lets the following OnNextButtonClick wrap to card 0, which
			// also starts its slide-in and sets the buy button.
			currentIndex = weapons.Count-1;
			OnNextButtonClick();
        }
        // Update is called once per frame
        void Update()
        {
            // Only one slide runs at a time, because each button clears the other flag.
            if (isNextLerp)
            {
                NextPlayAnimation();
            }
            if(isPrevLerp)
                {
                PrevPlayAnimation();
                }
        }

        public void OnNextButtonClick()
        {
			previousIndex = currentIndex;
			currentIndex++;
			// Wraps past the end: with 4 cards, card 3 is followed by card 0.
			if (currentIndex >= weapons.Count)
            {
                currentIndex = 0;
            }
			if (previousIndex >= 0)
			{
				weapons[previousIndex].Hide();
			}
			weapons[currentIndex].Show();
            menuPlayer.ActiveGun(currentIndex+2);
            SetBuyAndSelectButton();
            isNextLerp = true;
            isPrevLerp = false;
            tempSpeed = 0 ;
        }
        public void OnPrevButtonClick()
        {
			previousIndex = currentIndex;
			// Wraps below zero to the last card: with 4 cards, card 0 is followed by card 3.
			if (currentIndex <= 0)
            {
				currentIndex = weapons.Count;	
            }
			currentIndex--;

			weapons[previousIndex].Hide();
			weapons[currentIndex].Show();
			menuPlayer.ActiveGun(currentIndex + 2);
			isPrevLerp = true;
			isNextLerp = false;
			SetBuyAndSelectButton();
            tempSpeed = 0 ;


		}
        public void NextPlayAnimation()
        {
            // tempSpeed is the Lerp fraction, and each button resets it to 0. With speed 2 and a
            // fixed step of 0.02 s, it reaches 1 after 25 frames.
            tempSpeed += Time.fixedDeltaTime * speed;


            weapons[currentIndex].transform.localPosition = Vector3.Lerp(startPos.localPosition, mainPos.localPosition, tempSpeed);
            weapons[previousIndex].transform.localPosition = Vector3.Lerp(mainPos.localPosition, endPos.localPosition, tempSpeed);
          

            // Ends when both cards reach their targets (Unity's == allows for rounding), which Lerp
            // gives once tempSpeed reaches 1.
            if (weapons[currentIndex].transform.localPosition == mainPos.localPosition)
            {
                if (weapons[previousIndex].transform.localPosition == endPos.localPosition)
                {
                    isNextLerp = false;
                    tempSpeed = 0;
                }
            }
        }
        public void PrevPlayAnimation()
        {
            tempSpeed += Time.fixedDeltaTime * speed;
            weapons[currentIndex].transform.localPosition = Vector3.Lerp(endPos.localPosition, mainPos.localPosition, tempSpeed);
            // The old card lerps from where it is now rather than from a fixed start. It eases
            // toward startPos and lands on it once tempSpeed reaches 1.
            weapons[previousIndex].transform.localPosition = Vector3.Lerp(weapons[previousIndex].transform.localPosition, startPos.localPosition, tempSpeed);

            if (weapons[currentIndex].transform.localPosition == mainPos.localPosition)
            {
                if (weapons[previousIndex].transform.localPosition == startPos.localPosition)
                {
                    isPrevLerp = false;
                    tempSpeed = 0;
                }
            }
        }
        public void OnBuyButtonClick()
        {
            // Cash is tried first, and gold is compared with the gold price only when cash falls
            // short. An item affordable in both is therefore paid in cash.
            if (MainMenuController.Instance.GetTotalCash() >= weapons[currentIndex].price)
            {
                MainMenuController.Instance.SetTotalCash(-weapons[currentIndex].price);
                weapons[currentIndex].Purchased();
                SetBuyAndSelectButton();
            }
            else if(MainMenuController.Instance.GetTotalGold() >= weapons[currentIndex].goldPrice)
            {
                MainMenuController.Instance.SetTotalGold(-weapons[currentIndex].goldPrice);
                weapons[currentIndex].Purchased();
                SetBuyAndSelectButton();
            }
            else
            {
                // With neither enough cash nor enough gold, only the notice panel is shown.
                notEnoughPanel.SetActive(true);
            }
        }
        public void OnSelectButtonClick()
        {
            // Clearing every flag first leaves at most one card selected.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].isSelected)
                {
                    weapons[i].isSelected = false;
                }
            }
            weapons[currentIndex].Selected();
            PlayerPrefs.SetInt("CurrentGun", currentIndex+2);
            SetBuyAndSelectButton();
        }
        void SetBuyAndSelectButton()
        {
			if (weapons[currentIndex].isSelected)
            {
                
            }
            else if (!weapons[currentIndex].isSelected && weapons[currentIndex].isPurchased)
            {
                
            }
            // Only the buy button is toggled: it is hidden for owned weapons.
            if (weapons[currentIndex].isPurchased)
            {
                buyButton.SetActive(false);
            }
            else
            {
                buyButton.SetActive(true);
            }
        }
        public void PlayButton()
        {
			for (int i = 0; i < weapons.Count; i++)
			{
				// Saves each owned card's gun index under Guns plus its card index, only the first
				// time. Later calls leave existing keys untouched.
				if (weapons[i].isPurchased && !PlayerPrefs.HasKey("Guns" + i.ToString()))
				{
					PlayerPrefs.SetInt("Guns" + i.ToString(), i + 2);
				}
			}
            MainMenuController.Instance.OnMissionButtonClick();
        }
    }
}

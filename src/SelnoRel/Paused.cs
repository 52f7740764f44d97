/*
 * Links the pause menu's sensitivity slider to the camera rig. The slider shows the sensitivity
 * divided by 5 and writes its value times 5 back, so a slider value of 0.6 sets a sensitivity of
 * 3.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SelnoRel
{
    public class Paused : MonoBehaviour
    {
        public Slider sensitivitySlider;
        float sensSpeed = 5;
        // Use this for initialization
        void Start()
        {
            sensitivitySlider.value = GameController.Instance.uiAim.cameraRig.getSensitivity() / sensSpeed;
        }
        public void OnSensitivityChange()
        {
            GameController.Instance.uiAim.cameraRig.SetSensitiviy(sensitivitySlider.value * sensSpeed);
        }
    }
}

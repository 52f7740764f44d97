using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Generic
{
    /// <summary>
    /// Fades an Image on this object in to fadeColor, holds for fadeDelay, then fades out again.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        private static ScreenFader _instance;
        private Image fadeImage;
        private Coroutine fadeRoutine;

        [SerializeField] Color fadeColor;
        [SerializeField] [Range(0, 3)] float fadeDelay;                                       
        [SerializeField] [Range(10, 0f)] float fadeSpeed = 1.5f;
        // access the singleton that will make this class globaly accessible
        // the getter of our singleton
        public static ScreenFader Instance
        {
            // The scene search runs only while no instance is cached or the cached one has been
            // destroyed, because Unity's null check treats destroyed objects as null.
            get
            {
                // if there is no instance of this class yet and we use the [comparison] operator to compare to null
                // because it is overriden in any MonoBehavior
                if (!_instance)
                {
                    // we ask the engine to attempt to find any of this class it can find in the scene
                    _instance = FindObjectOfType<ScreenFader>();
                }

                // get the instance of this class and return it to the caller of this method
                return _instance;
            }
        }
            
        void Awake()
        {
            // The Image must be on this same object, since Fade activates it before starting the
            // coroutine here.
            fadeImage = GetComponent<Image>();
        }
     
        // method to call from elsewhere
        public void Fade() // call from other script as       ScreenFader.Instance.Fade();
        {
            // This must come first, because a coroutine cannot be started on an inactive object.
            fadeImage.gameObject.SetActive(true);//           ScreenFader.Instance accesses the Instance because its Static
            // stop the fade coroutine started by a previous call first - this method might get called
            // more than once and if a coroutine is still running on the previous call
            // both would fight over the color of the fade image.
            if (fadeRoutine != null)
                StopCoroutine(fadeRoutine);
            // we start the the coroutine that has only the screen fader handling part of the code
            fadeRoutine = StartCoroutine(ScreenFade());
        }

        // function with handling code - spreads the fade over several frames
        IEnumerator ScreenFade()
        {
            //===========================================================
            // this chunck is to calculate how long does the for loop have to loop based on speed
            // and sets the variable that is used for the actual lerping to the starting color value
            //===========================================================
            // we set the var i to hold the float value of 0
            for (float i = 0; i <= 1f; ) // Basic loop
            {
                // set the color of the fadeImage using the Color constructor,
                // with the first 3 params (r,g,b) comming from the fadeColor field
                // and the last param (a)lpha using the local variable i of the for loop

                    fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                    // wait for the next frame
                    yield return null;
                    // we do not want the value to go all the way 0 to 1 into the last increment !
                    // hence we divide it by the fadeSpeed variable
                    i += Time.deltaTime / fadeSpeed;
            }
            //===========================================================
            // we set a time with value of fadeDelay variable --- var is set on the script of the object and can be changed directly from the editor 
            yield return new WaitForSeconds(fadeDelay);


            // Each half takes about fadeSpeed seconds. At 1.5 and 60 fps, alpha moves about 0.011
            // per frame, so the whole fade lasts about 3 s plus fadeDelay.
            for (float i = 1; i >= 0f; ) // Basic loop
            {
                    // Only alpha changes; the RGB values always come from fadeColor.
                    fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                    yield return null;
                    i -= Time.deltaTime / fadeSpeed;
            }

            // perform some house keeping: the last step can leave a faint alpha, so hide the overlay
            fadeImage.gameObject.SetActive(false);
            StopCoroutine(ScreenFade());
        }

    }
}

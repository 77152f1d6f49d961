/*
 * Keeps the BGM and SE volume sliders in step with the saved sound options: it loads the stored
 * volumes once, pushes them into the sliders as soon as they are found, and then writes the slider
 * values back every frame. Sliders are found by name, and Update keeps searching while BGM_Slider
 * is missing.
 */
using UnityEngine;


public class OptionSaveData : MonoBehaviour
{
    //UIウィジット参照
    public GameObject BGM_Slider;
    public GameObject SE_Slider;

    //音量情報
    public float BGMVolume;
    public float SEVolume;

    void Start()
    {
        BGM_Slider = GameObject.Find("BGM_Slider");
        SE_Slider = GameObject.Find("SE_Slider");

        BGMVolume = GlobalGameData.LoadOptionSoundBGMVolume();
        SEVolume = GlobalGameData.LoadOptionSoundSEVolume();
        // Sliders already there take the loaded values now, as Update gives them to later ones.
        if (BGM_Slider != null)
        {
            BGM_Slider.GetComponent<UISlider>().sliderValue = BGMVolume;
            SE_Slider.GetComponent<UISlider>().sliderValue = SEVolume;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (BGM_Slider == null)
        {

            BGM_Slider = GameObject.Find("BGM_Slider");
            SE_Slider = GameObject.Find("SE_Slider");
            if ((BGM_Slider != null))
            {
                BGM_Slider.GetComponent<UISlider>().sliderValue = BGMVolume;
                SE_Slider.GetComponent<UISlider>().sliderValue = SEVolume;
            }
        }
        else
        {

            BGMVolume = BGM_Slider.GetComponent<UISlider>().sliderValue;
            SEVolume = SE_Slider.GetComponent<UISlider>().sliderValue;

            // Saving runs every frame while the BGM slider exists, whether or not either value
            // changed.
            GlobalGameData.SaveOptionSoundVolume(BGMVolume, SEVolume);
        }
    }
}

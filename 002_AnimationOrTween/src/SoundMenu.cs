using UnityEngine;

//===========================================================================
/// <summary>
/// BGM/SE volume sliders of the option panel
/// </summary>
public class SoundMenu : MonoBehaviour {

	private UISlider bgmSlider_;
	private UISlider seSlider_;

	//==========================================================================
	/// <summary>
	/// Hooks both sliders to callbackObj's button and shows the saved volumes on them.
	/// </summary>
	public void setup(GameObject callbackObj){
		bgmSlider_ = setupSlider("BGM_Slider", callbackObj);
		seSlider_ = setupSlider("SE_Slider", callbackObj);

		bgmSlider_.sliderValue = GlobalGameData.LoadOptionSoundBGMVolume();
		seSlider_.sliderValue = GlobalGameData.LoadOptionSoundSEVolume();
	}

	// A slide is reported to the callback as button(slider), as LoadObjectsHolder does for buttons.
	private UISlider setupSlider(string name, GameObject callbackObj){
		// Find only returns an active object with this exact name.
		GameObject sliderObj = GameObject.Find(name);
		UIButtonMessage bm = sliderObj.GetComponent<UIButtonMessage>();
		if(bm == null){
			bm = sliderObj.AddComponent<UIButtonMessage>();
		}
		bm.target = callbackObj;
		bm.functionName = "button";
		return sliderObj.GetComponent<UISlider>();
	}

	//==========================================================================
	/// <summary>
	/// The new volume is heard at once and saved.
	/// </summary>
	public void updateBGMVolume(){
		SoundPlayer.Instance.setUserVolMax(eAudio.BGM, bgmSlider_.sliderValue);
		SoundPlayer.Instance.setVolume(eAudio.BGM, bgmSlider_.sliderValue);
		GlobalGameData.SaveOptionSoundVolume(bgmSlider_.sliderValue, seSlider_.sliderValue);
	}

	public void updateSEVolume(){
		SoundPlayer.Instance.setUserVolMax(eAudio.SE, seSlider_.sliderValue);
		GlobalGameData.SaveOptionSoundVolume(bgmSlider_.sliderValue, seSlider_.sliderValue);
	}
}

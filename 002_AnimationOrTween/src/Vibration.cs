/*
 * Links an NGUI checkbox named VibCheckbox to the saved vibration flag and shows a matching
 * message in the label under the object named vibration. setup must run before updateVibration,
 * because it finds the checkbox and the label. updateVibration saves the checkbox state, plays the
 * decide sound and updates the label text.
 */
using UnityEngine;

/// <summary>

/// バイブレーション

/// </summary>

public class Vibration : MonoBehaviour
{
	
	//-------------------------------------------------------
	//定数
	//-------------------------------------------------------
	public const string 					VIBRATION_CHECK_BOX = "VibCheckbox";
	
	//-------------------------------------------------------
	//参照
	//-------------------------------------------------------
	private UICheckbox		checkbox_;
	
	//-------------------------------------------------------
	//状態、変数
	//-------------------------------------------------------
	private UILabel			vib;
	//-------------------------------------------------------
	//更新・関数
	//-------------------------------------------------------
	public void setup()
	{
		GameObject checkboxObj = GameObject.Find(VIBRATION_CHECK_BOX);
		if(checkboxObj != null)
		{
			checkbox_ = checkboxObj.GetComponent<UICheckbox>();
			if(checkbox_ != null)
			{
				checkbox_.isChecked = GlobalGameData.LoadVibrationFlag();
				vib = GameObject.Find("vibration").GetComponentInChildren<UILabel>();
				// Message 450 is shown when the box is checked and 451 when it is not, both here
				// and in updateVibration.
				if(checkbox_.isChecked){
					vib.text = MessageResource.Instance.getMessage(450);
				}else{
					vib.text = MessageResource.Instance.getMessage(451);
				}
				Debug.Log("CHECK         " + checkbox_.checkSprite.alpha);
			}
		}
	}
	
	public void updateVibration () {
		GlobalGameData.SaveVibrationFlag(checkbox_.isChecked);
		if(  checkbox_.isChecked){
			SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide , eSEAudio.OneShot1 );
			vib.text = MessageResource.Instance.getMessage(450);
		}else{
			SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide , eSEAudio.OneShot1 );
			vib.text = MessageResource.Instance.getMessage(451);
		}
	}
}

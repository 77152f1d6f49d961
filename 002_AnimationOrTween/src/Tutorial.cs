/*
 * Links a checkbox found by name to the saved tutorial flag and to a label that shows message 450
 * or 451. setup must run before updateTutorial, because updateTutorial uses the checkbox and label
 * that setup caches. Each update saves the state, plays the decide sound and refreshes the label.
 */
using UnityEngine;

//===========================================================================
/// <summary>
/// Tutorial説明
/// </summary>
public class Tutorial : MonoBehaviour {

	public const string TUTORIAL_CHECK_BOX = "TutoCheckbox";

	private UICheckbox checkbox_;
	private UILabel tuto;

	//==========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	public void setup(){

		GameObject checkboxObj = GameObject.Find(TUTORIAL_CHECK_BOX);

		if(checkboxObj != null){
			checkbox_ = checkboxObj.GetComponent<UICheckbox>();

			if(checkbox_ != null){
				// Restores the checkbox from the saved flag.
				checkbox_.isChecked = GlobalGameData.LoadTutorialFlag();
				// Takes the first UILabel on the object named "tutorial" or on its children.
				tuto = GameObject.Find ("tutorial").GetComponentInChildren<UILabel> ();
				if(checkbox_.isChecked){
					tuto.text = MessageResource.Instance.getMessage(450);	//ありを入れる
				}else{
					tuto.text = MessageResource.Instance.getMessage(451);	//なしを入れる
				}
			}
		}
	}
	//==========================================================================
	/// <summary>
	/// 更新
	/// </summary>
	public void updateTutorial(){
		// Saves the state before the label is refreshed.
		GlobalGameData.SaveTutorialFlag(checkbox_.isChecked);
		if(checkbox_.isChecked){
			SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide, eSEAudio.OneShot1);
			tuto.text = MessageResource.Instance.getMessage(450);	//ありを入れる
		}else{
			SoundPlayer.Instance.playSEDefault(eSE.SE_001_decide, eSEAudio.OneShot1);
			tuto.text = MessageResource.Instance.getMessage(451);	//なしを入れる
		}

	}
}

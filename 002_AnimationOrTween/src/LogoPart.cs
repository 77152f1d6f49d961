/*
 * Startup part that plays a logo panel animation and then moves on to the Title part. When the
 * rules dialog reports it must be shown, the part first waits for the player's OK and fades out.
 * load registers two prefabs in eObject order. onSetup instantiates and hides them, then starts
 * executeLogo. The button coroutine, reached through the message wiring in LoadObjectsHolder, sets
 * the flag that executeLogo polls.
 */
using UnityEngine;
using System.Collections;

public class LogoPart : PartBase {
    /// <summary>
    /// 生成するオブジェクト
    /// </summary>
    private enum eObject {
        /// <summary>
        /// These values are indices into loaded_objects, so they must follow the order of the
        /// loadObject calls in load.
        /// </summary>
        Brisanex = 0,
        Rule
    };
	
	GameObject PanelSydezoObj;
	EventPlayAnimNGUI PanelSydezoAnim;
	GameObject PanelBrisanex_fadeObj;
	GameObject PanelFade;
	
	GameObject PanelRuleObj;
	RulesMenu PanelRuleDlg;
	
	bool m_ruleWindowShown;
	bool m_ruleAccepted;
	
    public override void load() {
        loadObject("Prefabs/Panel_Splash_Welnolio", typeof(GameObject));
		loadObject("Prefabs/Panel_GARRIREX_Rules", typeof(GameObject));
    }

    public override void onSetup(Hashtable args) {
        PanelSydezoObj = instantiateObject((int)eObject.Brisanex);
		PanelSydezoAnim = PanelSydezoObj.AddComponent<EventPlayAnimNGUI>();
		// The logo prefab must contain a child named "BG_fade".
		PanelBrisanex_fadeObj = PanelSydezoObj.transform.Find("BG_fade").gameObject;
		PanelSydezoObj.SetActiveRecursively(false);
        
		//'Anchor'下でないのでフルパスで捕捉する
	    PanelFade = GameObject.Find("Fade");
		
		PanelRuleObj = instantiateObject((int)eObject.Rule);
		PanelRuleDlg = PanelRuleObj.AddComponent<RulesMenu>();
		PanelRuleDlg.setup();
		PanelRuleObj.SetActiveRecursively(false);
		
        StartCoroutine(executeLogo());
    }

    // ルール確認が必要な場合はロゴの後に表示する
    private IEnumerator executeLogo() {
		
		// In the rules branch the logo plays with its BG_fade child kept off, and input is
		// re-enabled only while the dialog is open.
		if (PanelRuleDlg.IsShowWindow()){
			Input.enable = false;
			
			PanelSydezoObj.SetActiveRecursively(true);
			PanelBrisanex_fadeObj.SetActiveRecursively(false);
			if (PanelSydezoAnim){
				yield return  StartCoroutine(EventPlayer.Instance.callPlayEvent(PanelSydezoAnim));
			}
			PanelSydezoObj.SetActiveRecursively(false);
			
			Input.enable = true;
			
			// OKボタンが押されるまで待つ
			m_ruleAccepted = false;
			// If ShowWindow returns false, the loop below is skipped and the part goes on without
			// waiting.
			m_ruleWindowShown = PanelRuleDlg.ShowWindow();
			// m_ruleAccepted is set by button when Button_OK is pressed.
			while(m_ruleWindowShown && !m_ruleAccepted){
				// One frame per check until the OK button sets m_ruleAccepted.
				yield return 0;
			}
			Input.enable = false;
			
			PanelFade.SetActiveRecursively(true);
			// This fade-out happens here, and startNextPart runs its own fade-out afterwards.
			yield return EventPlayer.Instance.StartCoroutine(Fade.Instance.startFadeOut());
			PanelRuleObj.SetActiveRecursively(false);
		} else
		{
			Input.enable = false;
		
			PanelSydezoObj.SetActiveRecursively(true);
			if (PanelSydezoAnim){
				yield return  StartCoroutine(EventPlayer.Instance.callPlayEvent(PanelSydezoAnim));
			}
		}

        Input.enable = true;

        // 次のパートへ
        yield return EventPlayer.Instance.StartCoroutine(startNextPart(ePart.Title));
    }
	
	/// <summary>
	/// ボタン押下時の処理
	/// </summary>
	private IEnumerator button(GameObject trg) {
		// Only "Button_OK" acts: it saves the rules flag through the dialog and releases the wait
		// loop in executeLogo.
		switch(trg.name) {
			case "Button_OK":
				PanelRuleDlg.SaveRulesFlag();
				m_ruleAccepted = true;
				break;
			default:
				yield return 0;
				break;
		}
	}
}

/*
 * Plays an info bar message as one step of a scripted event. play() refreshes any missing
 * singleton references and reads the current stage status. It then picks the message id and yields
 * until PinballUtility's info bar coroutine finishes, so the calling sequence waits on the
 * message.
 */
using UnityEngine;
using System.Collections;

public class EventInfoBar : EventItemBase
{
    public enum eInfobarSettingType
    {
        Direct=0,
        PopupBoss,
        WallCrash,
    }
    
    PinballParameter parameter_ = null;
    PinballUtility utility_ = null;
    DataTable dataTbl_ = null;
    
    public eInfobarSettingType SettingType = eInfobarSettingType.Direct;
    public int Message = 0;

    private PinballParameter.StageStatus status_ = new PinballParameter.StageStatus();

    void Start()
    {
        this.parameter_ = PinballParameter.Instance;
        this.utility_ = PinballUtility.Instance;
        this.dataTbl_ = DataTable.Instance;
    }
    
    public override IEnumerator play()
    {
        // Start may not have run before play() begins, so each reference is fetched again here if
        // it is still null.
        if (null == parameter_)
        {
            this.parameter_ = PinballParameter.Instance;
        }
        if (null == utility_)
        {
            this.utility_ = PinballUtility.Instance;
        }
        if (null == dataTbl_)
        {
            this.dataTbl_ = DataTable.Instance;
        }
        
        this.status_ = parameter_.getCurrentStatus();
        
        int msg_id = Message;
        
        // Only PopupBoss overrides Message, taking the popup entry for the current stage pattern;
        // Direct and WallCrash both keep the inspector value.
        if (eInfobarSettingType.PopupBoss == SettingType)
        {
            PopupEventInfo popup_info = dataTbl_.Event.getPopupEvent(status_.pattern);
            msg_id = popup_info.InfobarMessage;
        }
        
        yield return StartCoroutine(utility_.playInfobarEvent(msg_id));
    }
}

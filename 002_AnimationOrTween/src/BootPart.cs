/*
 * Boot coroutine: it waits frame by frame until the event player, the sound player and the global
 * game data are ready, then applies the saved BGM and SE volumes. It creates the Now Loading panel
 * with its widgets switched off. Last, it builds the part named by m_BootPart, calling load, then
 * asyncLoad if the part asked for it, then setup.
 */
using UnityEngine;
using System.Collections;

public class BootPart : LoadObjectsHolder
{
	public ePart m_BootPart = ePart.Title;
	
	IEnumerator Start()
	{
		// EventPlayer準備OK？ , SoundPlayer準備OK？ , GlobalGameData準備OK？
		while (EventPlayer.Instance == null){ yield return null; }
		while (SoundPlayer.Instance.isStarted() == false){ yield return null; }
		while (GlobalGameData.instance == null){ yield return null; }
		
		// 保存されている音量設定を読み込んでSoundPlayerに設定
		GlobalGameData.LoadOptionSoundBGMVolume();
		GlobalGameData.LoadOptionSoundSEVolume();
		SoundPlayer.Instance.setUserVolMax(eAudio.BGM, GlobalGameData.GetOptionSoundBGMVolume());
		SoundPlayer.Instance.setUserVolMax(eAudio.SE,  GlobalGameData.GetOptionSoundSEVolume());
		
        // NowLoadingパネルを生成し、非表示にしておく
        loadObject("Prefabs/Panel_Nowloading", typeof(GameObject));
        // Index 0 is the panel loaded just above; false keeps the prefab's own local transform.
        // PartBase.nextPart later finds this panel by name and turns these widgets back on before
        // the main stage loads.
        GameObject LoadObj = instantiateObject(0, false);
        UIWidget[] widgets = LoadObj.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.enabled = false;
        }

        // 生成する最初のPart作成
        string part_name = Part.getPartName(m_BootPart);
        GameObject part_obj = new GameObject(part_name);
        // The component type is looked up by the same string, so the part name must match a
        // PartBase subclass. The cast result is checked below.
        PartBase boot_part = (PartBase)part_obj.AddComponent(part_name);
        
        if (boot_part != null)
        {
            boot_part.load();
            if (boot_part.isUseAsyncLoad()) {
                yield return StartCoroutine(boot_part.asyncLoad());
            }
            
            // Setup gets null args, and unlike PartBase.nextPart no fade is run for the first
            // part.
            boot_part.setup(null);
        } else {
            Debug.LogWarning("Not Boot !! Try Part is " + m_BootPart + "Component is " + part_name);
        }
    }
}

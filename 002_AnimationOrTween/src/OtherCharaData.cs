/*
 * Records which other character appears on which stage, from an inspector-set array of type and
 * stage pairs. The constructor sets sprite names for Ace and Sengoku and an empty list for each of
 * stages Num1 to Num3. bind then files each pair under its stage. getOtherCharaTypes returns those
 * lists, so it stays empty until bind runs, and a second bind appends every type again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OtherCharaData : MonoBehaviour {
    public enum eOtherChara{
        Ace,
        Sengoku,
        Max
    }

    [System.Serializable]
    public class OtherCharaInfo{
        public eOtherChara Type;
        public eStage Stage;
    }
    [SerializeField]
    private OtherCharaInfo[] CharaInfos;
    private Dictionary<eOtherChara,string> OtherCharaTbl;
    private Dictionary<eStage,List<eOtherChara>> otherCharaDic_;

    public OtherCharaData() {
        CharaInfos = new OtherCharaInfo[(int)eOtherChara.Max];
        OtherCharaTbl = new Dictionary<eOtherChara, string>() {
            { eOtherChara.Ace, "spr_Ace"},
            { eOtherChara.Sengoku, "spr_Sengoku"},
        };

        otherCharaDic_ = new Dictionary<eStage,List<eOtherChara>>(){
            {eStage.Num1,new List<eOtherChara>()},
            {eStage.Num2,new List<eOtherChara>()},
            {eStage.Num3,new List<eOtherChara>()},
        };
    }

    //紐付け
    public void bind() {
        for (int i = 0; i < (int)eStage.Max; ++i) {
            foreach (OtherCharaInfo info in CharaInfos) {
                if ((int)info.Stage == i) {
                    otherCharaDic_[(eStage)i].Add(info.Type);
                }
            }
        }
    }

    public string getOtherCharaName(eOtherChara type) {
        // The Dictionary indexer throws KeyNotFoundException for any type without an entry, such
        // as Max.
        return OtherCharaTbl[type];
    }

    public eOtherChara[] getOtherCharaTypes(eStage stage) {
        return otherCharaDic_[stage].ToArray();
    }
}

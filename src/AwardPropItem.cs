/*
 * Shows one granted reward and adds it to the player at the same time, so each Init call grants
 * the reward again.
 */
using System;
using UnityEngine;

public class AwardPropItem : MonoBehaviour 
{
    public tk2dSprite iconSprite;
    public tk2dSprite bgSprite;
    public EasyFontTextMesh countText;

    private int propType;
    
    public void Init(int propId,int propCount)
    {
        // Ids below 100 are stack props whose PropType is the id minus 1; larger ids describe an
        // amulet.
        if (propId < 100)
        {
            PropType propType = (PropType)propId - 1;
            iconSprite.SetSprite(SingletonBase<PropData>.Instance.GetIconName(propId));
            PropQualityType qualityType = SingletonBase<PropData>.Instance.GetPropQualityType(propId);
            bgSprite.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
            //数据层，添加数据
            SingletonBase<PlayerData>.Instance.AddPropCount(propType, propCount);
            //ui显示
            countText.text = "x" + propCount.ToString();
        }
        else
        {
            SingletonBase<AmuletManager>.Instance.GeneraterAmulet(propId);
            iconSprite.SetSprite("amulet");
            // The tens digit gives the quality: id 235 gives 35 / 10 = 3.
            int amuletQuality = (propId % 100) / 10;
            PropQualityType qualityType = (PropQualityType)amuletQuality;
            bgSprite.SetSprite("prop_" + qualityType.ToString().ToLower() + "_bg");
            countText.text = string.Empty;
        }
    }
}

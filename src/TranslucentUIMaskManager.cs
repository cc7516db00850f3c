/*
 * Dims the screen behind UI boxes with one of two overlays: a group of blue tiled sprites or a
 * single black sprite. Instance lazily creates the manager from a Resources prefab and keeps it
 * across scene loads. Init must run once before Show, because Show uses the renderers Init
 * collects. Show first maps the box type to a layer, sorting order and target colour, which it
 * stores in fields. It then kills any running mask fades and either turns both overlays off or
 * fades one of them in at that level. Box types that no case in the first switch matches keep the
 * layer and sorting order left by the previous call.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class TranslucentUIMaskManager : MonoBehaviour
{
    private static TranslucentUIMaskManager _instance = null;
    public static TranslucentUIMaskManager Instance
    {
        get 
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so the
            // prefab is then instantiated again.
            if (_instance == null)
            {
               // The loaded prefab must carry a TranslucentUIMaskManager component; otherwise
               // _instance stays null and the next access instantiates another copy.
               Obj = (GameObject)GameObject.Instantiate(Resources.Load("UIScene/TranslucentUIMaskManager"));
                Obj.name = "TranslucentUIMaskManager";
                Obj.SetActive(true);
                // DontDestroyOnLoad keeps the mask object alive across scene changes, so the
                // static reference stays usable.
                DontDestroyOnLoad(Obj);
                _instance=Obj.GetComponent<TranslucentUIMaskManager>();
            }
            return _instance; 
        }
    }

    public Transform blueSpriteTran;
    public tk2dTiledSprite[] blueSpriteArr; 
    public tk2dSprite blackSprite;

    private MeshRenderer[] blueMeshRendererArr;
    private MeshRenderer blackMeshRenderer;

    private int layer;
    private int sortingOrder;
    private Color hideColor = new Color(1, 1, 1, 0);
    private Color showColor = new Color(1, 1, 1, 1);
    private Color color;

    public void Init()
    {
        gameObject.SetActive(true);
        // Both overlays start hidden, and only Show turns one of them on.
        blueSpriteTran.gameObject.SetActive(false);
        blackSprite.gameObject.SetActive(false);

        // Show matches these renderers to blueSpriteArr by index, so both arrays need the same
        // length and order.
        blueMeshRendererArr = blueSpriteTran.GetComponentsInChildren<MeshRenderer>();
        blackMeshRenderer = blackSprite.transform.GetComponent<MeshRenderer>();

        // Layer 5 is Unity's built-in UI layer; Show later overwrites this field for most box
        // types.
        layer = 5;
        blueSpriteTran.gameObject.layer = layer;
        blackSprite.gameObject.layer = layer;

    }

    float diffScreenScale=1;
    //跳出不同选项时会调
    public void Show(UIBoxType dialogType, float showTime = 0.4f)
    {
        // Sorting order rises in steps of 20, from 20 up to 120 for WaitForPanel; the HomeBox
        // group sets order 0 and the hide colour but leaves the layer unchanged.
        switch (dialogType)
        {
            case UIBoxType.HomeBox:
            case UIBoxType.PropertyBox:
            case UIBoxType.GamePlayerUI:
            case UIBoxType.PauseBox:
                sortingOrder = 0;
                color = hideColor;
                break;

            case UIBoxType.PackageBox:
            case UIBoxType.MissionBox:
            case UIBoxType.LevelBox:
            case UIBoxType.SettingBox:
            case UIBoxType.ScoreBox:
            case UIBoxType.RebornBox:
                layer = 9;
                sortingOrder = 20;
                color = showColor;
                break;

           
            case UIBoxType.LevelInfoBox:
            case UIBoxType.MonthCardBox:
            case UIBoxType.RewardBox:
                layer = 10;
                sortingOrder = 40;
                color = showColor;
                break;

            case UIBoxType.WeaponBox:
            case UIBoxType.UpgradeBox:
                layer = 11;
                sortingOrder = 60;
                color = showColor;
                break;

            case UIBoxType.ShopBox:
                layer = 12;
                sortingOrder = 80;
                color = showColor;
                break;

            case UIBoxType.SwitchGunBox:
            case UIBoxType.PropNotEnoughBox:
            case UIBoxType.EquipmentPropDialog:
            case UIBoxType.EquipmentAmuletDialog:
            case UIBoxType.MaterialDetailDialog:
            case UIBoxType.AwardPropBox:
            case UIBoxType.SellDetailDialog:
            case UIBoxType.MonthCardDetailDialog:
            case UIBoxType.MonthCardRewardBox:
            case UIBoxType.OrderReissueReward:
            case UIBoxType.GuideBox:
                layer = 13;
                sortingOrder = 100;
                color = showColor;
                break;
            case UIBoxType.WaitForPanel:
                layer = 13;
                sortingOrder = 120;
                color = showColor;
                break;
        }
        // Killing by id stops a fade still running from an earlier call, so two tweens never write
        // the same colour at once.
        DOTween.Kill("BlueSpriteTween");
        DOTween.Kill("BlackSpriteTween");

        // The groups here differ from the first switch: RebornBox, MonthCardBox and RewardBox use
        // the black overlay, although the first switch groups them with blue-overlay types.
        switch (dialogType)
        {
            case UIBoxType.HomeBox:
            case UIBoxType.PropertyBox:
            case UIBoxType.GamePlayerUI:
            case UIBoxType.PauseBox:
                blackSprite.gameObject.SetActive(false);
                blueSpriteTran.gameObject.SetActive(false);
                break;

            case UIBoxType.PackageBox:
            case UIBoxType.MissionBox:
            case UIBoxType.ShopBox:
            case UIBoxType.LevelBox:
            case UIBoxType.LevelInfoBox:
            case UIBoxType.WeaponBox:
            case UIBoxType.UpgradeBox:
            case UIBoxType.SettingBox:
            case UIBoxType.ScoreBox:

                // On this path the black overlay is turned off, so only the blue one stays active.
                blackSprite.gameObject.SetActive(false);
                blueSpriteTran.gameObject.SetActive(true);
                for (int i = 0; i < blueSpriteArr.Length; i++)
                {
                    // A for loop shares one variable i across all iterations, so each lambda
                    // captures its own copy; without it, every getter and setter would read the
                    // final i and index past the array.
                    int index = i;
                    blueMeshRendererArr[i].sortingOrder = sortingOrder;
                    // Each blue sprite fades from its current colour to the target over showTime;
                    // with the default of 0.4, a sprite at alpha 0 reaches alpha 1 after 0.4
                    // seconds.
                    DOTween.To(() => blueSpriteArr[index].color, x => blueSpriteArr[index].color = x, color, showTime).SetId("BlueSpriteTween");
                }
                // Setting the layer on the parent does not change the layers of its child sprites.
                blueSpriteTran.gameObject.layer = layer;
                break;
            case UIBoxType.SwitchGunBox:
            case UIBoxType.PropNotEnoughBox:
            case UIBoxType.EquipmentPropDialog:
            case UIBoxType.EquipmentAmuletDialog:
            case UIBoxType.MaterialDetailDialog:
            case UIBoxType.AwardPropBox:
            case UIBoxType.SellDetailDialog:
            case UIBoxType.MonthCardBox:
            case UIBoxType.MonthCardDetailDialog:
            case UIBoxType.MonthCardRewardBox:
            case UIBoxType.OrderReissueReward:
            case UIBoxType.RebornBox:
            case UIBoxType.RewardBox:
            case UIBoxType.GuideBox:
            case UIBoxType.WaitForPanel:
                // The blue overlay is left as it was, so opening one of these types over a
                // blue-group box leaves both overlays active.
                blackSprite.gameObject.SetActive(true);
                // The black sprite takes the sorting order picked in the first switch, for example
                // 100 for GuideBox or 120 for WaitForPanel.
                blackMeshRenderer.sortingOrder = sortingOrder;
                // The black overlay fades to alpha 160/255, about 0.63, rather than to full
                // opacity; it is never faded back out, only deactivated by the other case groups.
                DOTween.To(() => blackSprite.color, x => blackSprite.color = x, new Color(1, 1, 1, 160.0f / 255.0f), showTime).SetId("BlackSpriteTween");
                blackSprite.gameObject.layer = layer;
                break;


        }
    }

    /// <summary>
    /// Holds the object created by the Instance getter.
    /// </summary>
    private static GameObject Obj;
}

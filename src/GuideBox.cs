/*
 * Runs the forced tutorial overlay one step at a time. Show(GuideType) uses the step's integer
 * value as an index into GuideData to get the hand, tip and arrow visibility, their positions, the
 * arrow rotation and the tip text. It then loops a hand animation, enables whichever of the four
 * step buttons matches, and opens the box through the scene's UI manager. Handlers advance the
 * chains Gun, Level, Start and Blood, Camera, Fire, Bullet, lifting each next target widget to a
 * raised layer and sort order and lowering the previous one. SimulateBulletOnClick ends the
 * tutorial.
 */
using UnityEngine;
using DG.Tweening;

public class GuideBox : UIBoxBase
{
    public static GuideBox Instance;

    public GameObject btnGun;
    public GameObject btnFire;
    public GameObject btnBlood;
    public GameObject btnCamera;

    public GameObject handSprite;
    public GameObject tipSprite;
    public GameObject arrowSprite;

    public EasyFontTextMesh tipText;

    private Vector3 handStartPos;
    private Vector3 handEndPos;

    /// <summary>
    /// Camera-drag state shared by CameraOnDown, Update and CameraOnUp; moveDistance accumulates
    /// the scaled drag of the current press only.
    /// </summary>
    private bool isCameraMove = false;
    private float moveDistance;
    private Vector3 curMousePos;
    private Vector3 preMousePos;
    private Vector3 deltaValue;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    //这里传什么类型，改变的就是什么面板上的箭头，改变的按钮通用
    public void Show(GuideType guideType)
    {
        // Killing the running hand tween first keeps a new step from stacking a second endless
        // loop on the sprite.
        CollectInfoEvent.SendEvent(CollectInfoEventType.Guide, new string[] { "Step", ((int)guideType).ToString() });
        handSprite.transform.DOKill();
        int index = (int)guideType;

        bool handState = SingletonBase<GuideData>.Instance.GetHandState(index);
        bool tipState = SingletonBase<GuideData>.Instance.GetTipState(index);

        handSprite.SetActive(handState);
        tipSprite.SetActive(tipState);
        arrowSprite.SetActive(tipState);

        tipText.text = SingletonBase<GuideData>.Instance.GetTipContent(index);

        handStartPos = SingletonBase<GuideData>.Instance.GetHandPos(index);
        // The camera step swipes the hand 100 units right; every other step slides it 50 right and
        // 30 down, so a start of (0,0) ends at (50,-30).
        if (guideType == GuideType.Game_Camera)
        {
            handEndPos = handStartPos + new Vector3(100f, 0f, 0f);
        }
        else
        {
            handEndPos = handStartPos + new Vector3(50f, -30f, 0f);
        }

        handSprite.transform.localPosition = handStartPos;

        tipSprite.transform.localPosition = SingletonBase<GuideData>.Instance.GetTipPos(index);

        arrowSprite.transform.localPosition = SingletonBase<GuideData>.Instance.GetArrowPos(index);
        arrowSprite.transform.localEulerAngles = SingletonBase<GuideData>.Instance.GetArrowRot(index);

        if (handState)
        {
            // One second per pass, restarting from handStartPos each time; with int.MaxValue loops
            // it runs until the DOKill in the next Show.
            handSprite.transform.DOLocalMove(handEndPos, 1f).SetEase(Ease.Linear).SetLoops(int.MaxValue, LoopType.Restart);
        }

        // At most one of these four is active; for steps such as HomeBox_Start all four stay off.
        btnGun.SetActive(guideType == GuideType.LevelInfoBox_Gun);
        btnFire.SetActive(guideType == GuideType.LevelInfoBox_Level);
        btnBlood.SetActive(guideType == GuideType.Game_Blood);
        btnCamera.SetActive(guideType == GuideType.Game_Camera);

        if (Global.CurrentSceneName == "UIScene")
        {
            UIManager.Instance.Show(UIBoxType.GuideBox);
        }
        else
        {
            GameUIManager.Instance.Show(UIBoxType.GuideBox);
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
        EventLayerManager.Instance.SetEventLayer(UIBoxType.GamePlayerUI);
        TranslucentUIMaskManager.Instance.Show(UIBoxType.GamePlayerUI, 0.4f);
    }

    public override void GuideFocus()
    {
        base.GuideFocus();
    }

    private void GunOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        Show(GuideType.LevelInfoBox_Level);

        Util.ChangeLayer(LevelInfoBox.Instance.gunContentTran, LayerMask.NameToLayer("First"), true);

        Util.ChangeSortLayer(LevelInfoBox.Instance.gunContentTran, 40);
        Util.ChangeSortLayer(LevelInfoBox.Instance.fireContentTran, 100);
    }

    private void FireOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        Show(GuideType.LevelInfoBox_Start);

        Util.ChangeSortLayer(LevelInfoBox.Instance.fireContentTran, 40);

        Util.ChangeLayer(LevelInfoBox.Instance.btnStartTran, LayerMask.NameToLayer("Guide"), true);

        Util.ChangeSortLayer(LevelInfoBox.Instance.btnStartTran, 100);
    }

    private void BloodOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);

        Show(GuideType.Game_Camera);

        Util.ChangeSortLayer(GamePlayerUI.Instance.playerHpTran, 0);
    }

    private void CameraOnDown()
    {
        moveDistance = 0f;
        isCameraMove = true;
        preMousePos = Input.mousePosition;
    }

    private void CameraOnUp()
    {
        isCameraMove = false;
        // Taps or drags totalling under 5 leave the step unchanged, and the player has to drag
        // again.
        if (moveDistance < 5f)
        {
            return;
        }

        Show(GuideType.Game_Fire);

        Util.ChangeLayer(GamePlayerUI.Instance.btnFireTran, LayerMask.NameToLayer("Guide"), true);

        Util.ChangeSortLayer(GamePlayerUI.Instance.btnFireTran, 100);
    }

    private void Update()
    {
        if (!isCameraMove)
        {
            return;
        }

        curMousePos = Input.mousePosition;

        // The pixel delta is scaled by frame time and 4, so a 30-pixel move in a 0.02 s frame adds
        // 30 × 0.02 × 4 = 2.4 to moveDistance.
        deltaValue = (curMousePos - preMousePos) * Time.deltaTime * 4;

        moveDistance += Vector3.Distance(Vector3.zero, deltaValue);

        // Vertical mouse motion drives the negated x (pitch) component and horizontal motion
        // drives y (yaw).
        CameraManager.Instance.SetCameraEulerAngles(new Vector3(-deltaValue.y, deltaValue.x, 0f));

        preMousePos = curMousePos;
    }

    public void SimulateFireOnClick()
    {
        Show(GuideType.Game_Bullet);

        // The fire button goes back to UI and sort 0 before the bullet button is raised, so one
        // target at a time sits on the Guide layer.
        Util.ChangeLayer(GamePlayerUI.Instance.btnFireTran, LayerMask.NameToLayer("UI"), true);

        Util.ChangeSortLayer(GamePlayerUI.Instance.btnFireTran, 0);

        Util.ChangeLayer(GamePlayerUI.Instance.btnBulletTran, LayerMask.NameToLayer("Guide"), true);

        Util.ChangeSortLayer(GamePlayerUI.Instance.btnBulletTran, 100);
    }

    public void SimulateBulletOnClick()
    {
        // Final step: unpause, close the overlay, clear the guide flag, lower the bullet button,
        // then call AutoGiftChecker.IsShowATypeBag(true).
        SingletonBase<GameData>.Instance.IsPause = false;

        Hide();

        SingletonBase<PlayerData>.Instance.SetGuideState(false);

        Util.ChangeLayer(GamePlayerUI.Instance.btnBulletTran, LayerMask.NameToLayer("UI"), true);

        Util.ChangeSortLayer(GamePlayerUI.Instance.btnBulletTran, 0);

        AutoGiftChecker.IsShowATypeBag(true);
    }

}

/*
 * Unity view for the mine scene. Awake creates the controller, whose constructor sends the enter
 * request, and Start registers the UI handlers and sets up the menus. Update turns a tap on a
 * crater holding a mineral into a mining action by the local hero. The controller drives the
 * mining progress bar through StartMiningProgress and ClearMiningProgress.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 고싼 광산 뷰
/// </summary>
public class GouthanMineView : InGame
{
	private GouthanMineController _controller;

	public GouthanMineView ()
	{
	}

	public override IViewController Controller {
		get { return _controller; }
		protected set { _controller = value as GouthanMineController; }
	}
	public override void Awake()
    {
		// Creating the controller here sends the enter command right away.
		Controller = new GouthanMineController (this);        
    }

	protected override void Start ()
	{
		base.Start ();
		_gameUI.RegisterHandlers (_controller);
		Initialize ();
    }

    private void Update()
    {
        // Taps are handled only while the touch panel count is positive.
        if (Input.GetMouseButtonDown(0) && _gameUI.GetTouchPanelCount() > 0)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders on the MapObject layer are hit, and only the first hit is used.
            RaycastHit[] rayHits = Physics.RaycastAll(ray, float.MaxValue, 1 << LayerMask.NameToLayer("MapObject"));

            if (rayHits.Length > 0)
            {
                Collider col = rayHits[0].collider;
                // Craters without a mineral are ignored; this check must come first because their
                // names lack the instance id part parsed below.
                if (!col.transform.GetChild(0).gameObject.activeSelf)
                    return;

                // 광물 채집 제한량이 없을때
                if (Config.instance.GameConfig.GouthanMineMiningCount <= 0)
                {
                    // The toast is shown instead of mining once the remaining mining count reaches
                    // zero.
                    _gameUI.DisplayToastMessage(Config.instance.Dic["A10_TXT_146"], 0, ToastPosition.Top);
                    return;
                }
                CPlayerObject player = _controller.FindHero(_controller.PlayerId);

                // A name such as "Crater_0012_345" yields arrangement 12 and instance 345.
                player.CollectSmoke(col.transform, int.Parse(col.name.Split('_')[1]), long.Parse(col.name.Split('_')[2]));
                
            }
        }

    }
    /// <summary>
    /// 초기화
    /// </summary>
    public void Initialize()
	{
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.InitializeCharacterInfo();
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);
		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.GouthanMine);
    }

    /// <summary>
    /// 광물 채집시 진행바 처리
    /// </summary>
    /// <param name="progress"></param>
    public void DisplayMiningProgress(float progress)
    {
        _gameUI.DisplayGouthanMineMiningProgress(progress);
    }

    /// <summary>
    /// 광물 채집완료시 진행바 숨기기
    /// </summary>
    public void ClearMiningProgress()
    {
        _gameUI.ClearGouthanMineMiningProgress();
		// Stops every coroutine on this view, including a running MiningProgress and any
		// CreateCollector started by the controller.
		this.StopAllCoroutines();

    }

    /// <summary>
    /// 광물 채집해야할 횟수 갱신
    /// </summary>
    public void UpdateMiningCount()
    {
        _gameUI.UpdateGouthanMineMiningCount();
    }
    /// <summary>
    /// 광물 채집 진행바
    /// </summary>
    /// <param name="duration"></param>
    public void StartMiningProgress(float duration)
    {
        StartCoroutine(MiningProgress(duration));
    }

    private System.Collections.IEnumerator MiningProgress(float duration)
    {
        // The fraction t/duration climbs from near 0 toward 1 frame by frame; with a duration of 6
        // it ends after about 6 seconds and then clears the bar.
        for (float t = 0.001f; t < duration; t += Time.deltaTime)
        {
            DisplayMiningProgress(t / duration);
            yield return null;
        }
        ClearMiningProgress();
    }


	public override void PlayStartBGM ()
	{
		PlayBGM ("BGM_A_GouthanMine");
	}


}

/*
 * View for the trade-ship scene. Awake builds the TradeShipController, which sends the enter
 * command at once. Start sets the camera angle and registers UI handlers. The controller calls
 * Initialize after the enter response to arrange the dungeon UI and start the hit-message cooldown
 * coroutine. The controller starts DungeonClear by name.
 */
using System.Collections;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class TradeShipView : InGame
{
	#region Member Variable
    /// <summary>
	/// View에서 사용하는 컨트롤러 
	/// </summary>
	private TradeShipController _controller;
	#endregion

	#region Property
    /// <summary>
	/// View에서 사용하는 컨트롤러
	/// </summary>
	public override IViewController Controller
    {
        get { return _controller; }
        // Anything that is not a TradeShipController is stored as null.
        protected set { _controller = value as TradeShipController; }
    }
	#endregion
    
    // Awake is called when the script instance is being loaded.
	public override void Awake()
	{
		Controller = new TradeShipController(this);
    }

	protected override void Start ()
	{
		base.Start ();
		cameraControl.Angle = 135f;
		_gameUI.RegisterHandlers(_controller);
	}

	public void Initialize()
	{
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.InitializeCharacterInfo();
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);
		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);
		_gameUI.OpenDungeonPanel(PlayerLocation.TradeShip);
		// The coroutine runs on this view, so it ends when the view is destroyed.
		StartCoroutine(_controller.CalculateMessageInterval());
	}

	public void UpdateTradeShipEnter(TradeShipEnterResponseBody body)
	{
		_gameUI.m_popTrainingCtrl.UpdateTradeShipEnter(body);
	}

	/// <summary>
	/// Clears popups, waits 1 s, plays the "win" trigger on the object named "Player", then waits 2
	/// s before showing the clear result.
	/// </summary>
	public IEnumerator DungeonClear(SEBTradeShipClearEventBody body)
	{
		gameUI.ClearPopup();

		yield return new WaitForSeconds(1f);

		GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");

		yield return new WaitForSeconds(2f);

		gameUI.DisplayDungeonClear(body, false, 0f);
	}

	public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_LaChristiana", true);
    }
}

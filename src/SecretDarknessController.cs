/*
 * Pairs a floor controller with its view. The controller repeats the base location, dungeon and
 * camera setup after the base constructor has run. The view's Start registers the controller with
 * the game UI, opens the dungeon panel and sends the portal-exit command, whose reply lets the
 * base controller lay out the floor.
 */
using UnityEngine;
using ClientCommon;

public class SecretDarknessController : SecretChamberController {
	private SecretDarknessView _view;
	/// <summary>
	/// A separate static from the base one. After construction, both Inst properties refer to the
	/// same object.
	/// </summary>
	private static SecretDarknessController _instance;

	public SecretDarknessController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode) {
		_view = controlledView as SecretDarknessView;
		_location = PlayerLocation.SecretChamber;
		
		ResetInstanceController ();
		
		_instance = this;
		
		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.SecretChamber;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1; // 던전정보 ( 비밀의 방은 1로 고정 )
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel  = Config.instance.SelectedPlayCharacter.Tradition;
		
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		
		_view.FollowBackCamera (false);
	}

	public static SecretDarknessController Inst {
		set { _instance = value; }
		get { return _instance; }
	}
}

public class SecretDarknessView : SecretChamberView {
	private SecretDarknessController _controller;

	public override IViewController Controller {
		get { return _controller as SecretChamberController; }
		protected set { 
			// Keeps only SecretDarknessController values; any other value becomes null, which
			// Start then hands to RegisterHandlers.
			_controller = value as SecretDarknessController;
		}
	}
	
	public override void Awake ()
	{
		Controller = new SecretDarknessController(this);
	}
	
	protected override void Start () {
		base.Start ();
		_gameUI.RegisterHandlers (_controller);
		_gameUI.ShowRightBottomBattleMenu (true);
		_gameUI.ShowQuestInfo (false);
		_gameUI.ShowAutoPlayerButton (true);
		
		_gameUI.ShowRightTopMenu (false);
		_gameUI.ShowLeftTopMenu (false);
		_gameUI.OpenDungeonPanel (PlayerLocation.SecretChamber);

		(Controller as SecretChamberController).SendSecretChamberPortalExit ();
	}
	
	public override void PlayStartBGM() {
		base.PlayStartBGM();
	}
}

/*
 * Hidden-floor controller and view. The controller repeats the base setup and, on construction,
 * shows the same toast and dungeon state 3 that the base controller shows for the first link to
 * floor 6. The view's Start registers the controller, opens the dungeon panel and sends the
 * portal-exit command that lays out the floor.
 */
using UnityEngine;
using ClientCommon.PacketData;
using ClientCommon;


public class SecretHiddenController : SecretChamberController {
	private SecretHiddenView _view;
	private static SecretHiddenController _instance;

	public SecretHiddenController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode) {
		_view = controlledView as SecretHiddenView;
		_location = PlayerLocation.SecretChamber;
		
		ResetInstanceController ();
		
		_instance = this;

		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.SecretChamber;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1; // 던전정보 ( 비밀의 방은 1로 고정 )
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel  = Config.instance.SelectedPlayCharacter.Tradition;
		
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
		
		_view.FollowBackCamera (false);
		
		// Runs on every construction. The base class's private once-only flag is not touched here.
		_view.gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_134"], 0, ToastPosition.Center);
		_view.gameUI.UpdateDungeonState(3);
	}
	
	public static SecretHiddenController Inst {
		set { _instance = value; }
		get { return _instance; }
	}
}

public class SecretHiddenView : SecretChamberView {
	private SecretHiddenController _controller;

	public override IViewController Controller {
		get { return _controller as SecretHiddenController; }
		protected set { 
			// Keeps only SecretHiddenController values; the getter returns the same object, typed
			// as that class.
			_controller = value as SecretHiddenController;
		}
	}
	
	public override void Awake ()
	{
		Controller = new SecretHiddenController(this);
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

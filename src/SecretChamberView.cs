using UnityEngine;

public class SecretChamberView : InGame {
	private SecretChamberController _controller;

	public override IViewController Controller {
		get { return _controller as SecretChamberController; }
		protected set { 
			// The setter casts to SecretChamberController, so any chamber controller
			// (including derived ones) assigned here is kept.
			_controller = value as SecretChamberController;
		}
	}

	public override void Awake ()
	{
		// The base chamber scene runs with a SecretChamberController.
		Controller = new SecretChamberController(this);
	}
		
	protected override void Start () {
		base.Start ();
		_gameUI.ShowRightBottomBattleMenu (true);
		_gameUI.ShowQuestInfo (false);
		_gameUI.ShowAutoPlayerButton (true);
		
		_gameUI.ShowRightTopMenu (false);
		_gameUI.ShowLeftTopMenu (false);

		// BGM is started only when a controller instance exists.
		if (InGameController.Inst != null)
			((InGame)InGameController.Inst.ControlledView).PlayStartBGM ();
	}

	public override void PlayStartBGM() {
		PlayBGM ("BGM_A_HiddenRoom", true);
	}
}

/*
 * Ice-floor view that creates an ice controller in Awake and, in Start, registers it with the UI
 * and sends the portal-exit command that lays out the floor.
 */
using UnityEngine;

public class SecretIceView : SecretChamberView {
	private SecretIceController _controller;

	public override IViewController Controller {
		get { return _controller as SecretChamberController; }
		protected set { 
			_controller = value as SecretIceController;
		}
	}
	
	public override void Awake ()
	{
		Controller = new SecretIceController(this);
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

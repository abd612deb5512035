/*
 * Ice-floor controller that repeats the base class's location, dungeon and camera setup after the
 * base constructor and keeps its own static instance.
 */
using UnityEngine;
using ClientCommon;

public class SecretIceController : SecretChamberController {
	private SecretIceView _view;
	private static SecretIceController _instance;
	
	/// <summary>
	/// The base constructor has already registered handlers and read the floor before these lines
	/// run.
	/// </summary>
	public SecretIceController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode) {
		_view = controlledView as SecretIceView;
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

	public static SecretIceController Inst {
		set { _instance = value; }
		get { return _instance; }
	}
}

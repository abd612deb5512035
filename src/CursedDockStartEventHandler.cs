/*
 * Reacts to the server event that starts a cursed dock run. The event body is read from the
 * EventBody parameter and deserialized. The cursed dock scene is loaded through the view's
 * LoadScene coroutine unless the character is already located in a cursed dock. The character is
 * then flagged to teleport.
 */
using System;
using ClientCommon;
using ClientCommon.ServerEventBody;

/// <summary>
/// 저주받은 부두 시작 이벤트 핸들러
/// <description>모든 멤버에게 이벤트를 보내준다</description>
/// </summary>
public class CursedDockStartEventHandler :  PhotonEventHandler
{
	GameUIController _controller;

	public CursedDockStartEventHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}
	public override int? SubCode { get { return base.SubCode; } }
	public override void OnHandleEvent (ExitGames.Client.Photon.EventData eventData) {

		UnityEngine.Debug.Log("CursedDockStartEventBody :: " + eventData.Code);

		GameUIController _controller = this._controller;
		
		//서버 기준 현재 시각
		TimeSpan timeDiffConfigAndRealtime = TimeSpan.FromSeconds((UnityEngine.Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));
		DateTime serverNow = Config.instance.GameConfig.ServerTime + timeDiffConfigAndRealtime;
		
		// With no controller, everything below is skipped, including reading the event body.
		if( _controller != null ) {

			byte[] inData = ((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
			SEBCursedDockStartEventBody startEvent =  Body.DeserializeRaw<SEBCursedDockStartEventBody>(inData);

			if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.CursedDock){	//같은 저주받은 부두 일 때만 씬 전환 하지 않는다
				_controller._view.StartCoroutine("LoadScene", "CursedDock");
			}
			
			// This flag is set whether or not the scene load above was started.
			Config.instance.SelectedPlayCharacter.IsTeleport = true;
		}
	}

}

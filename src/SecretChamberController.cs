/*
 * Runs the client side of a multi-floor chamber dungeon. It routes server command replies and
 * event sub-codes to handler objects and sends the start, abandon, exit and portal commands. It
 * turns the replies into scene loads, hero and monster spawning, and portal visuals. The current
 * floor is kept zero-based in m_nFloor and is mirrored into the selected character's
 * SecretChamberFloor, so it carries over into the controller of the scene that each portal entry
 * loads. Each portal index has three scene objects: a neutral one, a green one and a red one. A
 * portal's state is shown by putting one of them at its configured spot and moving the others to x
 * = 100.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

/// <summary>
/// The Darkness, Hidden, Ice and Lava controllers derive from this class and run this constructor
/// first. Every floor scene therefore registers the same handlers and runs the same first-entry
/// check. The static instance set here points at the derived object too.
/// </summary>
public class SecretChamberController : InGameController {
	public SecretChamberView _view;
	private static SecretChamberController _instance;
	/// <summary>
	/// Taken from Config.instance.SecretChamber in the constructor. SetPlayers reads its party list
	/// through this field, while the other members read Config.instance.SecretChamber directly.
	/// </summary>
	public SecretChamber m_secretchamber;  // 비밀의 방 정보

	/// <summary>
	/// Zero-based index into SecretChamberFloorList, compared with the server's one-based floor
	/// numbers as m_nFloor + 1; server floor 3 is stored as 2.
	/// </summary>
	public int m_nFloor;
	/// <summary>
	/// Set the first time a portal-explored event links to floor 6, so that toast and dungeon state
	/// 3 are shown only once per controller.
	/// </summary>
	private bool m_bSecretRoom;

	public SecretChamberController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode) {
		_view = controlledView as SecretChamberView;
		_location = PlayerLocation.SecretChamber;

		ResetInstanceController ();
		
		// Loading progress is reported in steps through the constructor (0.6, 0.7, 0.8), and
		// SetPlayers continues it at 0.9.
		_view.gameUI.SendLog (_view.gameObject.scene.name, 0);
		_view.gameUI.SetLoadingProgressValue (0.6f);		// 0.6

		_instance = this;
		
		m_secretchamber = Config.instance.SecretChamber;

		//handler만들기
		OperationHandlers.Add ((short)ClientCommandName.SecretChamberStart, new SecretChamberStartHandler (this));
		OperationHandlers.Add ((short)ClientCommandName.SecretChamberAbandon, new SecretChamberAbandonHandler (this));

		OperationHandlers.Add ((short)ClientCommandName.SecretChamberPortalEnter, new SecretChamberPortalEnterHandler (this));
		OperationHandlers.Add ((short)ClientCommandName.SecretChamberPortalExit, new SecretChamberPortalExitHandler (this));

		// Server events are keyed by sub-code, and all of them are registered before the start
		// command further down can be sent.
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberPlayStart, new SecretChamberPlayStartEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberClear, new SecretChamberClearEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberFail, new SecretChamberFailEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberExit, new SecretChamberExitEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberPortalExplored, new SecretChamberPortalExploredEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberMonsterDead, new SecretChamberMonsterDeadEventHandler (this));
		EventSubCodeHandlers.Add ((short)EventSubCode.SecretChamberAllPortalExplored, new SecretChamberAllPortalExploredEventHandler (this));

		_view.gameUI.SendLog (_view.gameObject.scene.name, 20);
		_view.gameUI.SetLoadingProgressValue (0.7f);		// 0.7

		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.SecretChamber;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1; // 던전정보 ( 비밀의 방은 1로 고정 )
		// The difficulty level is taken from the character's Tradition value.
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel  = Config.instance.SelectedPlayCharacter.Tradition;

		// Auto-questing is turned off and the continent auto-move target is cleared to -1 while
		// inside the chamber.
		Config.instance.SelectedPlayCharacter.AutoQuest = false;
		Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

		_view.FollowBackCamera (false);

		_view.gameUI.SendLog (_view.gameObject.scene.name, 40);		// 40
		_view.gameUI.SetLoadingProgressValue (0.8f);		// 0.8

		// -1 marks a fresh entry rather than the load of a later floor's scene. The floor is reset
		// to 0 and the start request is sent, and m_nFloor is only read after that, so a fresh
		// entry always begins at index 0.
		if (Config.instance.SelectedPlayCharacter.SecretChamberFloor == -1) {
			Config.instance.SelectedPlayCharacter.SecretChamberFloor = 0;
			SendSecretChamberStart ();
			_view.gameUI.DisplayDungeonFail (null, false, 0f);
		}
			
		// ReceiveSecretChamberPortalEnterCommand writes the new floor back into
		// SecretChamberFloor, so the controller of the next floor's scene picks it up here.
		m_nFloor = Config.instance.SelectedPlayCharacter.SecretChamberFloor;
		m_bSecretRoom = false;
	}
		
	public static SecretChamberController Inst {
		set { _instance = value; }
		get { return _instance; }
	}
	//캐릭터셋팅
	public void SetPlayers (bool isStart = true){
		// Needs a party whose InstanceId matches the character's PartyInstanceId. If Find returns
		// null, the loop below cannot run.
		DungeonParty dungeonParty = m_secretchamber.DungeonPartyList.Find (a => a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);


		// Every member's data is registered. The local hero always gets a player object; other
		// members get user objects only when isStart is true.
		for (int i = 0; i < dungeonParty.MemberList.Count; i++) {
			AddHeroData (dungeonParty.MemberList[i]);
			if (dungeonParty.MemberList [i].accountHeroId == PlayerId) {
				CreatePlayerObject (dungeonParty.MemberList [i]);
			} else {
				if (isStart)
					CreateUserObject (dungeonParty.MemberList [i]);
			}
		}

		_view.gameUI.SetLoadingProgressValue (0.9f);		// 0.9
		_view.gameUI.SendLog (_view.gameObject.scene.name, 100);		// 100
		// EndSceneChange closes the loading sequence, so on a fresh entry this is the last loading
		// step.
		_view.gameUI.EndSceneChange ();
	}
	/// <summary>
	/// Called from the constructor on a fresh entry. It opens the dungeon panel, spawns the party
	/// from config through SetPlayers, and then sends the start command with an empty body.
	/// </summary>
	public void SendSecretChamberStart(){
		_view.gameUI.SendLog (_view.gameObject.scene.name, 60);		// 60
        Debug.Log("Send Enter SecretChamber :: " + OperationHandlers.Count);

		DateTime dt = Config.instance.GameConfig.ServerTime;
		dt.AddSeconds (Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
		dt = dt.Date;
		_view.gameUI.OpenDungeonPanel (PlayerLocation.SecretChamber);
		_view.gameUI.SendLog (_view.gameObject.scene.name, 80);		// 80
		
		SetPlayers ();

		SecretChamberStartCommandBody sendBody = new SecretChamberStartCommandBody ();
		SendGenericCommand (sendBody, ClientCommandName.SecretChamberStart, true, false);
	}
	 /// <summary>
	 /// Stops auto play on the local player before the abandon request is sent.
	 /// </summary>
	 public void SendSecretChamberAbandon(){
		SecretChamberAbandonCommandBody sendBody = new SecretChamberAbandonCommandBody ();

		FindPlayer ().GetComponent<PlayerControl> ().StopAuto (false);

		SendGenericCommand (sendBody, ClientCommandName.SecretChamberAbandon, true, false);
	}

	public void SendSecretChamberExit(){
		SecretChamberExitCommandBody sendBody = new SecretChamberExitCommandBody ();
		SendGenericCommand (sendBody, ClientCommandName.SecretChamberExit, true, false);
	}

	/// <summary>
	/// portalId is an index into the current floor's portal list, not a server id. The configured
	/// PortalId at that index is what gets sent.
	/// </summary>
	public void SendSecretChamberPortalEnter(int portalId){
		SecretChamberPortalEnterCommandBody sendBody = new SecretChamberPortalEnterCommandBody();
		sendBody.portalId = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [portalId].PortalId;
		SendGenericCommand(sendBody, ClientCommandName.SecretChamberPortalEnter, true, false);
	}

	public void SendSecretChamberPortalExit(){
		SecretChamberPortalExitCommandBody sendBody = new SecretChamberPortalExitCommandBody();
		SendGenericCommand(sendBody, ClientCommandName.SecretChamberPortalExit, true, false);
	}

	/// <summary>
	/// Updates the hero and the abandon UI, then loads "Town" for continent 0, or else "Region_"
	/// plus the id padded to two digits (3 gives Region_03, 12 gives Region_12).
	/// </summary>
	public void ReceiveSecretChamberAbandonCommand(SecretChamberAbandonResponseBody body){
		_view.gameUI.UpdateAccountHero (body.myAccountHero);
		_view.gameUI.UpdateDungeonAbandon (body);
		string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString ("0#");
		_view.gameUI.StartCoroutine ("LoadScene", sceneName);
	}

	/// <summary>
	/// Chooses the scene the same way as the abandon reply, without any UI updates.
	/// </summary>
	public void ReceiveSecretChamberExitCommand(SecretChamberExitResponseBody body){
		string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString ("0#");
		_view.gameUI.StartCoroutine ("LoadScene", sceneName);
	}

	/// <summary>
	/// The server floor is one-based: floor 3 becomes index 2. It is saved into SecretChamberFloor
	/// so the controller of the loaded scene starts on it, and then that floor's SceneName is
	/// loaded.
	/// </summary>
	public void ReceiveSecretChamberPortalEnterCommand(SecretChamberPortalEnterResponseBody body){
		m_nFloor = body.floor - 1;
		Config.instance.SelectedPlayCharacter.SecretChamberFloor = m_nFloor;
		_view.gameUI.StartCoroutine("LoadScene", Config.instance.SecretChamber.SecretChamberFloorList[m_nFloor].SceneName);
	}

	/// <summary>
	/// Reply to the portal-exit command that the floor views send in Start. It lays out the floor,
	/// ends loading, and shows the floor name one second later.
	/// </summary>
	public void ReceiveSecretChamberPortalExitCommand(SecretChamberPortalExitResponseBody body){
		PortalSet (body);
		_view.gameUI.EndSceneChange();
		_view.StartCoroutine(DisplayFloorName());
	}
	//포탈 관련 셋팅
	private void PortalSet(SecretChamberPortalExitResponseBody body){
		// Yaw in degrees for portal indices 0 to 4, used only while m_nFloor < 4; other floors get
		// zero rotation. A portal index above 4 on those floors falls outside this array.
		float[] portalRot = new float[5];
		portalRot[0] = 260.0f;
		portalRot[1] = 315.0f;
		portalRot[2] = 45.0f;
		portalRot[3] = 90.0f;
		portalRot[4] = 180.0f;

        //플레이어 포지션 셋팅
        if (!HeroDataManager.ContainsKey(PlayerId))
        {
            // The reply's position and yaw are written into the local hero's data before the
            // player object is created from it.
            Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().position.x = body.position.x;
            Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().position.y = body.position.y;
            Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().position.z = body.position.z;
            Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero().rotationY = body.rotationY;

            CreatePlayerObject(Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero());
        }

        //유저 포지션 셋팅
        for (int i = 0; i < body.members.Length; i++) {
			AddHeroData (body.members [i]);
			if (HeroDataManager.ContainsKey (body.members [i].accountHeroId)) {
				AccountHero data = HeroDataManager [body.members [i].accountHeroId];
				data.Position = new Vector3 (body.members [i].position.x, body.members [i].position.y, body.members [i].position.z);
			}
			CreateUserObject (body.members [i]);
		}
        
		_view.gameUI.SetLoadingProgressValue (0.6f);	// 0.6

		//포탈 셋팅
		for (int i = 0; i < Config.instance.SecretChamber.SecretChamberFloorList[m_nFloor].SecretChamberFloorPortalList.Count; i++) {
			float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].XPosition;
			float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].YPosition;
			float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].ZPosition;

			string pot_object_name = "tr_portal_01:0" + i;
			GameObject pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (posX, posY, posZ);
			if (m_nFloor < 4) {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[i], 0.0f));
			} else {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
			}

			//포탈 끄기
			pot_object_name = "tr_portal_01_Green:0" + i;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);
			pot_object_name = "tr_portal_01_Red:0" + i;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);
		}

		_view.gameUI.SetLoadingProgressValue (0.7f);		// 0.7

		// The server's portalId is one-based and is turned into a list index by subtracting 1.
		int curPotral = -1;
		//포탈 온오프
		for (int i = 0; i < body.portals.Length; i++) {
			// A link to floor 0 leaves the portal neutral.
			if (body.portals [i].linkedFloor == 0) {
				continue;
			}

			//마지막 층일떄 최종보스 문제거
			if (m_nFloor + 1 == 5 || m_nFloor + 1 == 6)
				continue;

			// Reached only below floor 5. A link to a higher floor other than 6 shows the green
			// object; any other link (same floor, lower floor or 6) shows red. Example: on floor 2
			// (m_nFloor 1), portalId 3 linking to floor 3 shows green at index 2 with yaw 45,
			// while a link to floor 1 shows red.
			if (body.portals[i].linkedFloor > m_nFloor + 1 && body.portals[i].linkedFloor != 6) {
				curPotral = body.portals [i].portalId - 1;

				float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].XPosition;
				float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].YPosition;
				float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].ZPosition;
				string pot_object_name = "tr_portal_01:0" + curPotral;
				GameObject pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (100, posY, posZ);

				pot_object_name = "tr_portal_01_Red:0" + curPotral;
				pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (100, posY, posZ);

				pot_object_name = "tr_portal_01_Green:0" + curPotral;
				pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (posX, posY, posZ);
				if (m_nFloor < 4) {
					pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[curPotral], 0.0f));
				} else {
					pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
				}
			} else {
				curPotral = body.portals [i].portalId - 1;

				float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].XPosition;
				float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].YPosition;
				float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].ZPosition;
				string pot_object_name = "tr_portal_01:0" + curPotral;
				GameObject pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (100, posY, posZ);

				pot_object_name = "tr_portal_01_Green:0" + curPotral;
				pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (100, posY, posZ);

				pot_object_name = "tr_portal_01_Red:0" + curPotral;
				pot_object = GameObject.Find (pot_object_name);
				pot_object.transform.position = new Vector3 (posX, posY, posZ);
				if (m_nFloor < 4) {
					pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[curPotral], 0.0f));
				} else {
					pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
				}
			}
		}

		_view.gameUI.SetLoadingProgressValue (0.8f);		// 0.8

		// The monster in the reply, if there is one, is registered under its instance id and then
		// spawned.
		if (body.monster != null) {
			MonsterDataManager.Add (body.monster.instanceId, new Mob (body.monster));
			CreateMonster (body.monster);
		}

		_view.gameUI.SetLoadingProgressValue (0.9f);		// 0.9
	}

	//비밀의 방 시작
	public void ReceiveSecretChamberPlayStart(){
		float[] portalRot = new float[5];
		portalRot[0] = 260.0f;
		portalRot[1] = 315.0f;
		portalRot[2] = 45.0f;
		portalRot[3] = 90.0f;
		portalRot[4] = 180.0f;

		// Fixed at five iterations rather than the list count, so the floor needs at least five
		// configured portals.
		for (int i = 0; i < 5; i++) {
			float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].XPosition;
			float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].YPosition;
			float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [i].ZPosition;
			string pot_object_name = "tr_portal_01:0" + i;
			GameObject pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (posX, posY, posZ);
			if (m_nFloor < 4) {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[i], 0.0f));
			} else {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
			}

			//포탈 끄기
			pot_object_name = "tr_portal_01_Green:0" + i;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);

			pot_object_name = "tr_portal_01_Red:0" + i;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);
		}

		_view.gameUI.DungeonStart ();
	}

	//비밀의 방 클리어
	public void ReceiveSecretChamberClearEvent(SEBSecretChamberClearEventBody body){
		foreach (KeyValuePair<int, CPlayerObject> kvp in HeroManager) {
			CPlayerObject hero = kvp.Value;
			if (hero.Dead)
				hero.ReviveHero (hero.AccountHeroData.MaxHp);
		}

		_view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3f);

		UpdateCharacter (body.accountHero, false);

		_view.gameUI.DisplayDungeonClear (body, false, 0.0f);
		_view.gameUI.CloseDeadPopup();

		HeroManager[PlayerId].playerControl.StopAuto(false);
	}

	//비밀의 방 실패
	public void ReceiveSecretChamberFailEvent(SEBSecretChamberFailEventBody body){
		foreach (KeyValuePair<int, CPlayerObject> kvp in HeroManager) {
			CPlayerObject hero = kvp.Value;
			if (hero.Dead)
				hero.ReviveHero (hero.AccountHeroData.MaxHp);
		}

		UpdateCharacter (body.accountHero, false);

		_view.gameUI.DisplayDungeonFail (body, false, 0f);

		HeroManager[PlayerId].playerControl.StopAuto(false);
	}

	//비밀의 방 탈출
	public void ReceiveSecretChamberExitEvent(SEBSecretChamberExitEventBody body){
	}

	//포탈입장처리
	public void ReceiveSecretChamberPortalExploredEvent(SEBSecretChamberPortalExploredEventBody body){
		// Events for other floors are ignored unless they link to floor 6.
		if (body.floor != m_nFloor + 1 && body.linkedFloor != 6)
			return;
		
		if (!m_bSecretRoom && body.linkedFloor == 6) {
			_view.gameUI.DisplayToastMessage (Config.instance.Dic["A28_TXT_134"], 0, ToastPosition.Center);
			_view.gameUI.UpdateDungeonState(3);
			m_bSecretRoom = true;
		}

		int curPotral = 0;
		float[] portalRot = new float[5];
		portalRot [0] = 260.0f;
		portalRot [1] = 315.0f;
		portalRot [2] = 45.0f;
		portalRot [3] = 90.0f;
		portalRot [4] = 180.0f;

		int nLinkFloor = body.linkedFloor;

		//마지막 층일때 문제없앰
		if (m_nFloor + 1 == 5 || m_nFloor + 1 == 6)
			return;

		if (body.linkedFloor > m_nFloor + 1 && body.linkedFloor != 6) {	// 다음 층 포탈로 가서 해당 포탈 링크가 다음 층일때와 같음.
			curPotral = body.portalId - 1;
			float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].XPosition;
			float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].YPosition;
			float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].ZPosition;
			string pot_object_name = "tr_portal_01:0" + curPotral;
			GameObject pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);

			pot_object_name = "tr_portal_01_Red:0" + curPotral;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);

			pot_object_name = "tr_portal_01_Green:0" + curPotral;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (posX, posY, posZ);
			if (m_nFloor < 4) {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[curPotral], 0.0f));
			} else {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
			}
		} else {	// 한층 아래 혹은 해당층에서 입장.
			curPotral = body.portalId - 1;

			float posX = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].XPosition;
			float posY = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].YPosition;
			float posZ = Config.instance.SecretChamber.SecretChamberFloorList [m_nFloor].SecretChamberFloorPortalList [curPotral].ZPosition;
			string pot_object_name = "tr_portal_01:0" + curPotral;
			GameObject pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);

			pot_object_name = "tr_portal_01_Green:0" + curPotral;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (100, posY, posZ);

			pot_object_name = "tr_portal_01_Red:0" + curPotral;
			pot_object = GameObject.Find (pot_object_name);
			pot_object.transform.position = new Vector3 (posX, posY, posZ);
			if (m_nFloor < 4) {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, portalRot[curPotral], 0.0f));
			} else {
				pot_object.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
			}
		}

	}

	/// <summary>
	/// Builds a toast from the killer's name in the party member list and the monster's name from
	/// MonsterList. A boss kill uses floor index 4's MonsterId, key A28_TXT_135 and state 1; any
	/// other kill uses index 5's MonsterId, key A28_TXT_129 and state 4. Both lookups must find a
	/// match.
	/// </summary>
	public void ReceiveSecretChamberMonsterDeadEvent(SEBSecretChamberMonsterDeadEventBody body){
		if (body.isBoss) {
			DungeonParty dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find (match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			int nMonsterId = Config.instance.SecretChamber.SecretChamberFloorList[4].MonsterId;
			Monster monsterData = Config.instance.MonsterList.Find (a => a.MonsterId == nMonsterId);
			string sKillHeroName = (dungeonParty.MemberList.Find (match => match.accountHeroId == body.killerId)).name;
			string sMonsterName = monsterData.Name;
			string sToastMessage = string.Format (Config.instance.Dic ["A28_TXT_135"], sKillHeroName, sMonsterName);
			_view.gameUI.DisplayToastMessage (sToastMessage, 0, ToastPosition.Center);
			_view.gameUI.UpdateDungeonState(1);
		} else {
			DungeonParty dungeonParty = Config.instance.SecretChamber.DungeonPartyList.Find (match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
			int nMonsterId = Config.instance.SecretChamber.SecretChamberFloorList[5].MonsterId;
			Monster monsterData = Config.instance.MonsterList.Find (a => a.MonsterId == nMonsterId);
			string sKillHeroName = (dungeonParty.MemberList.Find (match => match.accountHeroId == body.killerId)).name;
			string sMonsterName = monsterData.Name;
			string sToastMessage = string.Format (Config.instance.Dic ["A28_TXT_129"], sKillHeroName, sMonsterName);
			_view.gameUI.DisplayToastMessage (sToastMessage, 0, ToastPosition.Center);
			_view.gameUI.UpdateDungeonState(4);
		}
	}

	/// <summary>
	/// Only sets the dungeon state to 5.
	/// </summary>
	public void ReceiveSecretChamberAllPortalExploredEvent(){
		_view.gameUI.UpdateDungeonState(5);
	}

	/// <summary>
	/// Waits one second of scaled time, then shows the toast found under "SECRETROOM_NAME_" plus
	/// the one-based floor padded to three digits; index 2 gives SECRETROOM_NAME_003.
	/// </summary>
	private IEnumerator DisplayFloorName() {
		yield return new WaitForSeconds (1f);
		_view.gameUI.DisplayToastMessage (Config.instance.Dic ["SECRETROOM_NAME_" + (m_nFloor + 1).ToString ("000")], 0, ToastPosition.Bottom);
	}
}

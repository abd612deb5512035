/*
 * Handles the intro scene's server exchanges: deleting a character, initializing an SDK with a
 * per-character uid, loading the selected hero, fetching banners, and sending game-server login
 * and hero commands. Each HTTP-style request builds a command, attaches its Finished handler, then
 * calls Run; the handler checks the command's transport status before it reads the typed response.
 * Results are written into the shared Config.instance state, including CharacterList,
 * SelectedPlayCharacter, BannersList, AccountHeroBlockList and GameConfig.ServerTime. Game-server
 * messages go through SendGenericCommand as Photon operation requests.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using LitJson;
using ClientCommon;
using ClientCommon.CommandBody;

#region Server Command
public partial class IntroController : ViewController
{
	/// <summary>
	/// 캐릭터 삭제
	/// </summary>
	public void DeleteCharacter( int nCharacAcntId )
	{
		// Sends a delete request for one character; the outcome arrives asynchronously in
		// DeleteAccountHeroGSCommand_Finished.
		DeleteAccountHeroGSCommand command = new DeleteAccountHeroGSCommand();

		// The handler is attached before Run so the completion event cannot be missed.
		command.Finished += DeleteAccountHeroGSCommand_Finished;

		command.GameAccessToken = Config.instance.AccessToken;
		command.CharacterAccountId = nCharacAcntId;

		command.Run();
	}



	void DeleteAccountHeroGSCommand_Finished(object sender, EventArgs e)
	{
		DeleteAccountHeroGSCommand command = (DeleteAccountHeroGSCommand)sender;
		// On a transport-level failure the error is only logged, and the view is given no message.
		if (command.result != (int)ServerErrorCode.SUCCESS)
		{
			Util.LogError(command.Trace());
			return;
		}


		DeleteAccountHeroGSResponse res = (DeleteAccountHeroGSResponse)command.response;
        Debug.Log("res.result : " + res.result);

        // Only success, guild membership and party membership are handled; any other DB result
        // code leaves the Config and the view unchanged.
        switch (res.result)
        {
			case (int)DBErrorCode.SUCCESS :
				//Config Update
				Config.instance.CharacterList.RemoveAll(a => a.CharacterAccountId == res.CharacterAccountId);
				// If the deleted character was the selected one, selection falls back to the first
				// remaining character, or to null when none remain.
				if (Config.instance.SelectedPlayCharacter.CharacterAccountId == res.CharacterAccountId)
				{
					if (Config.instance.CharacterList.Count == 0)
					{
						Config.instance.SelectedPlayCharacter = null;
					}
					else
					{
						Config.instance.SelectedPlayCharacter = Config.instance.CharacterList[0];
					}
				}
				_view.CharacterSelect_Delete_Sucesse();
				break;
			// A hero in a guild or a party cannot be deleted; the localized message is looked up
			// by its Dic key.
			case (int)DBErrorCode.HERO_IN_GUILD :
				_view.MessageLog_Open(Config.instance.Dic["A18_TXT_056"]);
				break;
			case (int)DBErrorCode.HERO_IN_PARTY :
				_view.MessageLog_Open(Config.instance.Dic["A01_TXT_073"]);
				break;
        }
	}

    /// <summary>
    /// Fyber 초기화
    /// </summary>
    public void FyberInit()
    {
	    Debug.Log("FyberInit");
	    FyberInitNACommand command = new FyberInitNACommand();

	    command.Finished += FyberInitNACommand_Finished;

	    // The uid joins server and character as "server:character", so server 3 with character
	    // 1021 gives "3:1021"; a character must already be selected.
	    command.Uid = Config.instance.SelectedVirtualServerId + ":" + Config.instance.SelectedPlayCharacter.CharacterAccountId;

        // The security token is chosen by platform; for any platform other than iOS, Android or
        // ONESTORE it is left unset.
        if (Config.instance.PlatformID == EnPlatformID.IOS)
        {
            command.WithSecurityToken = Config.instance.SystemSettingList["fyberIOSSecurityToken"];
        }
        else if (Config.instance.PlatformID == EnPlatformID.ANDROID ||  Config.instance.PlatformID == EnPlatformID.ONESTORE)
	    {
            command.WithSecurityToken = Config.instance.SystemSettingList["fyberAndroidSecurityToken"];
	    }
        
	    command.Run();
    }

    /// <summary>
    /// Fyber 초기화 응답
    /// </summary>
    private void FyberInitNACommand_Finished(object sender, EventArgs e)
    {
		FyberInitNACommand command = (FyberInitNACommand)sender;

	    // A failure at either the command or the response level shows an alert whose Close button
	    // quits the application.
	    if (!command.isOK)
	    {
		    Util.LogError(command.Trace());
		    _view.Alert("FyberInitNACommand Error", "Close", Application.Quit);
		    return;
	    }

	    FyberInitNAResponse response = (FyberInitNAResponse)command.response;
	    if (!response.isOK)
	    {
            Util.LogError(response.Trace());
            _view.Alert("FyberInitNAResponse Error", "Close", Application.Quit);
            return;
        }
        Debug.Log("FyberInitNACommand_Finished");
    }

    /// <summary>
    /// 계정 정보
    /// </summary>
	public void AccountHeroInfo()
	{
        AccountHeroInfoGSCommand command = new AccountHeroInfoGSCommand();

        command.Finished += AccountHeroInfoGSCommand_Finished;

        command.GameAccessToken = Config.instance.AccessToken;
        // The request is for the currently selected character, so SelectedPlayCharacter must be
        // set before this call.
        command.CharacterAccountId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

        command.Run();

        _view.DisplaySteps("Send AccountHeroInfo");
    }

    /// <summary>
    /// 계정 정보 응답
    /// </summary>
	private void AccountHeroInfoGSCommand_Finished(object sender, EventArgs e)
	{
		Debug.Log("AccountHeroInfoGSCommand_Finished ::: IntroController");
		AccountHeroInfoGSCommand command = (AccountHeroInfoGSCommand)sender;
		// A transport failure offers a retry with the command's error message.
		if (command.result != (int)ServerErrorCode.SUCCESS)
		{
			Util.LogError(command.Trace());
			_view.ReTry(command.error.Message);
			return;
		}

		AccountHeroInfoGSResponse res = (AccountHeroInfoGSResponse)command.response;
		if (res.result == (int)DBErrorCode.SUCCESS)
		{
            _view.DisplaySteps("Recevie AccountHeroInfo");

			// The server's copy replaces the selected character before SendChangeHero runs,
			// because that call reads SelectedPlayCharacter for its target id.
			Config.instance.SelectedPlayCharacter = res.Character;
            
            SendChangeHero();

        }
		else if (res.result == (int)DBErrorCode.HERO_ALREADY_BLOCKED)
		{
			// A blocked hero gets an alert whose button runs the view's StartLoadScene instead of
			// continuing the login.
			string _msg = Config.instance.Dic["A01_TXT_072"];
			_view.Alert(_msg, Config.instance.Dic["A04_BTN_016"], _view.StartLoadScene);
			return;
		}
		else
		{
			// Any other DB result offers a retry with the server's error message.
			_view.ReTry(res.errorMessage);
			Debug.Log("AccountHeroInfoGSCommand_Finished : " + res.result + " :: " + res.errorMessage);
		}
    }

    /// <summary>
    /// 배너 정보
    /// </summary>
	public void BannersInfo()
	{
		BannersInfoGSCommand _sendCommand = new BannersInfoGSCommand();

		_sendCommand.Finished += BannersInfoGSCommand_Finished;

		_sendCommand.LanguageId =  Config.instance.LanguageId; ;
		
		_sendCommand.Run();
	}

    /// <summary>
    /// 배너 정보 응답
    /// </summary>
    private void BannersInfoGSCommand_Finished(object sender, EventArgs e)
    {
	    BannersInfoGSCommand command = (BannersInfoGSCommand)sender;

	    // A transport failure offers a retry, and no banner data is touched.
	    if (!command.isOK)
	    {
		    Util.LogError(command.Trace());
		    _view.ReTry(command.error.Message);
		    return;
	    }

	    BannersInfoGSResponse res = (BannersInfoGSResponse)command.response;
		// A response-level failure is only logged; processing still goes on to the result check.
		if (!res.isOK)
		{
			Util.LogError(res.errorMessage);
		}
		

		if (res.result == (int)ServerErrorCode.SUCCESS)
		{
			// The list is replaced on every successful response, so earlier banners are dropped.
			Config.instance.BannersList = new List<Banners>();

			JsonData  banners_jArray =  LitJsonUtil.GetArrayProperty(res.content,"banners") ;

			foreach (JsonData banner_jobject in banners_jArray)
			{
				DateTimeOffset startTime;
				// An unparsable startTime is treated as now, which means that banner passes the
				// filter below.
				if (!DateTimeOffset.TryParse(LitJsonUtil.GetStringProperty(banner_jobject, "startTime"), out startTime))
				{
					Debug.Log("TryParse Fail");

					startTime = DateTimeOffset.Now;
				}
				// Only banners whose start time is now or earlier are kept; a banner starting
				// tomorrow is skipped. endTime is stored but is not compared here.
				if (DateTimeOffset.Now.CompareTo(startTime) >= 0)
				{
					Config.instance.BannersList.Add(new Banners(
													LitJsonUtil.GetStringProperty(banner_jobject, "bannerId"),
													LitJsonUtil.GetStringProperty(banner_jobject, "startTime"),
													LitJsonUtil.GetStringProperty(banner_jobject, "endTime"),
													LitJsonUtil.GetIntProperty(banner_jobject, "sortNo"),
													LitJsonUtil.GetIntProperty(banner_jobject, "maxRepetitionCount"),
													LitJsonUtil.GetIntProperty(banner_jobject, "dailyRepetitionCount"),
													LitJsonUtil.GetStringProperty(banner_jobject, "imageUrl")
													));
				}
			}

			//정렬
			Config.instance.BannersList.Sort((Banners a, Banners b) =>
													{
														// Banners are ordered by SortNo ascending, so sort
														// numbers 2, 1, 3 become 1, 2, 3.
														if(a.SortNo > b.SortNo)
														{
															return 1;
														}
															else if(a.SortNo < b.SortNo)
														{
															return -1;
														}
														else if(a.SortNo == b.SortNo)
														{
                                                            // When SortNo ties, the earlier StartTime comes
                                                            // first.
                                                            if (a.StartTime.CompareTo(b.StartTime) == 1)
															{
																return 1;
															}
															else if (a.StartTime.CompareTo(b.StartTime) == -1)
															{
																return -1;
															}
															else
															{
																return 0;
															}
														}
														else
														{
															return 0;
														}
													
													}
													);

		}
	}

    /// <summary>
    /// 가챠 및 기타 정보
    /// </summary>
	public void StoreBannersInfo()
	{
		StoreBannersInfoGSCommand command = new StoreBannersInfoGSCommand();

		command.Finished += StoreBannersInfoGSCommand_Finished;

		command.LanguageId =  Config.instance.LanguageId;
		
		command.Run();
	}

    /// <summary>
    /// 가챠 및 기타 정보 응답
    /// </summary>
    private void StoreBannersInfoGSCommand_Finished(object sender, EventArgs e)
	{
		StoreBannersInfoGSCommand command = (StoreBannersInfoGSCommand)sender;
		if (!command.isOK)
		{
			Util.LogError(command.Trace());
			_view.ReTry(command.error.Message);
			return;
		}

		StoreBannersInfoGSResponse res = (StoreBannersInfoGSResponse)command.response;
		if (!res.isOK)
		{
			Util.LogError(res.errorMessage);
		}

		if (res.result == (int)ServerErrorCode.SUCCESS)
		{

		}
	}

    /// <summary>
    /// 게임서버 데이터
    /// </summary>
	public void SendLogin()
	{
		Debug.Log("SendLogin");

		LoginCommandBody commandBody = new LoginCommandBody();
		commandBody.accessToken = Config.instance.AccessToken;
		// Login is sent reliably and unencrypted with the stored access token.
		SendGenericCommand(commandBody, ClientCommandName.Login, true, false);

		_view.DisplaySteps("SendLogin");
	}

	/// <summary>
	/// Runs the view's AfterLogin coroutine on the view, since starting a coroutine needs a
	/// MonoBehaviour host.
	/// </summary>
	public void ResponseLoginHandler()
	{
		_view.DisplaySteps("Response SendLogin");

		_view.StartCoroutine(_view.AfterLogin());
	}

	/// <summary>
	/// 캐릭터 변경
	/// </summary>
	public void SendChangeHero()
	{
		ChangeHeroCommandBody commandBody = new ChangeHeroCommandBody();
        // The target hero is the selected character, which the hero-info handler has just
        // refreshed.
        commandBody.targetAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
		SendGenericCommand(commandBody, ClientCommandName.ChangeHero, true, false);

		_view.DisplaySteps("SendChangeHero");
	}

    /// <summary>
    /// 송신
    /// </summary>
    public void SendGenericCommand(Body body, ClientCommandName Name, bool bReliable = true, bool bEncrypt = false)
	{
		// Every generic command carries AccountId 0, the command name cast to short as its
		// sub-code, and the serialized body.
		Dictionary<byte, object> parameters = new Dictionary<byte, object>()
		{
			{ (byte)ParameterCode.AccountId, (long)0 },
			{ (byte)ParameterCode.OperationSubCode, (short)Name },
			{ (byte)ParameterCode.Body, Body.SerializeRaw(body) }
		};


		// The request is sent on channel 0 with the caller's reliability and encryption flags.
		SendOperation(new ExitGames.Client.Photon.OperationRequest() { OperationCode = (byte)OperationCode.GenericCommand, Parameters = parameters }, bReliable, 0, bEncrypt);
	}

	/// <summary>
	/// Asks the game server for the selected hero's own account info, reusing the generic command
	/// path.
	/// </summary>
	public void SendMyAccountHeroInfo()
	{
		_view.DisplaySteps("SendMyAccountHeroInfo");

		MyAccountHeroInfoCommandBody commandBody = new MyAccountHeroInfoCommandBody();
		commandBody.accountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

		SendGenericCommand(commandBody, ClientCommandName.MyAccountHeroInfo, true, false);
	}
    #endregion

    #region "Event"
    /// <summary>
    /// 게임데이터 수신
    /// </summary>
	private void GameDataGSCommand_Finished(object sender, EventArgs e)
    {
		// A transport failure offers a retry and skips all parsing.
		GameDataGSCommand command = (GameDataGSCommand)sender;

		if (!command.isOK)
		{
			Util.LogError(command.Trace());
			_view.ReTry(command.error.Message);
			return;
		}

		GameDataGSResponse res = (GameDataGSResponse)command.response;


		if (res.result == (int)ServerErrorCode.SUCCESS)
		{
            // Game data is parsed before the character data, then the metadata version is saved,
            // and DoAfterGameServerLogin runs last.
            ParseGameData(res.GameData);

			ParseCharacterData();

			//MetaData 버전정보 업데이트
			PlayerPrefs.SetString("GameMetaData", Config.instance.GameEnvSetting.MetaDataVersion.ToString());
			// Stores the metadata version under "GameMetaData"; Save writes the prefs to storage
			// at once instead of waiting for application exit.
			PlayerPrefs.Save();

			// Runs only after Config has been filled, so anything it reads is already in place.
			DoAfterGameServerLogin();

		}
		else
		{
			// A non-success result offers a retry and logs the code together with its message.
			_view.ReTry(res.errorMessage);
			Debug.Log("GameDataGSCommand_Finished : " + res.result + " :: " + res.errorMessage);
		}

	}

	private void ParseCharacterData( )
	{
		// Rebuilds the character list from m_jLoingData's "accountHeros" array, replacing any
		// earlier list.
		Config.instance.CharacterList = new List<Character>();
		JsonData characters_jArray =  LitJsonUtil.GetArrayProperty(m_jLoingData,"accountHeros") ;

		foreach(JsonData character_jobject in characters_jArray)
		{
			Character ch = new Character(
										LitJsonUtil.GetIntProperty(character_jobject, "accountHeroId"),
										LitJsonUtil.GetIntProperty(character_jobject, "heroId"),
										LitJsonUtil.GetIntProperty(character_jobject, "faceId"),
										LitJsonUtil.GetStringProperty(character_jobject, "name"),
										LitJsonUtil.GetIntProperty(character_jobject, "tradition"),
										LitJsonUtil.GetIntProperty(character_jobject, "level")
										);
			// Costume and mount fields are not constructor arguments, so they are set after the
			// Character is created.
			ch.CostumeId = LitJsonUtil.GetIntProperty(character_jobject, "costumeId");
			ch.CostumeVisible = LitJsonUtil.GetBooleanProperty(character_jobject, "costumeVisible");
			ch.MountTierId = LitJsonUtil.GetIntProperty(character_jobject, "mountTier");
            Config.instance.CharacterList.Add(ch);
		}


		//장착무구
		JsonData accountHeroEquipedGear_jArray =  LitJsonUtil.GetArrayProperty(m_jLoingData,"accountHeroEquipedGears") ;

		foreach(JsonData accountHeroEquipedGear in accountHeroEquipedGear_jArray)
		{
			// Each equipped-gear entry is attached to the character whose id matches its
			// accountHeroId, so this loop depends on the character list built above.
			Character ch = Config.instance.CharacterList.Find(a => a.CharacterAccountId == LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "accountHeroId"));

			ch.EquippedHeroGearList.Add(
						new EquippedHeroGear
						{
							SlotId = LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "slotId"),
			                HeroGear = new HeroGear
			                {
				                AccountHeroGearId = LitJsonUtil.GetStringProperty(accountHeroEquipedGear, "accountHeroGearId"),
				                GearId = LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "gearId"),
				                EnchantLevel = LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "enchantLevel"),
				                ElementalId = LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "elemental"),
				                ElementalLevel = LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "elementalLevel")
			                }
		                }

				);
		}

		//블록 리스트
		Config.instance.AccountHeroBlockList = new List<AccountHeroBlock>();

		// The block list is rebuilt from "accountHeroBlocks", with one AccountHeroBlock for each
		// entry.
		JsonData accountHeroBlocks_jArray =  LitJsonUtil.GetArrayProperty(m_jLoingData,"accountHeroBlocks") ;

		foreach(JsonData accountHeroBlock in accountHeroBlocks_jArray)
		{
			Config.instance.AccountHeroBlockList.Add(new AccountHeroBlock(                                                                                  
			                                                              LitJsonUtil.GetIntProperty(accountHeroBlock, "accountHeroId"),
			                                                              LitJsonUtil.GetStringProperty(accountHeroBlock, "reason"),
			                                                              LitJsonUtil.GetIntProperty(accountHeroBlock, "type"),
			                                                              LitJsonUtil.GetStringProperty(accountHeroBlock, "blockTime"),
			                                                              LitJsonUtil.GetStringProperty(accountHeroBlock, "regTime")
                                                                  )           
                                                      );
		}

		// m_sServerTime must match "yyyy-MM-dd HH:mm:ss zzz" or ParseExact throws; .DateTime keeps
		// the clock time as written and drops the offset, such as "+09:00".
		Config.instance.GameConfig.ServerTime = DateTimeOffset.ParseExact(m_sServerTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime ;
		// Called after ServerTime is assigned so that the update works from the newly parsed
		// value.
		Config.instance.GameConfig.UpdatePreviousServerTime();
	}

    //중복 로그인
    public void EventLoginDuplicatedEvent()
    {
        //게임 로비 이동
        _view.Alert(Config.instance.Dic["A02_TXT_141"], Config.instance.Dic["A04_BTN_016"], _view.StartLoadScene);


    }
    #endregion

}

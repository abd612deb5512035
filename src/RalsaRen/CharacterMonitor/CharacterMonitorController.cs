/*
 * Runs a Unity client's start-up against an account service and a game server, then fills the
 * shared Config.instance with the game's static tables and the player's characters. The
 * constructor loads saved credentials from PlayerPrefs and starts two requests. The
 * supported-language reply leads to client texts, then the server list, then Init, which logs in
 * with the saved guest credential or creates a guest account first. Each step is a command object
 * whose Finished event calls the next handler, so the real order is set by those handlers, not by
 * the constructor. GameServerLogin, called from outside once SelectedServer and a logged-in user
 * exist, logs into the game server, takes game data from a local cache file or from the server,
 * and runs ParseGameData and ParseCharacterData before the view and PhotonEngine are initialized.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using LitJson;
using WebCommon;

namespace RalsaRen.CharacterMonitor
{
    /// <summary>
    /// Controller bound to a CharacterMonitor view. The base class keeps the view and sub-operation
    /// code, and this class holds a typed reference to the same view. State passes between
    /// asynchronous handlers only through the private fields below and through Config.instance.
    /// </summary>
    public class CharacterMonitorController : ViewController
    {
        #region Private Fields
        /// <summary>
        /// Typed copy of the controlled view. Handlers log through it and hand control back to it
        /// (GetAssetBundleList, StartDownloadBundles, Initialize), so it is assigned before any
        /// command is started in the constructor.
        /// </summary>
        private CharacterMonitor _view;

        /// <summary>
        /// Last account credential, loaded from the UserCredentialId and UserCredentialSecret keys
        /// and rewritten after each successful login. It is null whenever either the id or the
        /// secret is empty.
        /// </summary>
        private UserCredential m_userCredential;
        /// <summary>
        /// Init reads this to choose between logging in directly and first creating a guest
        /// account. A null value here means a new guest account is requested on that start.
        /// </summary>
        private UserCredential m_guestUserCredential;
        /// <summary>
        /// Set only by OnInit_LoginASCommand_Finished. GameServerLogin reads its accessToken
        /// without a null check, so the account login must have finished before the game-server
        /// login starts.
        /// </summary>
        private User m_currentUser;

        private int m_nLastAccountId;
        /// <summary>
        /// JSON content of the game-server login reply. ParseCharacterData reads its accountHeros
        /// and accountHeroEquipedGears arrays, so this must be set by LoginGSCommand_Finished
        /// before that parse runs.
        /// </summary>
        private JsonData m_jLoingData;

        private Character character;

        private Monster monster;

        private string m_userType = "Guest";
        #endregion

        /// <summary>
        /// The cast to CharacterMonitor throws InvalidCastException for any other View type. Both
        /// credential loads finish before any request starts, so Init, reached later through the
        /// language chain, sees the stored guest credential. The two requests then run
        /// independently, and only the supported-language one continues toward login.
        /// </summary>
        public CharacterMonitorController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
        {
            _view = (CharacterMonitor)controlledView;

            LoadUserCredential();
            LoadGuestUserCredential();

            GetSystemSettings();
            GetSupportedLanguage();
        }

        /// <summary>
        /// Server used by GameServerLogin for the API URL and the PhotonEngine proxy address. It
        /// has to be non-null when that method runs, because its members are read directly.
        /// </summary>
        public Server SelectedServer { get; private set; }

        #region Public Methods
        /// <summary>
        /// Entry point into account login. With a saved guest credential it logs in at once.
        /// Otherwise it asks the service for a new guest account and logs in from that command's
        /// handler. In the start-up chain it is reached from GameServersASCommand_Finished after
        /// the server list arrives.
        /// </summary>
        public void Init()
        {
            // 게스트 사용자 생성
            if(m_guestUserCredential != null)
            {
                Login(this.m_guestUserCredential.userId, this.m_guestUserCredential.userSecret);
            }
            else
            {
                // No guest credential is stored yet. The reply's userId and userSecret become the
                // login input in OnCreateGuestUserASCommand_Finished, and after a successful login
                // they are saved, so later starts take the direct branch.
                var command = new CreateGuestUserASCommand();
                command.Finished += this.OnCreateGuestUserASCommand_Finished;
                command.Run();
            }
        }
        #endregion

        #region CreateGuestUser
        /// <summary>
        /// On failure it only logs the command trace and returns. No login follows and the start-up
        /// chain stops here without quitting, unlike the login and server-list handlers.
        /// </summary>
        private void OnCreateGuestUserASCommand_Finished(object sender, EventArgs e)
        {
            var command = (CreateGuestUserASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                return;
            }

            // The response is cast without a type check. Its id and secret go straight into Login,
            // whose success handler then stores them as both the normal and the guest credential.
            var createGuestUserASResponse = (CreateGuestUserASResponse)command.response;
            Login(createGuestUserASResponse.userId, createGuestUserASResponse.userSecret);
        }
        #endregion

        #region _Login__ 
        /// <summary>
        /// Builds an account-service login in the current Config language. Two handlers are
        /// subscribed in this order: this class's success handler, then the view's
        /// GetAssetBundleList. The view's handler receives the same sender and is not behind the
        /// isAllOK check made in OnInit_LoginASCommand_Finished.
        /// </summary>
        private void Login(string sUserId, string sUserSecret)
        {
            var command = new LoginASCommand
            {
                userId = sUserId,
                userSecret = sUserSecret,
                languageId = Config.instance.LanguageId
            };
            command.Finished += this.OnInit_LoginASCommand_Finished;
            command.Finished += _view.GetAssetBundleList;
            command.Run();
        }

        /// <summary>
        /// A failed login is fatal: the trace is logged and the application asked to quit. On
        /// success a User is built from the command's own userId, the reply's access token and the
        /// reply's last virtual game server.
        /// </summary>
        private void OnInit_LoginASCommand_Finished(object sender, EventArgs e)
        {
            var command = (LoginASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                // Application.Quit has no effect inside the Unity editor, so the return after it
                // is what stops the handler from reading a missing response there.
                Application.Quit();
                return;
            }

            var loginASResponse = (LoginASResponse)command.response;
            var user = new User();
            // userType is fixed at 1 just here, so the check below always passes and every
            // successful login is also saved as the guest credential.
            user.userType = 1;
            user.userId = command.userId;
            user.accessToken = loginASResponse.accessToken;
            user.LastVirtualGameServer = loginASResponse.lastVirtualGameServer;

            // The secret comes from the command that sent it rather than from the reply.
            // SetUserCredential stores null if either value is empty and then writes both
            // PlayerPrefs keys at once.
            SetUserCredential(user.userId, command.userSecret);
            if (user.userType == 1)
            {
                SetGuestUserCredential(user.userId, command.userSecret);
            }

            // Assigned last, after both credentials are saved. Until this line runs, m_currentUser
            // keeps its earlier value, which is null on a first start, and GameServerLogin would
            // fail on it.
            m_currentUser = user;

            _view.LogDebug("OnInit_LoginASCommand_Finished");
        }
        #endregion


        #region GetSystemSettings
        /// <summary>
        /// Requests the system settings. Nothing else in the start-up chain is triggered from its
        /// handler, so login does not wait for this request.
        /// </summary>
        public void GetSystemSettings()
        {
            var command = new SystemSettingsASCommand();
            command.Finished += this.SystemSettingsASCommand_Finish;
            command.Run();
        }

        /// <summary>
        /// Failure logs the trace and the error message and returns without quitting. Success only
        /// casts the response.
        /// </summary>
        private void SystemSettingsASCommand_Finish(object sender, EventArgs e)
        {
            var command = (SystemSettingsASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                Debug.Log(command.error.Message);
                return;
            }

            var systemSettingsASResponse = (SystemSettingsASResponse)command.response;
        }
        #endregion

        #region GetSupprotedLanguage
        /// <summary>
        /// Writes a fixed language code into Config.instance.Language on every call, replacing any
        /// earlier value, then asks for the supported languages. A successful reply starts
        /// GetClientTexts, the next link of the chain that ends in Init.
        /// </summary>
        public void GetSupportedLanguage()
        {
            Config.instance.Language = "ar";

            var command = new SupportedLanguageASCommand();
            command.Finished += this.SupprotedLanguageASCommand_Finish;
            command.Run();
        }

        /// <summary>
        /// Public handler. A failure logs and returns, which stops the chain before client texts,
        /// the server list and login ever run.
        /// </summary>
        public void SupprotedLanguageASCommand_Finish(object sender, EventArgs e)
        {
            var command = (SupportedLanguageASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                Debug.Log(command.error.Message);
                return;
            }

            var supportedLanguageASResponse = (SupportedLanguageASResponse)command.response;

            GetClientTexts();
        }
        #endregion

        #region GetClientTexts 
        /// <summary>
        /// Requests client texts in Config.instance.LanguageId. Success moves on to the server-list
        /// request, so the texts are fetched before login starts.
        /// </summary>
        private void GetClientTexts()
        {
            var command = new ClientTextsASCommand
            {
                languageId = Config.instance.LanguageId
            };
            command.Finished += this.ClientTextsASCommand_Finished;
            command.Run();
        }

        /// <summary>
        /// Failure is reported through both Util and the view and stops the chain without quitting,
        /// unlike the server-list, asset-bundle and game-server handlers, which quit.
        /// </summary>
        private void ClientTextsASCommand_Finished(object sender, EventArgs e)
        {
            var command = (ClientTextsASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                _view.LogError(command.error.Message);

                return;
            }

            var clientTexts = (ClientTextsASResponse)command.response;

            CheakUserCredentialAfterGetServerList();
        }
        #endregion

        #region Check UserCredential After GetServerList
        /// <summary>
        /// Requests the game server list and tags the command with stateData 0. The handler reads
        /// that tag back to decide whether login should start.
        /// </summary>
        private void CheakUserCredentialAfterGetServerList()
        {
            var command = new GameServersASCommand
            {
                stateData = 0
            };
            command.Finished += this.GameServersASCommand_Finished;
            command.Run();
        }

        /// <summary>
        /// A failed server-list request quits the application. On success, stateData 0 leads to
        /// Init, and any other value is only logged with the value appended. For example, stateData
        /// 1 logs "GameServersASResponse :: 1" and login never starts.
        /// </summary>
        private void GameServersASCommand_Finished(object sender, EventArgs e)
        {
            var command = (GameServersASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                _view.LogError(command.error.Message);

                Application.Quit();

                return;
            }

            var gameServersResponse = (GameServersASResponse)command.response;

            // stateData is cast to int for the comparison. The request sets it to 0, so the Init
            // branch is taken unless the command changes the value on the way.
            if ((int)command.stateData == 0)
            {
                Init();
            }
            else
            {
                _view.LogError("GameServersASResponse :: "+ command.stateData);
            }
        }
        #endregion 

        #region GetGameAssetBundleList 

        /// <summary>
        /// Public entry for fetching the asset bundle list. On success the list is stored in
        /// Config.instance.VersionList and the view's StartDownloadBundles is called with the same
        /// sender and arguments.
        /// </summary>
        public void GetGameAssetBundleList()
        {
            var command = new GameAssetBundlesASCommand();
            command.Finished += this.GameAssetBundlesASCommand_Finished;
            command.Run();
        }

        /// <summary>
        /// A failed request quits the application, since no bundle list means nothing can be
        /// downloaded.
        /// </summary>
        private void GameAssetBundlesASCommand_Finished(object sender, EventArgs e)
        {
            var command = (GameAssetBundlesASCommand)sender;

            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                _view.LogError(command.error.Message);

                Application.Quit();

                return;
            }

            var gameAssetBundlesASResponse = (GameAssetBundlesASResponse)command.response;
            // VersionList is stored before StartDownloadBundles is called, so the view reads the
            // fresh list when it begins downloading.
            Config.instance.VersionList = gameAssetBundlesASResponse.AssetBundleList;

            _view.LogDebug("GameAssetBundlesASCommand_Finished");
            _view.StartDownloadBundles(sender, e);
        }
            #endregion

        #region LoadUserCredential
        /// <summary>
        /// Builds a credential only when both saved strings are non-empty, and otherwise sets the
        /// field to null. PlayerPrefs.GetString returns an empty string for a missing key, so a
        /// first start yields null.
        /// </summary>
        private void LoadUserCredential()
        {
            string sUserId = PlayerPrefs.GetString("UserCredentialId");
            string sUserSecret = PlayerPrefs.GetString("UserCredentialSecret");

            UserCredential userCredential = null;
            if (!string.IsNullOrEmpty(sUserId) && !string.IsNullOrEmpty(sUserSecret))
            {
                userCredential = new UserCredential(sUserId, sUserSecret);
            }

            this.m_userCredential = userCredential;
        }

        /// <summary>
        /// Same rule as LoadUserCredential, applied to the guest keys. A null result sends Init
        /// down the create-guest path.
        /// </summary>
        private void LoadGuestUserCredential()
        {
            string sUserId = PlayerPrefs.GetString("GuestUserCredentialId");
            string sUserSecret = PlayerPrefs.GetString("GuestUserCredentialSecret");

            UserCredential userCredential = null;
            if (!string.IsNullOrEmpty(sUserId) && !string.IsNullOrEmpty(sUserSecret))
            {
                userCredential = new UserCredential(sUserId, sUserSecret);
            }

            this.m_guestUserCredential = userCredential;
        }
        #endregion

        #region GameServer : Login 
        
        /// <summary>
        /// Points Config's game API URL and PhotonEngine's server address at SelectedServer, then
        /// logs into the game server with the account access token. The address is the proxy host
        /// and port joined by a colon. Both SelectedServer and m_currentUser must be non-null when
        /// this runs.
        /// </summary>
        public void GameServerLogin()
        {
            Config.instance.GameServerApiUrl = SelectedServer.ApiUrl;
            PhotonEngine.Instance.ServerAddress = SelectedServer.ProxyServerIp + ":" + SelectedServer.ProxyServerPort;

            var command = new LoginGSCommand
            {
                UserAccessToken = this.m_currentUser.accessToken
            };
            command.Finished += this.LoginGSCommand_Finished;
            command.Run();
        }

        /// <summary>
        /// A failed command quits. A reply whose result is not 0 does nothing further, so neither
        /// game data nor the view's Initialize runs for that login. With result 0 the reply is
        /// stored and the source of game data is chosen.
        /// </summary>
        private void LoginGSCommand_Finished(object sender, EventArgs e)
        {
            var command = (LoginGSCommand)sender;
            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                _view.LogError(command.error.Message);

                Application.Quit();
                return;
            }

            var responseData = (LoginGSResponse)command.response;
            if (responseData.result == 0)
            {
                this.m_nLastAccountId = responseData.LastCharacterAccountId;
                this.m_jLoingData = responseData.content;

                String sMetaData = PlayerPrefs.GetString("GameMetaData");
                Debug.Log(sMetaData);

                // The server is asked for game data when the saved GameMetaData value is empty or
                // the cache file FN_GAME_DATA is missing. The file is read only when both are
                // present. The saved value is tested only for emptiness and is not compared with
                // any version here.
                if (String.IsNullOrEmpty(sMetaData) || !File.Exists(Config.instance.FN_GAME_DATA))
                {
                    // Uses Config.instance.AccessToken, a separate value from
                    // m_currentUser.accessToken. On this path, ParseCharacterData and
                    // DoAfterGameServerLogin run later in GameDataGSCommand_Finished, not here.
                    var gameDataCommand = new GameDataGSCommand
                    {
                        GameAccessToken = Config.instance.AccessToken
                    };
                    gameDataCommand.Finished += this.GameDataGSCommand_Finished;
                    gameDataCommand.Run();
                }
                else
                {
                    // The cache file holds one BinaryFormatter-serialized string. That string is
                    // passed to WPDGameDatas.DeserializeFromBase64String to rebuild the game data
                    // object.
                    using (FileStream fs = File.OpenRead(Config.instance.FN_GAME_DATA))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        // With this binder the formatter can return only primitive values such as
                        // the stored string. BinaryFormatter reads a string record without asking
                        // the binder, while any class type in the stream calls BindToType, which
                        // throws SerializationException and ends the login handler.
                        bf.Binder = new StringOnlyBinder();
                        string s = bf.Deserialize(fs) as string;
                        fs.Close();
                        fs.Dispose();

                        WPDGameDatas gameData = new WPDGameDatas();
                        gameData.DeserializeFromBase64String(s);

                        Debug.Log(Application.persistentDataPath + "/GameData.json 파일이 로드되었습니다.");
                        // Both game-data paths end the same way: ParseGameData, then
                        // ParseCharacterData, then DoAfterGameServerLogin. On this cache path all
                        // three run synchronously inside this handler.
                        ParseGameData(gameData);
                    }

                    ParseCharacterData();
                    DoAfterGameServerLogin();
                }

                
            }
        }

        /// <summary>
        /// Binder that refuses every type: each BindToType call throws with the requested type name
        /// in the message. Deserialization of the cache therefore stops at the first object that is
        /// not a primitive.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in game data cache: " + typeName);
            }
        }

        #endregion


        #region UpdateUserCredential
        /// <summary>
        /// Replaces the in-memory credential and writes it to PlayerPrefs at once. An empty id or
        /// secret clears the credential, and the save then passes null for both keys.
        /// </summary>
        private void SetUserCredential(string sUserId, string sUserSecret)
        {
            UserCredential userCredential = null;
            if (!string.IsNullOrEmpty(sUserId) && !string.IsNullOrEmpty(sUserSecret))
            {
                userCredential = new UserCredential(sUserId, sUserSecret);
            }

            this.m_userCredential = userCredential;

            SaveUserCredential();
        }

        /// <summary>
        /// PlayerPrefs.Save writes to disk at once instead of waiting for the application to exit,
        /// so the credential survives a crash right after login.
        /// </summary>
        private void SaveUserCredential()
        {
            string sUserId = null;
            string sUserSecret = null;

            if (this.m_userCredential != null)
            {
                sUserId = this.m_userCredential.userId;
                sUserSecret = this.m_userCredential.userSecret;
            }

            PlayerPrefs.SetString("UserCredentialId", sUserId);
            PlayerPrefs.SetString("UserCredentialSecret", sUserSecret);
            PlayerPrefs.Save();
        }
        #endregion

        #region UpdateGuestUserCredential

        /// <summary>
        /// Guest counterpart of SetUserCredential. The same emptiness rule applies, and the Guest
        /// keys are rewritten at once.
        /// </summary>
        private void SetGuestUserCredential(string sUserId, string sUserSecret)
        {
            UserCredential userCredential = null;
            if (!string.IsNullOrEmpty(sUserId) && !string.IsNullOrEmpty(sUserSecret))
            {
                userCredential = new UserCredential(sUserId, sUserSecret);
            }

            this.m_guestUserCredential = userCredential;

            SaveGuestUserCredential();
        }

        /// <summary>
        /// Writes the guest id and secret under the Guest keys and saves. In the login handler it
        /// runs right after SetUserCredential with the same id and secret, so both credential
        /// fields hold equal values at this point.
        /// </summary>
        private void SaveGuestUserCredential()
        {
            string sUserId = null;
            string sUserSecret = null;

            if (this.m_userCredential != null)
            {
                sUserId = this.m_guestUserCredential.userId;
                sUserSecret = this.m_guestUserCredential.userSecret;
            }

            PlayerPrefs.SetString("GuestUserCredentialId", sUserId);
            PlayerPrefs.SetString("GuestUserCredentialSecret", sUserSecret);
            PlayerPrefs.Save();
        }

        #endregion

        #region GameDataGSCommand
        /// <summary>
        /// A failed command only logs and returns, so the view and PhotonEngine are not initialized
        /// for this login. With result 0 the tables and characters are parsed, the meta-data
        /// version is saved, and the post-login steps run. Any other result falls through with no
        /// action.
        /// </summary>
        private void GameDataGSCommand_Finished(object sender, EventArgs e)
        {
            var command = (GameDataGSCommand)sender;
            
            if (!command.isAllOK)
            {
                Util.LogError(command.Trace());
                return;
            }

            GameDataGSResponse responseData = (GameDataGSResponse)command.response;
            if (responseData.result == 0)
            {
                ParseGameData(responseData.GameData);
                ParseCharacterData();

                // Saving GameMetaData makes it non-empty, which is half of the test
                // LoginGSCommand_Finished uses to choose the cache path next time; the cache file
                // must also exist. Because this runs after both parses, an exception while parsing
                // leaves the previous value in place.
                PlayerPrefs.SetString("GameMetaData", Config.instance.GameEnvSetting.MetaDataVersion.ToString());
                PlayerPrefs.Save();

                DoAfterGameServerLogin();
            }
        }
        #endregion

        #region DoAfterGameServerLogin
        /// <summary>
        /// Last step of both game-data paths. The view is initialized before PhotonEngine, and only
        /// after Config holds the static tables and CharacterList.
        /// </summary>
        private void DoAfterGameServerLogin()
        {
            _view.Initialize();
            PhotonEngine.Instance.Initialize();
        }
        #endregion

        #region ParseCharacterData

        /// <summary>
        /// Rebuilds Config.instance.CharacterList from the game-server login content, then attaches
        /// equipped gear to each character by accountHeroId. Every equipped-gear row must name a
        /// hero from the first array: Find returns null otherwise, and the Add throws
        /// NullReferenceException.
        /// </summary>
        private void ParseCharacterData()
        {
            // A new list is created on every call, so characters from an earlier login are dropped
            // rather than merged.
            Config.instance.CharacterList = new List<Character>();

            JsonData accountHeroes = LitJsonUtil.GetArrayProperty(this.m_jLoingData, "accountHeros");
            // Cast<JsonData> lets the loop enumerate the LitJson array as typed elements. The six
            // values go to the Character constructor in the order shown.
            foreach (JsonData accountHero in accountHeroes.Cast<JsonData>())
            {
                Config.instance.CharacterList.Add(
                    new Character(
                        LitJsonUtil.GetIntProperty(accountHero, "accountHeroId")
                        , LitJsonUtil.GetIntProperty(accountHero, "heroId")
                        ,LitJsonUtil.GetIntProperty(accountHero, "faceId")
                        , LitJsonUtil.GetStringProperty(accountHero, "name")
                        , LitJsonUtil.GetIntProperty(accountHero, "tradition")
                        , LitJsonUtil.GetIntProperty(accountHero, "level")
                    )
                 );
            }
            JsonData accountHeroEquipedGears = LitJsonUtil.GetArrayProperty(m_jLoingData, "accountHeroEquipedGears");
            foreach (JsonData accountHeroEquipedGear in accountHeroEquipedGears.Cast<JsonData>())
            {
                // The predicate reads accountHeroId from the gear row for each character it
                // checks. For example, a row with accountHeroId 42 is attached to the character
                // whose CharacterAccountId is 42. If two characters share an id, Find returns the
                // first.
                Character character = Config.instance.CharacterList.Find(a => a.CharacterAccountId == LitJsonUtil.GetIntProperty(accountHeroEquipedGear, "accountHeroId"));
                character.EquippedHeroGearList.Add(new EquippedHeroGear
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
                });
            }
        }
        #endregion

        #region ParseGameData

        /// <summary>
        /// Turns WPDGameDatas into the Config.instance tables. Most sections build a new list and
        /// assign it, replacing the earlier one. Child rows are then attached to parents found by
        /// id, so parent sections must run before their children: traditions before heroLevels,
        /// heros before faces, continents before regions. Lookups without a null check need every
        /// child row to name an existing parent, or the following Add throws
        /// NullReferenceException. Optional single objects are null-checked, and when one is absent
        /// its Config field keeps its previous value.
        /// </summary>
        private void ParseGameData(WPDGameDatas gameData)
        {
            #region gameConfig
            // Copies the gameConfig fields into a new GameConfig, mostly one to one by name.
            // ChattingDelayTime is filled from chattingMinInterval, and ServerTime is parsed from
            // text rather than copied.
            Config.instance.GameConfig = new GameConfig
            {
                ElementalLevelWeightingFactor = gameData.gameConfig.elementalLevelWeightingFactor,
                DailyQuestRoundCount = gameData.gameConfig.dailyQuestRoundCount,
                SuppressionQuestRoundCount = gameData.gameConfig.suppressionQuestRoundCount,
                StoryDungeonEnterCount = gameData.gameConfig.storyDungeonEnterCount,
                StoryDungeonLimitTime = gameData.gameConfig.storyDungeonLimitTime,
                StoryDungeonRewardDuration = gameData.gameConfig.storyDungeonRewardDuration,
                ServerTime = DateTimeOffset.ParseExact(gameData.gameConfig.serverTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime,
                TrainingStartDelayTime = gameData.gameConfig.trainingStartDelayTime,
                TrainingTimeMaxAmount = gameData.gameConfig.trainingTimeMaxAmount,
                Training2xExpInterval = gameData.gameConfig.training2xExpInterval,
                Training2xExpGold = gameData.gameConfig.training2xExpGold,
                Training4xExpInterval = gameData.gameConfig.training4xExpInterval,
                Training4xExpUnOwnDia = gameData.gameConfig.training4xExpUnOwnDia,
                PickWarehouseSlotCount = gameData.gameConfig.pickWarehouseSlotCount,
                PickFreeInterval = gameData.gameConfig.pickFreeInterval,
                Pick1xUnOwnDia = gameData.gameConfig.pick1xUnOwnDia,
                Pick10xUnOwnDia = gameData.gameConfig.pick10xUnOwnDia,
                PickGear1xUnOwnDia = gameData.gameConfig.pickGear1xUnOwnDia,
                PickGear10xUnOwnDia = gameData.gameConfig.pickGear10xUnOwnDia,
                MaxFriendCount = gameData.gameConfig.maxFriendCount,
                MaxEnemyFriendCount = gameData.gameConfig.maxEnemyFriendCount,
                MaxBlockFriendCount = gameData.gameConfig.maxBlockFriendCount,
                TradeRequestDuration = gameData.gameConfig.tradeRequestDuration,
                TradeSlotCount = gameData.gameConfig.tradeSlotCount,
                MarketRegistLimitCount = gameData.gameConfig.marketRegistLimitCount,

                ResurrectionUnOwnDia = gameData.gameConfig.resurrectionUnOwnDia,
                DailyQuestRoundClearUnOwnDia = gameData.gameConfig.dailyQuestRoundClearUnOwnDia,
                DailyQuestStarGradeUpGold = gameData.gameConfig.dailyQuestStarGradeUpGold,
                DailyQuestClearUnOwnDiaPerRound = gameData.gameConfig.dailyQuestClearUnOwnDiaPerRound,
                SuppressionQuestRewardOwnDia = gameData.gameConfig.suppressionQuestRewardOwnDia,
                MaxDailyGoldBarUseCount = gameData.gameConfig.maxDailyGoldBarUseCount,
                PartyMemberMaxCount = gameData.gameConfig.partyMemberMaxCount,
                PartyRequestReceiveMaxCount = gameData.gameConfig.partyRequestReceiveMaxCount,
                SurroundingPartyMaxCount = gameData.gameConfig.surroundingPartyMaxCount,
                SurroundingUserMaxCount = gameData.gameConfig.surroundingUserMaxCount,
                PraiseTotalGoldExp = gameData.gameConfig.praiseTotalGoldExp,
                PraiseTotalGoldFame = gameData.gameConfig.praiseTotalGoldFame,
                PraiseUnOwnDiaExp = gameData.gameConfig.praiseUnOwnDiaExp,
                PraiseUnOwnDiaFame = gameData.gameConfig.praiseUnOwnDiaFame,
                FlyRequiredMainQuestId = gameData.gameConfig.flyRequiredMainQuestId,
                MountEnchantRequiredMainQuestId = gameData.gameConfig.mountEnchantRequiredMainQuestId,
                PraiseTotalGold = gameData.gameConfig.praiseTotalGold,
                PraiseUnOwnDia = gameData.gameConfig.praiseUnOwnDia,
                TownWaitingPkPointDecInterval = gameData.gameConfig.townWaitingPkPointDecInterval,
                TownWaitingPkPointDecAmount = gameData.gameConfig.townWaitingPkPointDecAmount,
                BeadInventorySlotCount = gameData.gameConfig.beadInventorySlotCount,
                BeadSocketCount = gameData.gameConfig.beadSocketCount,
                BeadMakeStepChangeUnOwnDia = gameData.gameConfig.beadMakeStepChangeUnOwnDia,
                PickPetWarehouseSlotCount = gameData.gameConfig.pickPetWarehouseSlotCount,
                PetInventorySlotCount = gameData.gameConfig.petInventorySlotCount,
                PetEquipSlotCount = gameData.gameConfig.petEquipSlotCount,
                PickPetFreeInterval = gameData.gameConfig.pickPetFreeInterval,
                PickPet1xUnOwnDia = gameData.gameConfig.pickPet1xUnOwnDia,
                PickPet10xUnOwnDia = gameData.gameConfig.pickPet10xUnOwnDia,
                GuildRequiredMainQuestId = gameData.gameConfig.guildRequiredMainQuestId,
                GuildExecutiveMemberCount = gameData.gameConfig.guildExecutiveMemberCount,
                GuildMemberMaxCount = gameData.gameConfig.guildMemberMaxCount,
                GuildMakeRequiredHeroLevel = gameData.gameConfig.guildMakeRequiredHeroLevel,
                GuildMakeRequiredOwnGold = gameData.gameConfig.guildMakeRequiredOwnGold,
                GuildBuffLevelMax = gameData.gameConfig.guildBuffLevelMax,
                MarketFeeRate = gameData.gameConfig.marketFeeRate,
                TakeoffMotionDuration = gameData.gameConfig.takeoffMotionDuration,
                HelpDisplayDuration = gameData.gameConfig.helpDisplayDuration,
                HelpDisplayInterval = gameData.gameConfig.helpDisplayInterval,
                PartyDungeonAdInterval = gameData.gameConfig.partyDungeonAdInterval,
                EssenceExchangeDuration = gameData.gameConfig.essenceExchangeDuration,
                EssenceExchangeRoundCount = gameData.gameConfig.essenceExchangeRoundCount,
                InventorySlotMaxCount = gameData.gameConfig.inventorySlotMaxCount,
                WarehouseSlotMaxCount = gameData.gameConfig.warehouseSlotMaxCount,
                MonsterReturnDistance = gameData.gameConfig.monsterReturnDistance,
                GuildJoinInterval = gameData.gameConfig.guildJoinInterval,
                GearRuneInheritGold = gameData.gameConfig.gearRuneInheritGold,
                GearRuneInheritGoldRate = gameData.gameConfig.gearRuneInheritGoldRate,
                GearRuneInheritUnOwnDia = gameData.gameConfig.gearRuneInheritUnOwnDia,
                GearComposeBlessRate1 = gameData.gameConfig.gearComposeBlessRate1,
                GearComposeBlessRate2 = gameData.gameConfig.gearComposeBlessRate2,
                GearComposeBlessRate3 = gameData.gameConfig.gearComposeBlessRate3,
                HeroHighLevelMinLevel = gameData.gameConfig.heroHighLevelMinLevel,
                FpRecoveryAmount = gameData.gameConfig.fpRecoveryAmount,
                FpRecoveryInterval = gameData.gameConfig.fpRecoveryInterval,
                NameRegex = gameData.gameConfig.nameRegex,
                GuildNameRegex = gameData.gameConfig.guildNameRegex,
                GuildBreakUpDelayTime = gameData.gameConfig.guildBreakUpDelayTime,
                GuildBreakUpInformInterval = gameData.gameConfig.guildBreakUpInformInterval,
                AutomaticHpPotionCoolTime = gameData.gameConfig.automaticHpPotionCoolTime,
                ManualHpPotionCoolTime = gameData.gameConfig.manualHpPotionCoolTime,
                PartyInvitationLifetime = gameData.gameConfig.partyInvitationLifetime,
                PartyInvitationPopupDisplayed = gameData.gameConfig.partyInvitationPopUpDisplayed,
                MarketPetSaleable = gameData.gameConfig.marketPetSaleable,
                LanguageChatEnabled = gameData.gameConfig.languageChatEnabled,
                AutoBattleBaseSetting = gameData.gameConfig.autoBattleBaseSetting,
                AutoQuestBaseSetting = gameData.gameConfig.autoQuestBaseSetting,
                BlessScrollEnabled = gameData.gameConfig.blessScrollEnabled,
                ChattingDelayTime = gameData.gameConfig.chattingMinInterval,
                MarketRegistLimitLevel = gameData.gameConfig.marketRegistLimitLevel,
                MarketPurchaseLimitLevel = gameData.gameConfig.marketPurchaseLimitLevel,
                AutoBattleConditionEnabled = gameData.gameConfig.autoBattleConditionEnabled,
                SpecialPackagePopupHeroLevel = gameData.gameConfig.specialPackagePopupHeroLevel,
                SpecialPackagePopupVipLevel = gameData.gameConfig.specialPackagePopupVipLevel,
                AutoCounterAttackTraceDistance = gameData.gameConfig.autoCounterAttackTraceDistance,
                MarketMoneyType = gameData.gameConfig.marketMoneyType,
                HeroAdvanceActivationLevel = gameData.gameConfig.heroAdvanceActivationLevel
            };
            // Set after the initializer, right after ServerTime is parsed. It stores Unity's
            // seconds-since-start reading taken at the same point, so the two values can be used
            // as a pair.
            Config.instance.GameConfig.RealtimeSinceStartup = Time.realtimeSinceStartup;
            #endregion

            #region attrs
            // Attributes are copied in array order. No id index is built here, so any lookup by
            // attrId has to search the list.
            List<Attr> attrs = new List<Attr>();
            for (int i = 0; i < gameData.attrs.Length; i++)
            {
                attrs.Add(new Attr(gameData.attrs[i].attrId, gameData.attrs[i].name, gameData.attrs[i].nameKey, gameData.attrs[i].weightingFactor));
            }
            Config.instance.AttrList = attrs;
            #endregion

            #region itemTypes
            // Item types in array order, each with its daily use limit. The list replaces
            // Config.instance.ItemTypeList as a whole.
            List<ItemType> itemTypes = new List<ItemType>();
            for (int i = 0; i < gameData.itemTypes.Length; i++)
            {
                itemTypes.Add(new ItemType(gameData.itemTypes[i].itemType, gameData.itemTypes[i].name, gameData.itemTypes[i].nameKey, gameData.itemTypes[i].dailyUseMaxCount));
            }
            Config.instance.ItemTypeList = itemTypes;
            #endregion

            #region items
            // Builds the full item catalogue in array order, passing the row's fields to the Item
            // constructor. Fields with cs_ and ru_ prefixes are passed through unchanged.
            List<Item> items = new List<Item>();
            for (int i = 0; i < gameData.items.Length; i++)
            {
                items.Add(new Item(gameData.items[i].itemId, gameData.items[i].itemType, gameData.items[i].name, gameData.items[i].nameKey, gameData.items[i].description, gameData.items[i].descriptionKey, gameData.items[i].saleable, gameData.items[i].sellingPrice, gameData.items[i].cs_requiredHeroLevel,
                                                            gameData.items[i].elemental, gameData.items[i].ru_grade, gameData.items[i].ru_attrId, gameData.items[i].ru_attrValue,
                                                            gameData.items[i].multipleUsable, gameData.items[i].usable, gameData.items[i].value1, gameData.items[i].value2, gameData.items[i].value3, gameData.items[i].grade, gameData.items[i].maxQuantity, gameData.items[i].manualUseEnabled)
                           );
            }
            Config.instance.ItemList = items;
            #endregion

            #region traditions

            // These three arrays are indexed by the tradition value itself, not by row position,
            // so tradition values must lie in 0..Length-1. Three rows with traditions 0, 1 and 2
            // fill every slot. Rows numbered 1, 2 and 3 throw IndexOutOfRangeException at 3. Rows
            // 0, 0 and 2 leave slot 1 at zero, and the second 0 overwrites the first.
            int[] nStatPoints = new int[gameData.traditions.Length];
            int[] nRequiredGolds = new int[gameData.traditions.Length];
            int[] nRequiredMagicPowders = new int[gameData.traditions.Length];

            Config.instance.TraditionList = new List<Tradition>();
            for (int i = 0; i < gameData.traditions.Length; i++)
            {
                int nTradition = gameData.traditions[i].tradition;
                int nStatPoint = gameData.traditions[i].statPoint;
                int nRequiredGold = gameData.traditions[i].requiredGold;
                int nRequiredMagicPowder = gameData.traditions[i].requiredMagicPowder;

                nStatPoints[nTradition] = nStatPoint;
                nRequiredGolds[nTradition] = nRequiredGold;
                nRequiredMagicPowders[nTradition] = nRequiredMagicPowder;

                // Besides the array copies, each tradition becomes a Tradition object in
                // TraditionList. The traditionBuffs pass much further down finds these objects by
                // TraditionId.
                Config.instance.TraditionList.Add(
                    new Tradition(nTradition
                                , nStatPoint
                                , nRequiredGold
                                , nRequiredMagicPowder
                                , gameData.traditions[i].trainingRewardExpInterval, gameData.traditions[i].trainingRewardExp
                                , gameData.traditions[i].statPointResetUnOwnDia, gameData.traditions[i].marbleStatLimit, gameData.traditions[i].maxFP
                                , gameData.traditions[i].trainingRewardStarEssenseInterval, gameData.traditions[i].trainingRewardStarEssense
                                , gameData.traditions[i].trainingRewardRestoreHpInterval, gameData.traditions[i].trainingRewardRestoreHp
                                , gameData.traditions[i].petEquipSlotCount, gameData.traditions[i].arenaRewardExp, gameData.traditions[i].arenaRewardAchievePoint, gameData.traditions[i].gouthanMineMineralExp
                                , gameData.traditions[i].beadSocketCount)
                    );
            }
            #endregion

            #region heroLevels

            // Each hero level takes StatPoint, RequiredGold and RequiredMagicPowder from the
            // tradition arrays above, using its own tradition value. For example, a level row with
            // tradition 2 receives nStatPoints[2]. A tradition value with no row gives zeros, and
            // one at or beyond the array length throws.
            Config.instance.CharacterLevelList = new List<CharacterLevel>();
            for (int i = 0; i < gameData.heroLevels.Length; i++)
            {
                int nTradition = gameData.heroLevels[i].tradition;

                Config.instance.CharacterLevelList.Add(
                    new CharacterLevel
                    {
                        CharacterId = gameData.heroLevels[i].heroId,
                        Trandition = nTradition,
                        Level = gameData.heroLevels[i].level,
                        RequiredLevelUpExp = gameData.heroLevels[i].requiredLevelUpExp,
                        MaxHp = gameData.heroLevels[i].maxHp,
                        MaxMp = gameData.heroLevels[i].maxMp,
                        HpRecovery = gameData.heroLevels[i].hpRecovery,
                        MpRecovery = gameData.heroLevels[i].mpRecovery,
                        PhysicalOffense = gameData.heroLevels[i].physicalOffense,
                        MagicalOffense = gameData.heroLevels[i].magicalOffense,
                        PhysicalDefense = gameData.heroLevels[i].physicalDefense,
                        MagicalDefense = gameData.heroLevels[i].magicalDefense,
                        Accuracy = gameData.heroLevels[i].accuracy,
                        Dodge = gameData.heroLevels[i].dodge,
                        Critical = gameData.heroLevels[i].critical,
                        Block = gameData.heroLevels[i].block,
                        AttackSpeed = gameData.heroLevels[i].attackSpeed,
                        MoveSpeed = gameData.heroLevels[i].moveSpeed,
                        StatPoint = nStatPoints[nTradition],
                        RequiredGold = nRequiredGolds[nTradition],
                        RequiredMagicPowder = nRequiredMagicPowders[nTradition],
                        RecommendBattlePower = gameData.heroLevels[i].recommendBattlePower
                    }
                );
            }
            #endregion

            #region heros

            // Default characters come from the heros array. The local list is the same object
            // assigned to Config, so faces added below show up in
            // Config.instance.DefaultCharacterList.
            List<DefaultCharacter> defaultCharacters = new List<DefaultCharacter>();
            for (int i = 0; i < gameData.heros.Length; i++)
            {
                defaultCharacters.Add(new DefaultCharacter(gameData.heros[i].heroId, gameData.heros[i].name, gameData.heros[i].nameKey, gameData.heros[i].description, gameData.heros[i].descriptionKey, gameData.heros[i].attackRange, gameData.heros[i].hitRange, 
                                                          gameData.heros[i].statStrength, gameData.heros[i].statAgility, gameData.heros[i].statStamina, gameData.heros[i].statIntelligence, gameData.heros[i].parentHeroId
                                                          , gameData.heros[i].viewScale)
                );
            }
            Config.instance.DefaultCharacterList = defaultCharacters;
            #endregion

            #region faces
            for (int i = 0; i < gameData.faces.Length; i++)
            {
                // Each face goes to the first default character whose CharacterId equals the
                // face's heroId. A heroId with no hero makes Find return null and the Add throw.
                DefaultCharacter defaultCharacter = defaultCharacters.Find(a => a.CharacterId == gameData.faces[i].heroId);
                defaultCharacter.FaceList.Add(new Face
                {
                    FaceId = gameData.faces[i].faceId,
                    Name = gameData.faces[i].name,
                    NameKey = gameData.faces[i].nameKey
                });
            }
            #endregion

            #region gearTypes 

            // Gear types with their enchant switches and material item id. The list replaces
            // GearTypeList as a whole.
            List<GearType> gearTypes = new List<GearType>();
            for (int i = 0; i < gameData.gearTypes.Length; i++)
            {
                gearTypes.Add(new GearType(gameData.gearTypes[i].gearType, gameData.gearTypes[i].category, gameData.gearTypes[i].name, gameData.gearTypes[i].nameKey, gameData.gearTypes[i].attrEnchantMaterialItemId, gameData.gearTypes[i].attrEnchantEnabled, gameData.gearTypes[i].runeEnchantEnabled));
            }
            Config.instance.GearTypeList = gearTypes;
            #endregion 

            #region gearAttrs
            // gearAttrs is built here but assigned to Config only after gearOptionAttrs. The two
            // assignments are independent, so their order does not change the result.
            List<GearAttr> gearAttrs = new List<GearAttr>();
            for (int i = 0; i < gameData.gearAttrs.Length; i++)
            {
                gearAttrs.Add(new GearAttr { GearId = gameData.gearAttrs[i].gearId, Type = gameData.gearAttrs[i].type, AttrId = gameData.gearAttrs[i].attrId, MinValue = gameData.gearAttrs[i].minValue, MaxValue = gameData.gearAttrs[i].maxValue });
            }
            #endregion

            #region gearOptionAttrs
            List<GearOptionAttr> gearOptionAttrs = new List<GearOptionAttr>();
            for (int i = 0; i < gameData.gearOptionAttrs.Length; i++)
            {
                // The (int) cast narrows ultimateNormalEnchantMaxValue. If the source value is
                // floating-point, the fraction is dropped, so 7.9 becomes 7.
                gearOptionAttrs.Add(new GearOptionAttr { GearId = gameData.gearOptionAttrs[i].gearId, Grade = gameData.gearOptionAttrs[i].grade, AttrId = gameData.gearOptionAttrs[i].attrId, MinValue = gameData.gearOptionAttrs[i].minValue, MaxValue = gameData.gearOptionAttrs[i].maxValue, UltimateNormalEnchantMaxValue = (int)gameData.gearOptionAttrs[i].ultimateNormalEnchantMaxValue });
            }
            Config.instance.GearOptionAttrList = gearOptionAttrs;
            #endregion 

            Config.instance.GearAttrList = gearAttrs;

            #region gearTiers

            // The Config list is created empty and filled in place, so GearTierList already points
            // at the new list while the rows are being added.
            Config.instance.GearTierList = new List<GearTier>();

            for (int i = 0; i < gameData.gearTiers.Length; i++)
            {
                Config.instance.GearTierList.Add(new GearTier(gameData.gearTiers[i].tier, gameData.gearTiers[i].maxElementalLevel, gameData.gearTiers[i].attrEnchantEnabled));
            }

            #endregion

            #region gears

            // GearList is the parent for gearGradeDisassembleResults, gearGrades,
            // gearSkillDegreeSteps and gearAttrEnchantLevelAttrs. All of these are parsed later
            // and searched by GearId.
            List<Gear> gears = new List<Gear>();
            for (int i = 0; i < gameData.gears.Length; i++)
            {
                gears.Add(new Gear(gameData.gears[i].gearId, gameData.gears[i].name, gameData.gears[i].nameKey, gameData.gears[i].description, gameData.gears[i].descriptionKey
                                , gameData.gears[i].gearType, gameData.gears[i].heroId, gameData.gears[i].tier, gameData.gears[i].requiredHeroLevel, gameData.gears[i].twoHand
                                , gameData.gears[i].attackMotionCount, gameData.gears[i].attackRange, gameData.gears[i].minSocketCount, gameData.gears[i].maxSocketCount, gameData.gears[i].nextTierGearId
                                , gameData.gears[i].requiredStrength, gameData.gears[i].requiredAgility, gameData.gears[i].requiredIntelligence, gameData.gears[i].requiredStamina
                                , gameData.gears[i].isUltimateGear, gameData.gears[i].ultimateComposeResultGearId1, gameData.gears[i].ultimateComposeResultGearId2)
                    );
            }
            Config.instance.GearList = gears;
            #endregion

            #region grades

            // Grades with their maximum gear attribute enchant level and rune enchant switch, in
            // array order.
            List<Grade> grades = new List<Grade>();
            for (int i = 0; i < gameData.grades.Length; i++)
            {
                grades.Add(new Grade(gameData.grades[i].grade, gameData.grades[i].name, gameData.grades[i].nameKey, gameData.grades[i].maxGearAttrEnchantLevel, gameData.grades[i].runeEnchantEnabled));
            }
            Config.instance.GradeList = grades;
            #endregion

            #region elementals

            // Elementals in array order. Gears and monsters keep elemental ids rather than
            // references to these objects.
            List<Elemental> elementals = new List<Elemental>();
            for (int i = 0; i < gameData.elementals.Length; i++)
            {
                elementals.Add(new Elemental(gameData.elementals[i].elemental, gameData.elementals[i].name, gameData.elementals[i].nameKey));
            }
            Config.instance.ElementalList = elementals;
            #endregion

            #region fames
            // FameList is assigned before the buff loop because that loop searches
            // Config.instance.FameList, not the local list. Both names refer to the same object.
            List<Fame> fames = new List<Fame>();
            for (int i = 0; i < gameData.fames.Length; i++)
            {
                fames.Add(new Fame(gameData.fames[i].fameId, gameData.fames[i].point, gameData.fames[i].title, gameData.fames[i].titleKey));
            }
            Config.instance.FameList = fames;

            #region fameBuffs
            for (int i = 0; i < gameData.fameBuffs.Length; i++)
            {
                int nFameId = gameData.fameBuffs[i].fameId;
                // Each buff row goes to the first Fame with that FameId. A fameId with no Fame
                // throws at the Add.
                Fame fame = Config.instance.FameList.Find(a => a.FameId == nFameId);
                fame.FameBuffList.Add(new FameBuff(nFameId, gameData.fameBuffs[i].attrId, gameData.fameBuffs[i].value));
            }
            #endregion
            #endregion

            #region achieves
            // Achievements are per hero, built from heroAchieves. The same achieveId can appear
            // once for each hero.
            List<Achieve> achieves = new List<Achieve>();
            for (int i = 0; i < gameData.heroAchieves.Length; i++)
            {
                achieves.Add(new Achieve(gameData.heroAchieves[i].heroId, gameData.heroAchieves[i].achieveId, gameData.heroAchieves[i].title, gameData.heroAchieves[i].titleKey, gameData.heroAchieves[i].point));
            }
            Config.instance.AchieveList = achieves;

            #region heroAchieveBuffs
            for (int i = 0; i < gameData.heroAchieveBuffs.Length; i++)
            {
                int nHeroId = gameData.heroAchieveBuffs[i].heroId;
                int nAcheveId = gameData.heroAchieveBuffs[i].achieveId;
                // Buffs match on both achieveId and heroId, so achievement 5 for hero 1 and
                // achievement 5 for hero 2 are separate parents. A pair with no achievement throws
                // at the Add.
                Achieve achieve = Config.instance.AchieveList.Find(a => (a.AchieveId == nAcheveId && a.CharacterId == nHeroId));
                achieve.AchieveBuffList.Add(new AchieveBuff(nHeroId, nAcheveId, gameData.heroAchieveBuffs[i].attrId, gameData.heroAchieveBuffs[i].value));
            }
            #endregion
            #endregion

            #region gearDisassembleResults
            // Disassemble results are kept flat with their grade and tier. They are not attached
            // to gears, unlike gearGradeDisassembleResults further down.
            List<GearDisassembleResult> gearDisassembleResults = new List<GearDisassembleResult>();
            for (int i = 0; i < gameData.gearDisassembleResults.Length; i++)
            {
                gearDisassembleResults.Add(new GearDisassembleResult { GradeId = gameData.gearDisassembleResults[i].grade, Tier = gameData.gearDisassembleResults[i].tier, AcquireItemId = gameData.gearDisassembleResults[i].acquireItemId, AcquireRate = gameData.gearDisassembleResults[i].acquireRate, MinAmount = gameData.gearDisassembleResults[i].minAmount, MaxAmount = gameData.gearDisassembleResults[i].maxAmount });
            }

            Config.instance.GearDisassembleResultList = gearDisassembleResults;
            #endregion

            #region recipes, jewelRecipes, shineOrichalcumRecipe
            // Rune, jewel and shine orichalcum recipes are merged into one RecipeList, each source
            // with its own leading constant 2, 3 or 4. ShineOrichalcumRecipe objects go into the
            // same List<Recipe>, which compiles only because that class derives from Recipe.
            List<Recipe> recipes = new List<Recipe>();
            for (int i = 0; i < gameData.runeRecipes.Length; i++)
            {
                recipes.Add(new Recipe(2, gameData.runeRecipes[i].itemId, gameData.runeRecipes[i].requiredGold, gameData.runeRecipes[i].runePieceId, gameData.runeRecipes[i].count));
            }
            for (int i = 0; i < gameData.jewelRecipes.Length; i++)
            {
                recipes.Add(new Recipe(3, gameData.jewelRecipes[i].itemId, gameData.jewelRecipes[i].requiredGold, gameData.jewelRecipes[i].jewelPieceId, gameData.jewelRecipes[i].count));
            }
            for (int i = 0; i < gameData.shineOrichalcumRecipes.Length; i++)
            {
                recipes.Add(new ShineOrichalcumRecipe(4, gameData.shineOrichalcumRecipes[i].itemId, gameData.shineOrichalcumRecipes[i].requiredGold, gameData.shineOrichalcumRecipes[i].orichalcumId, gameData.shineOrichalcumRecipes[i].orichalcumCount, gameData.shineOrichalcumRecipes[i].moonstoneId, gameData.shineOrichalcumRecipes[i].moonstoneCount));
            }
            Config.instance.RecipeList = recipes;
            #endregion

            #region heroSkills

            List<HeroSkill> heroSkills = new List<HeroSkill>();

            for (int i = 0; i < gameData.heroSkills.Length; i++)
            {
                // A skill gets an AbnormalState only when abnormalStateId is greater than 0. For 0
                // or a negative id the skill receives null, and the as_ fields of that row are
                // ignored.
                AbnormalState abnormalState = null;

                int nAbnormalStateId = gameData.heroSkills[i].abnormalStateId;
                if (nAbnormalStateId > 0)
                {
                    // as_value1 is narrowed to int for the AbnormalState, while the HeroSkill
                    // below receives the same field without conversion.
                    abnormalState = new AbnormalState(nAbnormalStateId, gameData.heroSkills[i].as_type, gameData.heroSkills[i].as_isCasterOverlap, gameData.heroSkills[i].as_isOtherOverlap, gameData.heroSkills[i].as_buffType
                                                    , gameData.heroSkills[i].as_factor, gameData.heroSkills[i].as_factorPerLevel, gameData.heroSkills[i].as_duration, gameData.heroSkills[i].as_hitCount
                                                    , gameData.heroSkills[i].as_effect, gameData.heroSkills[i].as_effectHeight, gameData.heroSkills[i].as_sound
                                                    , gameData.heroSkills[i].as_resetEnabled, (int)gameData.heroSkills[i].as_value1);
                }

                heroSkills.Add(new HeroSkill(gameData.heroSkills[i].heroSkillId, gameData.heroSkills[i].heroId, gameData.heroSkills[i].name, gameData.heroSkills[i].nameKey, gameData.heroSkills[i].description, gameData.heroSkills[i].descriptionKey
                                            , gameData.heroSkills[i].requiredHeroLevel, gameData.heroSkills[i].range, gameData.heroSkills[i].castRange, gameData.heroSkills[i].mp
                                            , gameData.heroSkills[i].mpPerLevel, gameData.heroSkills[i].coolTime, gameData.heroSkills[i].skillType, gameData.heroSkills[i].anchorType
                                            , gameData.heroSkills[i].areaType, gameData.heroSkills[i].hitTarget, gameData.heroSkills[i].radius, gameData.heroSkills[i].angle
                                            , gameData.heroSkills[i].width, gameData.heroSkills[i].height, gameData.heroSkills[i].factor, gameData.heroSkills[i].factorPerLevel
                                            , gameData.heroSkills[i].duration, gameData.heroSkills[i].hitCount, gameData.heroSkills[i].hitDelay, gameData.heroSkills[i].projectileEffect
                                            , gameData.heroSkills[i].projectileRange, gameData.heroSkills[i].projectileSpeed, gameData.heroSkills[i].castEffect, gameData.heroSkills[i].skillEffect, gameData.heroSkills[i].hitEffect
                                            , gameData.heroSkills[i].hitEffectHeight, gameData.heroSkills[i].castSound, gameData.heroSkills[i].hitSound, gameData.heroSkills[i].damaged, abnormalState,
                                             gameData.heroSkills[i].areaDistance, gameData.heroSkills[i].as_value1, gameData.heroSkills[i].requiredAllSkillLevel, gameData.heroSkills[i].isUltimateSkill, gameData.heroSkills[i].usable));
            }
            Config.instance.HeroSkillList = heroSkills;
            #endregion

            #region continents, Regions, Portals
            // ContinentList is the parent for regions, portals, NPCs, monster positions,
            // monster-book buffs, boss rewards and spawn schedules, story dungeons and essence
            // exchange rounds. All of these are parsed later against
            // Config.instance.ContinentList.
            List<Continent> continents = new List<Continent>();
            for (int i = 0; i < gameData.continents.Length; i++)
            {
                continents.Add(new Continent(gameData.continents[i].continentId, gameData.continents[i].continentType, gameData.continents[i].name, gameData.continents[i].nameKey, gameData.continents[i].startXPosition, gameData.continents[i].startYPosition, gameData.continents[i].startZPosition
                                                , gameData.continents[i].enterRequiredMainChapterId, gameData.continents[i].locationId, gameData.continents[i].minLevel, gameData.continents[i].maxLevel, gameData.continents[i].bossMonsterId
                                                , gameData.continents[i].spawnXPosition, gameData.continents[i].spawnYPosition, gameData.continents[i].spawnZPosition, gameData.continents[i].bossMoveRadius
                                                , gameData.continents[i].recommendPower, gameData.continents[i].bossTargetingInterval, gameData.continents[i].pkEnabled, gameData.continents[i].essenceExchangeResetUnOwnDia
                                                , gameData.continents[i].townRevivalContinentType));
            }
            Config.instance.ContinentList = continents;

            #region regions
            for (int i = 0; i < gameData.regions.Length; i++)
            {
                int nContinentId = gameData.regions[i].continentId;
                // Each region goes to the first continent with its continentId. A row naming an
                // unknown continent makes the Add throw NullReferenceException.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.RegionList.Add(new ContinentRegion(gameData.regions[i].regionId, nContinentId, gameData.regions[i].name, gameData.regions[i].nameKey, gameData.regions[i].startXPosition, gameData.regions[i].startYPosition, gameData.regions[i].startZPosition));
            }
            #endregion
            #region portals
            for (int i = 0; i < gameData.portals.Length; i++)
            {
                int nContinentId = gameData.portals[i].continentId;
                // Portals follow the same rule, and the continentId is also passed into each
                // Portal. linkedPortalId is stored as a number, not resolved to another Portal
                // here.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.PortalList.Add(new Portal(gameData.portals[i].portalId, gameData.portals[i].name, gameData.portals[i].nameKey, gameData.portals[i].continentId, gameData.portals[i].startXPosition, gameData.portals[i].startYPosition, gameData.portals[i].startZPosition, gameData.portals[i].linkedPortalId));
            }
            #endregion

            #region Npcs
            for (int i = 0; i < gameData.npcs.Length; i++)
            {
                int nContinentId = gameData.npcs[i].continentId;
                // NPCs attach to their continent by id, with position and y rotation. An unknown
                // continent id throws at the Add.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.NpcList.Add(new Npc(gameData.npcs[i].npcId, gameData.npcs[i].name, gameData.npcs[i].nameKey, gameData.npcs[i].description, gameData.npcs[i].descriptionKey, nContinentId, gameData.npcs[i].xPosition, gameData.npcs[i].yPosition, gameData.npcs[i].zPosition, gameData.npcs[i].yRotation));
            }
            #endregion
            #endregion

            #region mainChapters

            // ChapterList must be assigned before the buff loop, which searches
            // Config.instance.ChapterList.
            List<Chapter> chapters = new List<Chapter>();
            for (int i = 0; i < gameData.mainChapters.Length; i++)
            {
                chapters.Add(new Chapter(gameData.mainChapters[i].chapterId, gameData.mainChapters[i].name, gameData.mainChapters[i].nameKey, gameData.mainChapters[i].description, gameData.mainChapters[i].descriptionKey, gameData.mainChapters[i].mainQuestCount, gameData.mainChapters[i].buffName, gameData.mainChapters[i].buffNameKey));
            }
            Config.instance.ChapterList = chapters;
            for (int i = 0; i < gameData.mainChapterBuffs.Length; i++)
            {
                int nChapterId = gameData.mainChapterBuffs[i].chapterId;
                // Chapter buffs attach to the first chapter with a matching ChapterId. A missing
                // chapter throws at the Add.
                Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == nChapterId);
                chapter.ChapterBuffList.Add(new ChapterBuff(nChapterId, gameData.mainChapterBuffs[i].attrId, gameData.mainChapterBuffs[i].value));
            }
            #endregion mainChapters

            #region monsters

            // MonsterList is the target of the monster-skill pass further down, which matches
            // monsters on MonsterSkillId.
            List<Monster> monsters = new List<Monster>();
            for (int i = 0; i < gameData.monsters.Length; i++)
            {
                monsters.Add(new Monster(gameData.monsters[i].monsterId, gameData.monsters[i].level, gameData.monsters[i].scale, gameData.monsters[i].monsterCharacterId, gameData.monsters[i].name, gameData.monsters[i].nameKey, gameData.monsters[i].maxHp, gameData.monsters[i].hpRecovery
                                      , gameData.monsters[i].physicalOffense, gameData.monsters[i].magicalOffense, gameData.monsters[i].physicalDefense, gameData.monsters[i].magicalDefense
                                      , gameData.monsters[i].accuracy, gameData.monsters[i].dodge, gameData.monsters[i].critical, gameData.monsters[i].block
                                      , gameData.monsters[i].attackSpeed, gameData.monsters[i].moveSpeed, gameData.monsters[i].attackRange, gameData.monsters[i].hitRange, gameData.monsters[i].hpPerHit
                                      , gameData.monsters[i].addDamage, gameData.monsters[i].damageReduction, gameData.monsters[i].damageReflex
                                      , gameData.monsters[i].elemental, gameData.monsters[i].elementalLevel, gameData.monsters[i].visibilityDistance
                                      , gameData.monsters[i].monsterSkillId, gameData.monsters[i].knockBackImmune, gameData.monsters[i].activityRange));
            }
            Config.instance.MonsterList = monsters;
            #endregion

            #region gearEnchantRecipes, gearEnchantLevelInheritRecipes, gearElementalEnchantRecipes, 
            //        gearElementalChangeRecipes, gearElementalLevelInheritRecipes, gearComposeRecipes, gearTranscendRecipes
            List<GearEnchantRecipe> gearEnchantRecipes = new List<GearEnchantRecipe>();
            // This and the six recipe tables after it are flat copies in array order, each
            // replacing its Config list. None of them is linked to gears here. Lookups by enchant
            // level, elemental level, tier or grade are left to whoever reads the lists.
            for (int i = 0; i < gameData.gearEnchantRecipes.Length; i++)
            {

                gearEnchantRecipes.Add(new GearEnchantRecipe(gameData.gearEnchantRecipes[i].enchantLevel, gameData.gearEnchantRecipes[i].gold
                                    , gameData.gearEnchantRecipes[i].orichalcumId, gameData.gearEnchantRecipes[i].orichalcumCount
                                    , gameData.gearEnchantRecipes[i].successRate, gameData.gearEnchantRecipes[i].material1ItemId, gameData.gearEnchantRecipes[i].material1ItemCount
                                    , gameData.gearEnchantRecipes[i].material2ItemId, gameData.gearEnchantRecipes[i].material2ItemCount
                                    , gameData.gearEnchantRecipes[i].protectionScrollCount)
                );
            }
            Config.instance.GearEnchantRecipeList = gearEnchantRecipes;

            List<GearEnchantLevelInheritRecipe> gearEnchantLevelInheritRecipes = new List<GearEnchantLevelInheritRecipe>();
            for (int i = 0; i < gameData.gearEnchantLevelInheritRecipes.Length; i++)
            {

                gearEnchantLevelInheritRecipes.Add(new GearEnchantLevelInheritRecipe(gameData.gearEnchantLevelInheritRecipes[i].enchantLevel
                                                            , gameData.gearEnchantLevelInheritRecipes[i].gold, gameData.gearEnchantLevelInheritRecipes[i].goldRate
                                                            , gameData.gearEnchantLevelInheritRecipes[i].unOwnDia)
                    );
            }
            Config.instance.GearEnchantLevelInheritRecipeList = gearEnchantLevelInheritRecipes;

            List<GearElementalEnchantRecipe> gearElementalEnchantRecipes = new List<GearElementalEnchantRecipe>();
            for (int i = 0; i < gameData.gearElementalEnchantRecipes.Length; i++)
            {

                gearElementalEnchantRecipes.Add(new GearElementalEnchantRecipe(gameData.gearElementalEnchantRecipes[i].elementalLevel, gameData.gearElementalEnchantRecipes[i].gold, gameData.gearElementalEnchantRecipes[i].cardCount, gameData.gearElementalEnchantRecipes[i].successRate)
                     );
            }
            Config.instance.GearElementalEnchantRecipeList = gearElementalEnchantRecipes;


            List<GearElementalChangeRecipe> gearElementalChangeRecipes = new List<GearElementalChangeRecipe>();
            for (int i = 0; i < gameData.gearElementalChangeRecipes.Length; i++)
            {

                gearElementalChangeRecipes.Add(new GearElementalChangeRecipe(gameData.gearElementalChangeRecipes[i].elementalLevel, gameData.gearElementalChangeRecipes[i].dia));
            }
            Config.instance.GearElementalChangeRecipeList = gearElementalChangeRecipes;

            List<GearElementalLevelInheritRecipe> gearElementalLevelInheritRecipes = new List<GearElementalLevelInheritRecipe>();
            for (int i = 0; i < gameData.gearElementalLevelInheritRecipes.Length; i++)
            {

                gearElementalLevelInheritRecipes.Add(new GearElementalLevelInheritRecipe(gameData.gearElementalLevelInheritRecipes[i].elementalLevel, gameData.gearElementalLevelInheritRecipes[i].gold));
            }
            Config.instance.GearElementalLevelInheritRecipeList = gearElementalLevelInheritRecipes;

            List<GearComposeRecipe> gearComposeRecipes = new List<GearComposeRecipe>();
            for (int i = 0; i < gameData.gearComposeRecipes.Length; i++)
            {

                gearComposeRecipes.Add(new GearComposeRecipe(gameData.gearComposeRecipes[i].tier, gameData.gearComposeRecipes[i].magicPowder));
            }
            Config.instance.GearComposeRecipeList = gearComposeRecipes;

            // Transcend recipes carry grade, gold, shine orichalcum and jewel costs and a success
            // rate. The list is assigned after the loop, so Config sees it only when it is
            // complete.
            List<GearTranscendRecipe> gearTranscendRecipes = new List<GearTranscendRecipe>();
            for (int i = 0; i < gameData.gearTranscendRecipes.Length; i++)
            {

                gearTranscendRecipes.Add(new GearTranscendRecipe(gameData.gearTranscendRecipes[i].grade, gameData.gearTranscendRecipes[i].gold
                                                        , gameData.gearTranscendRecipes[i].shineOrichalcumId, gameData.gearTranscendRecipes[i].shineOrichalcumCount
                                                        , gameData.gearTranscendRecipes[i].jewelId, gameData.gearTranscendRecipes[i].jewelCount
                                                        , gameData.gearTranscendRecipes[i].successRate)
                    );
            }
            Config.instance.GearTranscendRecipeList = gearTranscendRecipes;

            
            #endregion

            #region ContinentMonsters
            for (int i = 0; i < gameData.continentMonsterPositions.Length; i++)
            {
                int nContinentId = gameData.continentMonsterPositions[i].continentId;
                // Monster spawn positions attach to continents by id. Each ContinentMonster keeps
                // the monsterCharacterId and a name and level of its own, not a reference into
                // MonsterList.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.ContinentMonsterList.Add(new ContinentMonster(nContinentId, gameData.continentMonsterPositions[i].monsterCharacterId, gameData.continentMonsterPositions[i].xPosition, gameData.continentMonsterPositions[i].yPosition, gameData.continentMonsterPositions[i].zPosition, gameData.continentMonsterPositions[i].name, gameData.continentMonsterPositions[i].nameKey, gameData.continentMonsterPositions[i].level, gameData.continentMonsterPositions[i].type));
            }
            #endregion

            #region inventorySlotExtendRecipes, warehouseSlotExtendRecipes
            // Inventory and warehouse extension recipes are separate flat lists of slot number,
            // cost and required time.
            List<InventorySlotExtendRecipe> inventorySlotExtendRecipes = new List<InventorySlotExtendRecipe>();
            for (int i = 0; i < gameData.inventorySlotExtendRecipes.Length; i++)
            {
                inventorySlotExtendRecipes.Add(new InventorySlotExtendRecipe(gameData.inventorySlotExtendRecipes[i].slotNo, gameData.inventorySlotExtendRecipes[i].unOwnDia, gameData.inventorySlotExtendRecipes[i].requiredTime));
            }

            Config.instance.InventorySlotExtendRecipeList = inventorySlotExtendRecipes;

            List<WarehouseSlotExtendRecipe> warehouseSlotExtendRecipes = new List<WarehouseSlotExtendRecipe>();
            for (int i = 0; i < gameData.warehouseSlotExtendRecipes.Length; i++)
            {
                warehouseSlotExtendRecipes.Add(new WarehouseSlotExtendRecipe(gameData.warehouseSlotExtendRecipes[i].slotNo, gameData.warehouseSlotExtendRecipes[i].unOwnDia, gameData.warehouseSlotExtendRecipes[i].requiredTime));
            }

            Config.instance.WarehouseSlotExtendRecipeList = warehouseSlotExtendRecipes;
            #endregion

            #region gearEnchantLevelAttrs
            // Enchant level attributes stay in a flat list keyed by gearId, enchantLevel and
            // attrId. They are not attached to the Gear objects.
            List<GearEnchantLevelAttr> gearEnchantLevelAttrList = new List<GearEnchantLevelAttr>();
            for (int i = 0; i < gameData.gearEnchantLevelAttrs.Length; i++)
            {
                gearEnchantLevelAttrList.Add(new GearEnchantLevelAttr(gameData.gearEnchantLevelAttrs[i].gearId, gameData.gearEnchantLevelAttrs[i].enchantLevel, gameData.gearEnchantLevelAttrs[i].attrId, gameData.gearEnchantLevelAttrs[i].value));
            }

            Config.instance.GearEnchantLevelAttrList = gearEnchantLevelAttrList;
            #endregion

            #region gearElementalLevels
            // Elemental level values in array order, keyed by elementalLevel.
            List<GearElementalLevel> gearElementalLevelList = new List<GearElementalLevel>();
            for (int i = 0; i < gameData.gearElementalLevels.Length; i++)
            {
                gearElementalLevelList.Add(new GearElementalLevel(gameData.gearElementalLevels[i].elementalLevel, gameData.gearElementalLevels[i].value));
            }

            Config.instance.GearElementalLevelList = gearElementalLevelList;
            #endregion

            #region achieveMasters
            // Achievement master entries, flat. They are not linked to the per-hero Achieve
            // objects built earlier.
            List<AchieveMaster> achieveMasterList = new List<AchieveMaster>();
            for (int i = 0; i < gameData.achieveMasters.Length; i++)
            {
                achieveMasterList.Add(new AchieveMaster(gameData.achieveMasters[i].achieveMasterId, gameData.achieveMasters[i].name, gameData.achieveMasters[i].nameKey));
            }

            Config.instance.AchieveMasterList = achieveMasterList;
            #endregion

            #region monsterBookContinentBuffs
            for (int i = 0; i < gameData.monsterBookContinentBuffs.Length; i++)
            {
                int nContinentId = gameData.monsterBookContinentBuffs[i].continentId;
                // Monster-book buffs attach to continents by id. An unknown continent throws at
                // the Add.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.MonsterBookContinentBuffList.Add(new MonsterBookContinentBuff(nContinentId, gameData.monsterBookContinentBuffs[i].attrId, gameData.monsterBookContinentBuffs[i].value));
            }
            #endregion

            #region traditionBuffs
            for (int i = 0; i < gameData.traditionBuffs.Length; i++)
            {
                int nTradition = gameData.traditionBuffs[i].tradition;
                // Buffs match on TraditionId in TraditionList, not on the index arrays used for
                // hero levels. Each buff also keeps its heroId, so one tradition can hold buffs
                // for several heroes.
                Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == nTradition);
                tradition.TraditionBuffList.Add(new TraditionBuff(gameData.traditionBuffs[i].heroId, nTradition, gameData.traditionBuffs[i].attrId, gameData.traditionBuffs[i].value));
            }
            #endregion  

            #region monsterSkills
            for (int i = 0; i < gameData.monsterSkills.Length; i++)
            {
                int nMonsterSkillId = gameData.monsterSkills[i].monsterSkillId;
                // One skill row is copied to every monster whose MonsterSkillId matches, through
                // FindAll. For example, three monsters sharing skill 7 each get their own
                // MonsterSkill object. A skill id no monster uses adds nothing and does not throw.
                List<Monster> monsters1 = Config.instance.MonsterList.FindAll(a => a.MonsterSkillId == nMonsterSkillId);
                for (int j = 0; j < monsters1.Count; j++)
                {
                    monsters1[j].MonsterSkillList.Add(new MonsterSkill(nMonsterSkillId, gameData.monsterSkills[i].description, gameData.monsterSkills[i].range, gameData.monsterSkills[i].castRange, gameData.monsterSkills[i].coolTime
                                                                    , gameData.monsterSkills[i].skillType, gameData.monsterSkills[i].anchorType, gameData.monsterSkills[i].areaType, gameData.monsterSkills[i].hitTarget, gameData.monsterSkills[i].radius, gameData.monsterSkills[i].angle
                                                                    , gameData.monsterSkills[i].width, gameData.monsterSkills[i].height, gameData.monsterSkills[i].factor, gameData.monsterSkills[i].duration, gameData.monsterSkills[i].hitCount
                                                                    , gameData.monsterSkills[i].hitDelay, gameData.monsterSkills[i].projectileEffect, gameData.monsterSkills[i].projectileRange, gameData.monsterSkills[i].projectileSpeed
                                                                    , gameData.monsterSkills[i].castEffect, gameData.monsterSkills[i].skillEffect, gameData.monsterSkills[i].hitEffect, gameData.monsterSkills[i].hitEffectHeight, gameData.monsterSkills[i].castSound, gameData.monsterSkills[i].hitSound, gameData.monsterSkills[i].areaDistance));
                }
            }
            #endregion

            #region vipLevels
            // VIP levels are created in array order. The buff and reward passes below search this
            // list by VipLevel.
            Config.instance.VIPLevelList = new List<VIPLevel>();

            for (int i = 0; i < gameData.vipLevels.Length; i++)
            {

                Config.instance.VIPLevelList.Add(
                                                new VIPLevel(gameData.vipLevels[i].vipLevel, gameData.vipLevels[i].requiredTotalVipPoint, gameData.vipLevels[i].rewardMagicPowder
                                                            , gameData.vipLevels[i].teleportEnabled
                                                            , gameData.vipLevels[i].remoteWarehouseEnabled, gameData.vipLevels[i].dailyQuestCompleteEnabled
                                                            , gameData.vipLevels[i].fieldOfHonorWaitingTimeRemoved, gameData.vipLevels[i].additionalEnchantSuccessRate
                                                            , gameData.vipLevels[i].resurrectionCount, gameData.vipLevels[i].additionalUseGoldCount
                                                            , gameData.vipLevels[i].additionalActivePoint, gameData.vipLevels[i].fieldOfHonorBuyLimitCount
                                                            , gameData.vipLevels[i].training2xExpEnabled, gameData.vipLevels[i].training4xExpEnabled
                                                            , gameData.vipLevels[i].additionalTombEnterCount
                                                            , gameData.vipLevels[i].additionalTradeShipEnterCount
                                                            , gameData.vipLevels[i].additionalExchangeGoldCount
                                                            , gameData.vipLevels[i].additionalExchangeOwnGoldCount
                                                            , gameData.vipLevels[i].additionalExchangeDiaCount
                                                            , gameData.vipLevels[i].additionalExchangeOwnDiaCount
                                                            , gameData.vipLevels[i].vipBossDungeonEnabled
                                                            , gameData.vipLevels[i].vipGoldDungeonEnabled
                                                            , true
                                                            , gameData.vipLevels[i].rewardStarEssence
                                                            , gameData.vipLevels[i].remotePotionShopEnabled)
                    );
            }
            #endregion

            #region vipLevelBuffs
            for (int i = 0; i < gameData.vipLevelBuffs.Length; i++)
            {
                int nVipLevel = gameData.vipLevelBuffs[i].vipLevel;
                // VIP buffs attach to the first level with the matching VipLevel. A level number
                // with no row throws at the Add.
                VIPLevel vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == nVipLevel);
                vipLevel.VipLevelBuffList.Add(new VipLevelBuff(nVipLevel, gameData.vipLevelBuffs[i].attrId, gameData.vipLevelBuffs[i].value));
            }

            #endregion vipLevelBuffs

            #region vipLevelRewards
            for (int i = 0; i < gameData.vipLevelRewards.Length; i++)
            {
                int nVipLevel = gameData.vipLevelRewards[i].vipLevel;
                // VIP rewards attach the same way and keep item and pet ids side by side, so one
                // reward row can name either.
                VIPLevel vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == nVipLevel);
                vipLevel.VipLevelRewardList.Add(new VipLevelReward(nVipLevel, gameData.vipLevelRewards[i].rewardNo, gameData.vipLevelRewards[i].type, gameData.vipLevelRewards[i].itemId
                                                                , gameData.vipLevelRewards[i].count, gameData.vipLevelRewards[i].petId, gameData.vipLevelRewards[i].petInstanceId));
            }
            #endregion 

            #region statWeightingFactors
            // Each weighting factor value is narrowed to int before it is stored.
            Config.instance.StatWeightingFactorList = new List<StatWeightingFactor>();
            for (int i = 0; i < gameData.statWeightingFactors.Length; i++)
            {
                Config.instance.StatWeightingFactorList.Add(new StatWeightingFactor(gameData.statWeightingFactors[i].statId, gameData.statWeightingFactors[i].heroId, gameData.statWeightingFactors[i].attrId, (int)gameData.statWeightingFactors[i].value));
            }
            #endregion

            #region equippedGearEnchantSets
            // Enchant sets are created first, then their buffs are attached by SetId. An unknown
            // set id throws at the Add.
            Config.instance.EquippedGearEnchantSetList = new List<EquippedGearEnchantSet>();
            for (int i = 0; i < gameData.equippedGearEnchantSets.Length; i++)
            {
                Config.instance.EquippedGearEnchantSetList.Add(new EquippedGearEnchantSet(gameData.equippedGearEnchantSets[i].setId, gameData.equippedGearEnchantSets[i].enchantLevel, gameData.equippedGearEnchantSets[i].count));
            }

            for (int i = 0; i < gameData.equippedGearEnchantSetBuffs.Length; i++)
            {
                int nSetId = gameData.equippedGearEnchantSetBuffs[i].setId;
                EquippedGearEnchantSet equippedGearEnchantSet = Config.instance.EquippedGearEnchantSetList.Find(a => a.SetId == nSetId);
                equippedGearEnchantSet.EquippedGearEnchantSetBuffList.Add(new EquippedGearEnchantSetBuff(nSetId, gameData.equippedGearEnchantSetBuffs[i].attrId, gameData.equippedGearEnchantSetBuffs[i].value));
            }
            #endregion

            #region equippedGearGradeSets
            // Grade sets follow the same two-pass pattern as enchant sets, including the blessed
            // flag, with buffs attached by SetId.
            Config.instance.EquippedGearGradeSetList = new List<EquippedGearGradeSet>();
            for (int i = 0; i < gameData.equippedGearGradeSets.Length; i++)
            {
                Config.instance.EquippedGearGradeSetList.Add(new EquippedGearGradeSet(gameData.equippedGearGradeSets[i].setId, gameData.equippedGearGradeSets[i].grade
                                                                                    , gameData.equippedGearGradeSets[i].count
                                                                                    , gameData.equippedGearGradeSets[i].blessed));
            }

            for (int i = 0; i < gameData.equippedGearGradeSetBuffs.Length; i++)
            {
                int nSetId = gameData.equippedGearGradeSetBuffs[i].setId;
                EquippedGearGradeSet equippedGearGradeSet = Config.instance.EquippedGearGradeSetList.Find(a => a.SetId == nSetId);
                equippedGearGradeSet.EquippedGearGradeSetBuffList.Add(new EquippedGearGradeSetBuff(nSetId, gameData.equippedGearGradeSetBuffs[i].attrId, gameData.equippedGearGradeSetBuffs[i].value));
            }

            #endregion

            #region cursedDock, cursedDockClearGrade, cursedDockWayPoint, cursedDockNpc, cursedDockAvailableReward
            WPDCursedDock objCursedDock = gameData.cursedDock;
            // Optional section: with no cursedDock the whole block is skipped and
            // Config.instance.CursedDock keeps its previous value. When it is present,
            // cursedDockNpc is read without a check, so it must be present too. Clear grades, way
            // points and rewards are appended to the new object's lists.
            if(objCursedDock != null)
            {
                Config.instance.CursedDock = new CursedDock(objCursedDock.requiredMainQuestId, objCursedDock.enterCount, objCursedDock.maxMemberCount, objCursedDock.startDelayTime, objCursedDock.limitTime, objCursedDock.rewardDuration, objCursedDock.exp
                                            , objCursedDock.ownGold, objCursedDock.startXPosition, objCursedDock.startYPosition, objCursedDock.startZPosition, objCursedDock.startRadius
                                            , objCursedDock.endXPosition, objCursedDock.endYPosition, objCursedDock.endZPosition, objCursedDock.locationId, objCursedDock.requiredMountTier
                                            , objCursedDock.rewardPick2UnOwnDia, objCursedDock.rewardPick3UnOwnDia, objCursedDock.rewardPick4UnOwnDia
                                            , objCursedDock.rewardPickAllUnOwnDia);

                WPDCursedDockNpc objCursedDockNpc = gameData.cursedDockNpc;
                Config.instance.CursedDock.CursedDockNpc = new CursedDockNpc(objCursedDockNpc.name, objCursedDockNpc.nameKey, objCursedDockNpc.level, objCursedDockNpc.maxHp, objCursedDockNpc.physicalDefense, objCursedDockNpc.magicalDefense, objCursedDockNpc.dodge, objCursedDockNpc.moveSpeed);

                WPDCursedDockClearGrade[] arrcursedDockClearGrade = gameData.cursedDockClearGrades;
                for (int i = 0; i < gameData.cursedDockClearGrades.Length; i++)
                {
                    Config.instance.CursedDock.CursedDockClearGradeList.Add(new CursedDockClearGrade(gameData.cursedDockClearGrades[i].clearGradeId, gameData.cursedDockClearGrades[i].npcRemainHpRate, gameData.cursedDockClearGrades[i].rewardRate));
                }

                for (int i = 0; i < gameData.cursedDockWayPoints.Length; i++)
                {
                    Config.instance.CursedDock.CursedDockWayPointList.Add(new CursedDockWayPoint(gameData.cursedDockWayPoints[i].wayPointNo, gameData.cursedDockWayPoints[i].xPosition
                                                                            , gameData.cursedDockWayPoints[i].yPosition, gameData.cursedDockWayPoints[i].zPosition));
                }

                for (int i = 0; i < gameData.cursedDockAvailableRewards.Length; i++)
                {
                    Config.instance.CursedDock.CursedDockAvailableRewardList.Add(new CursedDockAvailableReward(gameData.cursedDockAvailableRewards[i].rewardNo, gameData.cursedDockAvailableRewards[i].itemId));
                }
            }
            #endregion

            #region marketCategories
            // Market categories are copied flat with depth, group and sub-category group. No tree
            // is built here.
            Config.instance.MarketCategoryList = new List<MarketCategory>();

            for (int i = 0; i < gameData.marketCategories.Length; i++)
            {
                Config.instance.MarketCategoryList.Add(new MarketCategory(gameData.marketCategories[i].categoryId, gameData.marketCategories[i].depth, gameData.marketCategories[i].group, gameData.marketCategories[i].name
                                                                        , gameData.marketCategories[i].nameKey, gameData.marketCategories[i].subCategoryGroup));

            }
            #endregion

            #region locations
            // Locations with their money-buff switch, in array order.
            Config.instance.LocationList = new List<Location>();

            for (int i = 0; i < gameData.locations.Length; i++)
            {
                Config.instance.LocationList.Add(new Location(gameData.locations[i].locationId, gameData.locations[i].name, gameData.locations[i].nameKey, gameData.locations[i].moneyBuffEnabled));

            }
            #endregion

            #region gouthanMine, GouthanMineMineral, GouthanMineMineralArrange, GouthanMineEventSchedule

            // Not null-checked, unlike cursedDock: gouthanMine must be present or this constructor
            // call throws. Minerals, arrangements and event schedules are then appended to the new
            // object.
            WPDGouthanMine objGouthanMine = gameData.gouthanMine;
            Config.instance.GouthanMine = new GouthanMine(objGouthanMine.requiredMainQuestId, objGouthanMine.miningCount, objGouthanMine.startXPosition, objGouthanMine.startYPosition,
                                                         objGouthanMine.startZPosition, objGouthanMine.startRadius, objGouthanMine.safezoneXPosition, objGouthanMine.safezoneYPosition,
                                                         objGouthanMine.safezoneZPosition, objGouthanMine.safezoneRadius, objGouthanMine.locationId, objGouthanMine.pkEnabled);

            for (int i = 0; i < gameData.gouthanMineMinerals.Length; i++)
            {
                Config.instance.GouthanMine.GouthanMineMineralList.Add(new GouthanMineMineral(gameData.gouthanMineMinerals[i].mineralId, gameData.gouthanMineMinerals[i].name, gameData.gouthanMineMinerals[i].nameKey, gameData.gouthanMineMinerals[i].type, gameData.gouthanMineMinerals[i].size,
                                                                                gameData.gouthanMineMinerals[i].ownGold, gameData.gouthanMineMinerals[i].magicPowder, gameData.gouthanMineMinerals[i].ownDia, gameData.gouthanMineMinerals[i].miningDuration, gameData.gouthanMineMinerals[i].regenDuration
                                                                                , gameData.gouthanMineMinerals[i].miningRange));
            }

            for (int i = 0; i < gameData.gouthanMineMineralArranges.Length; i++)
            {
                Config.instance.GouthanMine.GouthanMineMineralArrangeList.Add(new GouthanMineMineralArrange(gameData.gouthanMineMineralArranges[i].mineId, gameData.gouthanMineMineralArranges[i].arrangeId
                                                                                    , gameData.gouthanMineMineralArranges[i].mineralId, gameData.gouthanMineMineralArranges[i].xPosition, gameData.gouthanMineMineralArranges[i].yPosition
                                                                                    , gameData.gouthanMineMineralArranges[i].zPosition, gameData.gouthanMineMineralArranges[i].xRotation, gameData.gouthanMineMineralArranges[i].yRotation
                                                                                    , gameData.gouthanMineMineralArranges[i].zRotation));
            }

            for (int i = 0; i < gameData.gouthanMineEventSchedules.Length; i++)
            {
                Config.instance.GouthanMine.GouthanMineEventScheduleList.Add(new GouthanMineEventSchedule(gameData.gouthanMineEventSchedules[i].scheduleId, gameData.gouthanMineEventSchedules[i].startTime
                                                                                , gameData.gouthanMineEventSchedules[i].endTime, gameData.gouthanMineEventSchedules[i].rewardFactor));
            }
            #endregion

            #region systemMessages
            // System messages with their apply type, replacing the earlier list.
            Config.instance.SystemMessageList = new List<SystemMessage>();

            for (int i = 0; i < gameData.systemMessages.Length; i++)
            {
                Config.instance.SystemMessageList.Add(new SystemMessage(gameData.systemMessages[i].messageId, gameData.systemMessages[i].description, gameData.systemMessages[i].descriptionKey,
                                                                        gameData.systemMessages[i].applyType));

            }
            #endregion

            #region menuActivations
            // Menu activations keep the main quest that unlocks them. No sorting is applied, so
            // the list keeps array order.
            Config.instance.MenuActivationList = new List<MenuActivation>();

            for (int i = 0; i < gameData.menuActivations.Length; i++)
            {
                Config.instance.MenuActivationList.Add(new MenuActivation(gameData.menuActivations[i].activationNo, gameData.menuActivations[i].requiredMainQuestId, gameData.menuActivations[i].iconId, gameData.menuActivations[i].menuType,
                                                                        gameData.menuActivations[i].description, gameData.menuActivations[i].descriptionKey, gameData.menuActivations[i].displayType,
                                                                        gameData.menuActivations[i].title, gameData.menuActivations[i].titleKey));

            }
            #endregion

            #region growthEntries, heroLevelGrowthEntries
            // Growth entries and, below, per-level growth values are separate lists joined only by
            // entryId.
            Config.instance.GrowthEntryList = new List<GrowthEntry>();

            for (int i = 0; i < gameData.growthEntries.Length; i++)
            {
                Config.instance.GrowthEntryList.Add(new GrowthEntry(gameData.growthEntries[i].entryId, gameData.growthEntries[i].description, gameData.growthEntries[i].descriptionKey, gameData.growthEntries[i].isAdvancedEntry));
            }
            #endregion

            #region heroLevelGrowthEntries
            Config.instance.HeroLevelGrowthEntryList = new List<HeroLevelGrowthEntry>();

            for (int i = 0; i < gameData.heroLevelGrowthEntries.Length; i++)
            {
                Config.instance.HeroLevelGrowthEntryList.Add(new HeroLevelGrowthEntry(gameData.heroLevelGrowthEntries[i].level, gameData.heroLevelGrowthEntries[i].entryId, gameData.heroLevelGrowthEntries[i].value));
            }
            #endregion

            #region heroSetGears
            // Set gear rows list hero, tier, gear, grade and enchant level as plain numbers.
            Config.instance.HeroSetGearList = new List<HeroSetGear>();

            for (int i = 0; i < gameData.heroSetGears.Length; i++)
            {
                Config.instance.HeroSetGearList.Add(new HeroSetGear(gameData.heroSetGears[i].heroId, gameData.heroSetGears[i].tier, gameData.heroSetGears[i].gearId, gameData.heroSetGears[i].grade, gameData.heroSetGears[i].enchantLevel));
            }
            #endregion

            #region moneyBuffs, moneyBufAttrs
            Config.instance.MoneyBuffList = new List<MoneyBuff>();

            for (int i = 0; i < gameData.moneyBuffs.Length; i++)
            {
                Config.instance.MoneyBuffList.Add(new MoneyBuff(gameData.moneyBuffs[i].buffId, gameData.moneyBuffs[i].name, gameData.moneyBuffs[i].nameKey, gameData.moneyBuffs[i].duration, gameData.moneyBuffs[i].moneyType, gameData.moneyBuffs[i].price));
            }

            for (int i = 0; i < gameData.moneyBuffAttrs.Length; i++)
            {
                int nBuffId = gameData.moneyBuffAttrs[i].buffId;
                // Money-buff attributes attach to the first buff with the same BuffId. An unknown
                // id throws at the Add.
                MoneyBuff moneyBuff = Config.instance.MoneyBuffList.Find(a => a.BuffId == nBuffId);
                moneyBuff.MoneyBuffAttrList.Add(new MoneyBuffAttr(nBuffId, gameData.moneyBuffAttrs[i].attrId, gameData.moneyBuffAttrs[i].value));
            }
            #endregion

            #region dailyQuestRewards, DailyQuestRewardItems, dailyQuestRoundRewards, dailyQuestRoundRewardItems, suppressionQuestRoundRewards
            // Five independent flat lists. Reward item rows keep a rewardItemGroupId and are not
            // linked to the reward rows here.
            Config.instance.DailyQuestRewardList = new List<DailyQuestReward>();

            for (int i = 0; i < gameData.dailyQuestRewards.Length; i++)
            {
                Config.instance.DailyQuestRewardList.Add(new DailyQuestReward(gameData.dailyQuestRewards[i].rewardId, gameData.dailyQuestRewards[i].exp));
            }
            Config.instance.DailyQuestRewardItemList = new List<DailyQuestRewardItem>();

            for (int i = 0; i < gameData.dailyQuestRewardItems.Length; i++)
            {
                Config.instance.DailyQuestRewardItemList.Add(new DailyQuestRewardItem(gameData.dailyQuestRewardItems[i].rewardItemGroupId, gameData.dailyQuestRewardItems[i].itemId, gameData.dailyQuestRewardItems[i].count));
            }

            Config.instance.DailyQuestRoundRewardList = new List<DailyQuestRoundReward>();

            for (int i = 0; i < gameData.dailyQuestRoundRewards.Length; i++)
            {
                Config.instance.DailyQuestRoundRewardList.Add(new DailyQuestRoundReward(gameData.dailyQuestRoundRewards[i].rewardId, gameData.dailyQuestRoundRewards[i].exp, gameData.dailyQuestRoundRewards[i].starEssense));
            }

            Config.instance.DailyQuestRoundRewardItemList = new List<DailyQuestRoundRewardItem>();

            for (int i = 0; i < gameData.dailyQuestRoundRewardItems.Length; i++)
            {
                Config.instance.DailyQuestRoundRewardItemList.Add(new DailyQuestRoundRewardItem(gameData.dailyQuestRoundRewardItems[i].rewardItemGroupId, gameData.dailyQuestRoundRewardItems[i].itemId, gameData.dailyQuestRoundRewardItems[i].count));
            }

            Config.instance.SuppressionQuestRoundRewardList = new List<SuppressionQuestRoundReward>();
            for (int i = 0; i < gameData.suppressionQuestRoundRewards.Length; i++)
            {
                Config.instance.SuppressionQuestRoundRewardList.Add(new SuppressionQuestRoundReward(gameData.suppressionQuestRoundRewards[i].rewardId, gameData.suppressionQuestRoundRewards[i].ownDia, gameData.suppressionQuestRoundRewards[i].exp));
            }
            #endregion

            #region marbleRecipe
            // marbleRecipe is required: a null value throws here, and the later sections are then
            // never reached.
            WPDMarbleRecipe objmarbleRecipe = gameData.marbleRecipe;
            Config.instance.MarbleRecipe = new MarbleRecipe(objmarbleRecipe.requiredGold, objmarbleRecipe.marblePieceId, objmarbleRecipe.marblePieceCount, objmarbleRecipe.questionPieceId, objmarbleRecipe.questionPieceCount, objmarbleRecipe.successRate);
            #endregion

            #region pets, petLevels, petPhase

            // Pet phases and pets are separate lists. Pets keep a phaseId and are not attached to
            // phases.
            Config.instance.PetPhaseList = new List<PetPhase>();
            for (int i = 0; i < gameData.petPhases.Length; i++)
            {
                Config.instance.PetPhaseList.Add(new PetPhase(gameData.petPhases[i].phaseId));
            }
            Config.instance.PetList = new List<Pet>();
            for (int i = 0; i < gameData.pets.Length; i++)
            {
                Config.instance.PetList.Add(new Pet(gameData.pets[i].petId, gameData.pets[i].name, gameData.pets[i].nameKey, gameData.pets[i].phaseId, gameData.pets[i].heroId, gameData.pets[i].requiredHeroLevel, gameData.pets[i].ridable, gameData.pets[i].viewScale, gameData.pets[i].advanceViewScale)
                );
            }

            for (int i = 0; i < gameData.petLevels.Length; i++)
            {
                int nPetId = gameData.petLevels[i].petId;
                // Pet levels attach to the first pet with the matching PetId. An unknown id throws
                // at the Add.
                Pet pet = Config.instance.PetList.Find(a => a.PetId == nPetId);
                pet.PetLevelList.Add(new PetLevel(nPetId, gameData.petLevels[i].level, gameData.petLevels[i].requiredHeart, gameData.petLevels[i].physicalOffense
                                                , gameData.petLevels[i].magicalOffense, gameData.petLevels[i].physicalDefense, gameData.petLevels[i].magicalDefense
                                                , gameData.petLevels[i].accuracy, gameData.petLevels[i].maxHp, gameData.petLevels[i].moveSpeed, gameData.petLevels[i].dodge
                                                , gameData.petLevels[i].addDamage, gameData.petLevels[i].hpPerHit, gameData.petLevels[i].hpAmp, gameData.petLevels[i].disassembleHeart
                                                , gameData.petLevels[i].qualityDisassembleUnOwnDia, gameData.petLevels[i].qualityDisassembleHeart));
            }

            #endregion

            #region fieldOfHonor, fieldOfHonorRankingReward, fieldOfHonorRankingRewardItem
            // fieldOfHonor is read without a null check, so it must be present. Ranking rewards
            // are then added to the new FOH object.
            WPDFieldOfHonor objFoh = gameData.fieldOfHonor;
            Config.instance.FOH = new FieldOfHonor(objFoh.requiredMainQuestId, objFoh.freeChallengeCount, objFoh.additionalChallengeUnOwnDia, objFoh.waitingTimeResetUnOwnDia, objFoh.waitingTime, objFoh.startDelayTime, objFoh.limitTime
                                , objFoh.rewardDuration, objFoh.rankingRewardInterval, objFoh.sceneName, objFoh.startXPosition, objFoh.startYPosition, objFoh.startZPosition, objFoh.targetXPosition
                                , objFoh.targetYPosition, objFoh.targetZPosition, objFoh.locationId);

            for (int i = 0; i < gameData.fieldOfHonorRankingRewards.Length; i++)
            {
                Config.instance.FOH.FieldOfHonorRankingRewardList.Add(new FieldOfHonorRankingReward(gameData.fieldOfHonorRankingRewards[i].minRank, gameData.fieldOfHonorRankingRewards[i].maxRank, gameData.fieldOfHonorRankingRewards[i].exp));
            }
            for (int i = 0; i < gameData.fieldOfHonorRankingRewardItems.Length; i++)
            {
                int nMinRank = gameData.fieldOfHonorRankingRewardItems[i].minRank;
                int nMaxRank = gameData.fieldOfHonorRankingRewardItems[i].maxRank;
                // Items attach to the reward whose MinRank and MaxRank both match. For example, an
                // item row for ranks 1 to 10 does not attach to a reward for ranks 1 to 5, and a
                // missing range throws at the Add.
                FieldOfHonorRankingReward fohRankingReward = Config.instance.FOH.FieldOfHonorRankingRewardList.Find(a => a.MinRank == nMinRank && a.MaxRank == nMaxRank);
                fohRankingReward.FieldOfHonorRankingRewardItemList.Add(new FieldOfHonorRankingRewardItem(nMinRank, nMaxRank, gameData.fieldOfHonorRankingRewardItems[i].itemId, gameData.fieldOfHonorRankingRewardItems[i].itemCount));
            }
            #endregion

            #region abyssTower, abyssTowerFloor
            WPDAbyssTower objAbyssTower = gameData.abyssTower;
            // abyssTower is also required. Floors are appended in array order with their clear and
            // sweep rewards.
            Config.instance.AbyssTower = new AbyssTower(objAbyssTower.requiredMainQuestId, objAbyssTower.startDelayTime, objAbyssTower.limitTime, objAbyssTower.locationId);

            for (int i = 0; i < gameData.abyssTowerFloors.Length; i++)
            {
                Config.instance.AbyssTower.AbyssTowerFloorList.Add(new AbyssTowerFloor(gameData.abyssTowerFloors[i].floor, gameData.abyssTowerFloors[i].sceneName
                                            , gameData.abyssTowerFloors[i].clearOwnGold, gameData.abyssTowerFloors[i].clearStarEssense, gameData.abyssTowerFloors[i].sweepOwnGold, gameData.abyssTowerFloors[i].sweepStarEssense
                                            , gameData.abyssTowerFloors[i].startXPosition, gameData.abyssTowerFloors[i].startYPosition, gameData.abyssTowerFloors[i].startZPosition
                                            , gameData.abyssTowerFloors[i].spawnXPosition, gameData.abyssTowerFloors[i].spawnYPosition, gameData.abyssTowerFloors[i].spawnZPosition
                                            , gameData.abyssTowerFloors[i].spawnRadius, gameData.abyssTowerFloors[i].clearItemId, gameData.abyssTowerFloors[i].clearItemCount
                                            , gameData.abyssTowerFloors[i].sweepItemId, gameData.abyssTowerFloors[i].sweepItemCount, gameData.abyssTowerFloors[i].recommendPower));
            }
            #endregion 

            #region arena, arenaWinnerBuff, arenaAvailableReward
            WPDArena objArena = gameData.arena;
            // arena is required. Winner buffs, available rewards and open schedules are appended
            // to the new Arena.
            Config.instance.Arena = new Arena(objArena.requiredMainQuestId
                                                , objArena.recommendPower
                                                , objArena.sceneName
                                                , objArena.startXPosition, objArena.startYPosition, objArena.startZPosition
                                                , objArena.startDelayTime, objArena.limitTime
                                                , objArena.maxMemberCount
                                                , objArena.pointPerKill, objArena.winnerPoint, objArena.winnerBuffDuration
                                                , objArena.locationId, objArena.teleportConsumeFp, objArena.maxPlayCount, objArena.requiredMountTier
                                                , objArena.resurrectionInvincibleTime);

            for (int i = 0; i < gameData.arenaWinnerBuffs.Length; i++)
            {
                Config.instance.Arena.ArenaWinnerBuffList.Add(new ArenaWinnerBuff(gameData.arenaWinnerBuffs[i].attrId, gameData.arenaWinnerBuffs[i].value));
            }

            for (int i = 0; i < gameData.arenaAvailableRewards.Length; i++)
            {
                // itemId is narrowed to int for ArenaAvailableReward. The team, job and guild
                // battlefield rewards below do the same.
                Config.instance.Arena.ArenaAvailableRewardList.Add(new ArenaAvailableReward(gameData.arenaAvailableRewards[i].rewardNo, (int)gameData.arenaAvailableRewards[i].itemId));
            }

            for (int i = 0; i < gameData.arenaOpenSchedules.Length; i++)
            {
                Config.instance.Arena.OpenScheduleList.Add(new OpenSchedule(gameData.arenaOpenSchedules[i].scheduleId, gameData.arenaOpenSchedules[i].openTime));
            }
            #endregion

            #region teamBattlefield, TeamBattlefieldAvailableReward
            WPDTeamBattlefield objTeamBattlefield = gameData.teamBattlefield;
            // Optional: when teamBattlefield is null, the TeamBattlefield field and its rewards
            // are left as they were.
            if(objTeamBattlefield != null)
            {
                Config.instance.TeamBattlefield = new TeamBattlefield(objTeamBattlefield.requiredMainQuestId
                                                , objTeamBattlefield.requiredMountTier
                                                , objTeamBattlefield.recommendPower
                                                , objTeamBattlefield.sceneName
                                                , objTeamBattlefield.startXPosition, objTeamBattlefield.startYPosition, objTeamBattlefield.startZPosition, objTeamBattlefield.startRadius
                                                , objTeamBattlefield.startDelayTime, objTeamBattlefield.limitTime, objTeamBattlefield.openTime
                                                , objTeamBattlefield.maxMemberCount, objTeamBattlefield.maxMemberCountPerTeam
                                                , objTeamBattlefield.pointPerKill, objTeamBattlefield.rewardDuration, objTeamBattlefield.maxPlayCount
                                                , objTeamBattlefield.locationId, objTeamBattlefield.battleDelayTime, objTeamBattlefield.resurrectionInvincibleTime, objTeamBattlefield.winPoint);

                for (int i = 0; i < gameData.teamBattlefieldAvailableRewards.Length; i++)
                {
                    Config.instance.TeamBattlefield.TeamBattlefieldAvailableRewardList.Add(new TeamBattlefieldAvailableReward(gameData.teamBattlefieldAvailableRewards[i].rewardNo, (int)gameData.teamBattlefieldAvailableRewards[i].itemId));
                }
            }
            #endregion

            #region jobBattlefield, jobBattlefieldTargetMonster, JobBattlefieldAvailableReward, jobBattlefieldWinnerBuff

            WPDJobBattlefield objJobBattlefield = gameData.jobBattlefield;
            // Optional like teamBattlefield. When it is present, rewards and winner buffs go into
            // the new object's lists.
            if(objJobBattlefield != null)
            {
                Config.instance.JobBattlefield = new JobBattlefield(objJobBattlefield.requiredMainQuestId
                                                , objJobBattlefield.requiredMountTier
                                                , objJobBattlefield.recommendPower
                                                , objJobBattlefield.sceneName
                                                , objJobBattlefield.startXPosition, objJobBattlefield.startYPosition, objJobBattlefield.startZPosition, objJobBattlefield.startRadius
                                                , objJobBattlefield.startDelayTime, objJobBattlefield.limitTime, objJobBattlefield.openTime
                                                , objJobBattlefield.maxMemberCount, objJobBattlefield.maxMemberCountPerJob
                                                , objJobBattlefield.pointPerKill, objJobBattlefield.rewardDuration, objJobBattlefield.maxPlayCount
                                                , objJobBattlefield.locationId);

                for(int i = 0; i < gameData.jobBattlefieldAvailableRewards.Length; i++)
                {
                    Config.instance.JobBattlefield.JobBattlefieldAvailableRewardList.Add(new JobBattlefieldAvailableReward(gameData.jobBattlefieldAvailableRewards[i].rewardNo, (int)gameData.jobBattlefieldAvailableRewards[i].itemId));
                }

                for(int i = 0; i < gameData.jobBattlefieldWinnerBuffs.Length; i++)
                {
                    Config.instance.JobBattlefield.JobBattlefieldWinnerBuffList.Add(new JobBattlefieldWinnerBuff(gameData.jobBattlefieldWinnerBuffs[i].attrId, gameData.jobBattlefieldWinnerBuffs[i].value));
                }
            }
            #endregion

            #region guildBattlefield, GuildBattlefieldAvailableReward, guildBattlefieldWinnerBuff

            WPDGuildBattlefield objGuildBattlefield = gameData.guildBattlefield;
            // Optional guild battlefield, handled the same way as the job battlefield.
            if(objGuildBattlefield != null)
            {
                Config.instance.GuildBattlefield = new GuildBattlefield(objGuildBattlefield.requiredMainQuestId
                                                , objGuildBattlefield.requiredMountTier
                                                , objGuildBattlefield.recommendPower
                                                , objGuildBattlefield.sceneName
                                                , objGuildBattlefield.startXPosition, objGuildBattlefield.startYPosition, objGuildBattlefield.startZPosition, objGuildBattlefield.startRadius
                                                , objGuildBattlefield.startDelayTime, objGuildBattlefield.limitTime, objGuildBattlefield.openTime
                                                , objGuildBattlefield.maxMemberCount, objGuildBattlefield.maxMemberCountPerGuild
                                                , objGuildBattlefield.pointPerKill, objGuildBattlefield.rewardDuration, objGuildBattlefield.maxPlayCount
                                                , objGuildBattlefield.locationId, objGuildBattlefield.resurrectionInvincibleTime);

                for(int i = 0; i < gameData.guildBattlefieldAvailableRewards.Length; i++)
                {
                    Config.instance.GuildBattlefield.GuildBattlefieldAvailableRewardList.Add(new GuildBattlefieldAvailableReward(gameData.guildBattlefieldAvailableRewards[i].rewardNo, (int)gameData.guildBattlefieldAvailableRewards[i].itemId));
                }

                for(int i = 0; i < gameData.guildBattlefieldWinnerBuffs.Length; i++)
                {
                    Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList.Add(new GuildBattlefieldWinnerBuff(gameData.guildBattlefieldWinnerBuffs[i].attrId, gameData.guildBattlefieldWinnerBuffs[i].value));
                }
            }
            #endregion

            #region linkPlaces
            // Link places keep a continentId but are kept in their own list, not attached to
            // continents.
            Config.instance.LinkPlaceList = new List<LinkPlace>();

            for (int i = 0; i < gameData.linkPlaces.Length; i++)
            {
                Config.instance.LinkPlaceList.Add(new LinkPlace(gameData.linkPlaces[i].placeId, gameData.linkPlaces[i].name, gameData.linkPlaces[i].nameKey, gameData.linkPlaces[i].continentId
                                                                , gameData.linkPlaces[i].xPosition, gameData.linkPlaces[i].yPosition, gameData.linkPlaces[i].zPosition
                                                                , gameData.linkPlaces[i].locationId));
            }
            #endregion


            #region actualTraining, ActualTrainingAdditionalEnter
            WPDActualTraining objActualTraining = gameData.actualTraining;
            // actualTraining is required. Extra-entry costs are appended by turn in array order.
            Config.instance.ActualTraining = new ActualTraining(objActualTraining.requiredMainQuestId, objActualTraining.availableTime, objActualTraining.sceneName,
                                                            objActualTraining.startXPosition, objActualTraining.startYPosition, objActualTraining.startZPosition,
                                                            objActualTraining.locationId, objActualTraining.additionalAvailableTime, objActualTraining.pkEnabled);

            for(int i = 0; i < gameData.actualTrainingAdditionalEnters.Length; i++)
            {
                Config.instance.ActualTraining.ActualTrainingAdditionalEnterList.Add(new ActualTrainingAdditionalEnter(gameData.actualTrainingAdditionalEnters[i].turn, gameData.actualTrainingAdditionalEnters[i].unOwnDia));
            }
            #endregion

            #region BeadLevel, BeadMakeStep, BeadSocketExtendRecipe
            // Bead levels, make steps and socket extension recipes are three flat lists, each
            // replaced as a whole.
            Config.instance.BeadLevelList = new List<BeadLevel>();

            for (int i = 0; i < gameData.beadLevels.Length; i++)
            {
                Config.instance.BeadLevelList.Add(new BeadLevel(gameData.beadLevels[i].beadId, gameData.beadLevels[i].name, gameData.beadLevels[i].nameKey, gameData.beadLevels[i].beadRankId, gameData.beadLevels[i].level,
                                                                gameData.beadLevels[i].exp, gameData.beadLevels[i].grade, gameData.beadLevels[i].requiredExp, gameData.beadLevels[i].attrId, gameData.beadLevels[i].value));
            }

            Config.instance.BeadMakeStepList = new List<BeadMakeStep>();
            for (int i = 0; i < gameData.beadMakeSteps.Length; i++)
            {
                Config.instance.BeadMakeStepList.Add(new BeadMakeStep(gameData.beadMakeSteps[i].stepId, gameData.beadMakeSteps[i].make1xBeadPowder, gameData.beadMakeSteps[i].make10xBeadPowder));
            }

            Config.instance.BeadSocketExtendRecipeList = new List<BeadSocketExtendRecipe>();
            for (int i = 0; i < gameData.beadSocketExtendRecipes.Length; i++)
            {
                Config.instance.BeadSocketExtendRecipeList.Add(new BeadSocketExtendRecipe(gameData.beadSocketExtendRecipes[i].socketId, gameData.beadSocketExtendRecipes[i].unOwnDia));
            }

            #endregion

            #region pvpModes
            // PvP modes with names and descriptions, in array order.
            Config.instance.PvpModeList = new List<PvpMode>();

            for (int i = 0; i < gameData.pvpModes.Length; i++)
            {
                Config.instance.PvpModeList.Add(new PvpMode(gameData.pvpModes[i].pvpModeId, gameData.pvpModes[i].name, gameData.pvpModes[i].nameKey, gameData.pvpModes[i].description, gameData.pvpModes[i].descriptionKey));
            }
            #endregion

            #region chaoticSteps
            // Chaotic steps keep the PK point needed, a factor and a color code per step.
            Config.instance.ChaoticStepList = new List<ChaoticStep>();

            for (int i = 0; i < gameData.chaoticSteps.Length; i++)
            {
                Config.instance.ChaoticStepList.Add(new ChaoticStep(gameData.chaoticSteps[i].chaoticStepId, gameData.chaoticSteps[i].requiredPkPoint, gameData.chaoticSteps[i].factor, gameData.chaoticSteps[i].pkPoint, gameData.chaoticSteps[i].punishable, gameData.chaoticSteps[i].colorCode));
            }
            #endregion

            #region guildDonationEntries, guildBuffs, guildBuffLevels

            // Donation entries are flat. Guild buffs are created next and their levels attached by
            // BuffId.
            Config.instance.GuildDonationEntryList = new List<GuildDonationEntry>();
            for (int i = 0; i < gameData.guildDonationEntries.Length; i++)
            {
                Config.instance.GuildDonationEntryList.Add(new GuildDonationEntry(gameData.guildDonationEntries[i].entryId, gameData.guildDonationEntries[i].amount, gameData.guildDonationEntries[i].dailyLimit, gameData.guildDonationEntries[i].guildPoint));
            }

            Config.instance.GuildBuffList = new List<GuildBuff>();

            for (int i = 0; i < gameData.guildBuffs.Length; i++)
            {
                Config.instance.GuildBuffList.Add(new GuildBuff(gameData.guildBuffs[i].buffId, gameData.guildBuffs[i].name, gameData.guildBuffs[i].nameKey, gameData.guildBuffs[i].consumeGuildPoint, gameData.guildBuffs[i].isGuildLevel));
            }

            for (int i = 0; i < gameData.guildBuffLevels.Length; i++)
            {
                int nBuffId = gameData.guildBuffLevels[i].buffId;
                // A guild buff level naming an unknown buff throws at the Add.
                GuildBuff guildBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == nBuffId);
                guildBuff.GuildBuffLevelList.Add(new GuildBuffLevel(nBuffId, gameData.guildBuffLevels[i].level, gameData.guildBuffLevels[i].requiredWaterOfLife
                                                                    , gameData.guildBuffLevels[i].requiredUnOwnGold, gameData.guildBuffLevels[i].duration, gameData.guildBuffLevels[i].factor)
                );
            }
            #endregion

            #region guildProducts
            // Guild products keep required guild level, daily change limit, guild point cost and
            // sortNo. The list is not sorted by sortNo here.
            Config.instance.GuildProductList = new List<GuildProduct>();
            for (int i = 0; i < gameData.guildProducts.Length; i++)
            {
                Config.instance.GuildProductList.Add(new GuildProduct(
                                                                      gameData.guildProducts[i].productId
                                                                    , gameData.guildProducts[i].requiredGuildLevel
                                                                    , gameData.guildProducts[i].dailyChangeLimit
                                                                    , gameData.guildProducts[i].guildPoint
                                                                    , gameData.guildProducts[i].itemId
                                                                    , gameData.guildProducts[i].count
                                                                    , gameData.guildProducts[i].sortNo));
            }
            #endregion

            #region guildDungeon, guildDungeonAvailableReward
            Config.instance.GuildDungeonList = new List<GuildDungeon>();
            for (int i = 0; i < gameData.guildDungeons.Length; i++)
            {
                Config.instance.GuildDungeonList.Add(new GuildDungeon(gameData.guildDungeons[i].dungeonId, gameData.guildDungeons[i].sceneName, gameData.guildDungeons[i].startXPosition,
                                                       gameData.guildDungeons[i].startYPosition, gameData.guildDungeons[i].startZPosition, gameData.guildDungeons[i].startRadius, gameData.guildDungeons[i].locationId, gameData.guildDungeons[i].spawnMonsterId));
            }

            for (int i = 0; i < gameData.guildDungeonAvailableRewards.Length; i++)
            {
                int nDungeonId = gameData.guildDungeonAvailableRewards[i].dungeonId;
                // Guild dungeon rewards attach by DungeonId. An unknown dungeon throws at the Add.
                GuildDungeon guildDungeon = Config.instance.GuildDungeonList.Find(a => a.DungeonId == nDungeonId);
                guildDungeon.GuildDungeonAvailableRewardList.Add(new GuildDungeonAvailableReward(nDungeonId, gameData.guildDungeonAvailableRewards[i].rewardNo, gameData.guildDungeonAvailableRewards[i].itemId));
            }
            #endregion

            #region guildMemberGrade
            // Guild member grades with names, in array order.
            Config.instance.GuildMemberGradeList = new List<GuildMemberGrade>();

            for (int i = 0; i < gameData.guildMemberGrades.Length; i++)
            {
                Config.instance.GuildMemberGradeList.Add(new GuildMemberGrade(gameData.guildMemberGrades[i].guildMemberGrade, gameData.guildMemberGrades[i].name, gameData.guildMemberGrades[i].nameKey));
            }
            #endregion

            #region secretChamber, SecretChamberAvailableReward, secretChamberFloor, secretChamberFloorPortal
            WPDSecretChamber objSecretChamber = gameData.secretChamber;
            // secretChamber is required. Floors are appended before floor portals, because the
            // portal pass searches SecretChamberFloorList.
            Config.instance.SecretChamber = new SecretChamber(objSecretChamber.requiredMainQuestId, objSecretChamber.enterCount, objSecretChamber.maxMemberCount, objSecretChamber.startDelayTime, objSecretChamber.limitTime,
                                                                objSecretChamber.rewardDuration, objSecretChamber.beadPowder, objSecretChamber.exp, objSecretChamber.ownGold, objSecretChamber.clearCrackRewardFactor, objSecretChamber.failRewardFactor,
                                                                objSecretChamber.locationId, objSecretChamber.requiredMountTier);
            for (int i = 0; i < gameData.secretChamberAvailableRewards.Length; i++)
            {
                Config.instance.SecretChamber.SecretChamberAvailableRewardList.Add(new SecretChamberAvailableReward(gameData.secretChamberAvailableRewards[i].rewardNo, gameData.secretChamberAvailableRewards[i].itemId));
            }

            for (int i = 0; i < gameData.secretChamberFloors.Length; i++)
            {
                Config.instance.SecretChamber.SecretChamberFloorList.Add(new SecretChamberFloor(gameData.secretChamberFloors[i].floor, gameData.secretChamberFloors[i].name, gameData.secretChamberFloors[i].nameKey, gameData.secretChamberFloors[i].sceneName,
                                                                        gameData.secretChamberFloors[i].startXPosition, gameData.secretChamberFloors[i].startYPosition, gameData.secretChamberFloors[i].startZPosition, gameData.secretChamberFloors[i].startRadius, gameData.secretChamberFloors[i].monsterId));
            }

            for (int i = 0; i < gameData.secretChamberFloorPortals.Length; i++)
            {
                int nFloor = gameData.secretChamberFloorPortals[i].floor;
                // Portals attach to the first floor with the matching Floor number. A floor with
                // no row throws at the Add.
                SecretChamberFloor secretChamberFloor = Config.instance.SecretChamber.SecretChamberFloorList.Find(a => a.Floor == nFloor);
                secretChamberFloor.SecretChamberFloorPortalList.Add(new SecretChamberFloorPortal(nFloor, gameData.secretChamberFloorPortals[i].portalId, gameData.secretChamberFloorPortals[i].xPosition, gameData.secretChamberFloorPortals[i].yPosition, gameData.secretChamberFloorPortals[i].zPosition));
            }
            #endregion

            #region fallenCity, FallenCityAvailableReward, fallenCityHiddenBossMonster
            WPDFallenCity objFallenCity = gameData.fallenCity;
            // fallenCity is required. Rewards and hidden boss monsters are appended to its lists.
            Config.instance.FallenCity = new FallenCity(objFallenCity.requiredMainQuestId, objFallenCity.enterCount, objFallenCity.maxMemberCount, objFallenCity.startDelayTime, objFallenCity.limitTime, objFallenCity.rewardDuration,
                                                        objFallenCity.exp, objFallenCity.ownGold, objFallenCity.failRewardFactor, objFallenCity.startXPosition, objFallenCity.startYPosition, objFallenCity.startZPosition, objFallenCity.startRadius, objFallenCity.sceneName,
                                                        objFallenCity.locationId, objFallenCity.bossMonsterId, objFallenCity.requiredMountTier, objFallenCity.rewardPick2UnOwnDia, objFallenCity.rewardPick3UnOwnDia, objFallenCity.rewardPick4UnOwnDia, 
                                                        objFallenCity.rewardPickAllUnOwnDia);
            for (int i = 0; i < gameData.fallenCityAvailableRewards.Length; i++)
            {
                Config.instance.FallenCity.FallenCityAvailableRewardList.Add(new FallenCityAvailableReward(gameData.fallenCityAvailableRewards[i].rewardNo, gameData.fallenCityAvailableRewards[i].itemId));
            }

            for(int i = 0; i < gameData.fallenCityHiddenBossMonsters.Length; i++)
            {
                Config.instance.FallenCity.FallenCityHiddenBossMonsterList.Add(new FallenCityHiddenBossMonster(gameData.fallenCityHiddenBossMonsters[i].arrangeId, gameData.fallenCityHiddenBossMonsters[i].monsterId,
                                                                                                        gameData.fallenCityHiddenBossMonsters[i].requiredMonsterId, gameData.fallenCityHiddenBossMonsters[i].requiredMonsterCount));
            }
            #endregion

            #region gearGradeDisassembleResults
            for (int i = 0; i < gameData.gearGradeDisassembleResults.Length; i++)
            {
                int nGearId = gameData.gearGradeDisassembleResults[i].gearId;
                // Grade disassemble results attach to gears by GearId without a null check, so
                // every row must name a gear from the gears array.
                Gear gear = Config.instance.GearList.Find(a => a.GearId == nGearId);
                gear.GearGradeDisassembleResultList.Add(new GearGradeDisassembleResult(nGearId, gameData.gearGradeDisassembleResults[i].grade, gameData.gearGradeDisassembleResults[i].magicPowder));
            }
            #endregion

            #region constellations, constellationSteps, constellationCycles, constellationCycleBuffs, constellationStepEntries, constellationStepEntryBuffs

            // Builds a four-level hierarchy: constellation, step, cycle, entry. Each later pass
            // walks down from ConstellationList with Find and no null checks, so a missing id at
            // any level throws NullReferenceException.
            Config.instance.ConstellationList = new List<Constellation>(); 
            for (int i = 0; i < gameData.constellations.Length; i++)
            {
                Config.instance.ConstellationList.Add(new Constellation(gameData.constellations[i].constellationId, gameData.constellations[i].name, gameData.constellations[i].nameKey, gameData.constellations[i].requiredHeroLevel, 0,0));
            }

            for (int i = 0; i < gameData.constellationSteps.Length; i++)
            {
                int nConstellationId = gameData.constellationSteps[i].constellationId;
                int nStep = gameData.constellationSteps[i].step;
                Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);

                constellation.ConstellationStepList.Add(new ConstellationStep(nConstellationId, gameData.constellationSteps[i].step, gameData.constellationSteps[i].requiredDia));
            }

            for (int i = 0; i < gameData.constellationCycles.Length; i++)
            {
                int nConstellationId = gameData.constellationCycles[i].constellationId;
                int nStep = gameData.constellationCycles[i].step;
                int nCycle = gameData.constellationCycles[i].cycle;
                Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
                // The cycle pass needs the step from the previous loop. A cycle row whose step was
                // never listed in constellationSteps throws at the Add.
                ConstellationStep constellationStep = constellation.ConstellationStepList.Find(step => step.Step == nStep);

                constellationStep.ConstellationCycleList.Add(new ConstellationCycle(nConstellationId, nStep, nCycle));
            }

            for (int i = 0; i < gameData.constellationCycleBuffs.Length; i++)
            {
                int nConstellationId = gameData.constellationCycleBuffs[i].constellationId;
                int nStep = gameData.constellationCycleBuffs[i].step;
                int nCycle = gameData.constellationCycleBuffs[i].cycle;
                Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
                ConstellationStep constellationStep = constellation.ConstellationStepList.Find(step => step.Step == nStep);
                // Cycle buffs descend three levels: constellation by id, step by Step, cycle by
                // Cycle.
                ConstellationCycle constellationCycle = constellationStep.ConstellationCycleList.Find(cycle => cycle.Cycle == nCycle);

                constellationCycle.ConstellationCycleBuffList.Add(new ConstellationCycleBuff(nConstellationId, nStep, nCycle, gameData.constellationCycleBuffs[i].attrId, gameData.constellationCycleBuffs[i].value));
            }

            for (int i = 0; i < gameData.constellationStepEntries.Length; i++)
            {
                int nConstellationId = gameData.constellationStepEntries[i].constellationId;
                int nStep = gameData.constellationStepEntries[i].step;
                int nCycle = gameData.constellationStepEntries[i].cycle;
                Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
                ConstellationStep constellationStep = constellation.ConstellationStepList.Find(step => step.Step == nStep);
                ConstellationCycle constellationCycle = constellationStep.ConstellationCycleList.Find(cycle => cycle.Cycle == nCycle);

                constellationCycle.ConstellationStepEntryList.Add(new ConstellationStepEntry(nConstellationId, nStep, nCycle, gameData.constellationStepEntries[i].entryId,
                                                                     gameData.constellationStepEntries[i].starEssense, gameData.constellationStepEntries[i].requiredGold,
                                                                            gameData.constellationStepEntries[i].successRate, false, gameData.constellationStepEntries[i].failPoint));
            }

            for (int i = 0; i < gameData.constellationStepEntryBuffs.Length; i++)
            {
                int nConstellationId = gameData.constellationStepEntryBuffs[i].constellationId;
                int nStep = gameData.constellationStepEntryBuffs[i].step;
                int nCycle = gameData.constellationStepEntryBuffs[i].cycle;
                int nEntryId = gameData.constellationStepEntryBuffs[i].entryId;
                Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
                ConstellationStep constellationStep = constellation.ConstellationStepList.Find(step => step.Step == nStep);
                ConstellationCycle constellationCycle = constellationStep.ConstellationCycleList.Find(cycle => cycle.Cycle == nCycle);
                // Entry buffs descend four levels. The entry is found by EntryId within that
                // cycle, so the same entryId in different cycles names different entries.
                ConstellationStepEntry constellationStepEntry = constellationCycle.ConstellationStepEntryList.Find(a => a.EntryId == nEntryId);

                constellationStepEntry.ConstellationStepEntryBuffList.Add(new ConstellationStepEntryBuff(nConstellationId, nStep, nEntryId, gameData.constellationStepEntryBuffs[i].attrId, gameData.constellationStepEntryBuffs[i].value));
            }
            #endregion

            #region mainQuestAdjustTokens
            // Main quest adjust tokens, flat and replaced as a whole.
            Config.instance.MainQuestAdjustTokenList = new List<MainQuestAdjustToken>();

            for (int i = 0; i < gameData.mainQuestAdjustTokens.Length; i++)
            {
                Config.instance.MainQuestAdjustTokenList.Add(new MainQuestAdjustToken(gameData.mainQuestAdjustTokens[i].mainQuestId, gameData.mainQuestAdjustTokens[i].token));
            }
            #endregion

            #region gameTips
            // Game tips with an image name each, in array order.
            Config.instance.GameTipList = new List<GameTip>();

            for (int i = 0; i < gameData.gameTips.Length; i++)
            {
               Config.instance.GameTipList.Add(new GameTip(gameData.gameTips[i].tipNo, gameData.gameTips[i].description, gameData.gameTips[i].descriptionKey, gameData.gameTips[i].imageName));
            }
            #endregion

            #region banWords
            // Both ban-word lists are rebuilt on every parse. Type 1 goes to NameBanWordList, type
            // 2 to ChatBanWordList, and any other type value is dropped.
            Config.instance.NameBanWordList = new List<BanWord>();
            Config.instance.ChatBanWordList = new List<BanWord>();

            for (int i = 0; i < gameData.banWords.Length; i++)
            {
                int nType = gameData.banWords[i].type;
                if (nType == 1)
                {
                    Config.instance.NameBanWordList.Add(new BanWord(nType, gameData.banWords[i].word));
                }
                else if(nType == 2)
                {
                    Config.instance.ChatBanWordList.Add(new BanWord(nType, gameData.banWords[i].word));
                }
            }
            #endregion

            #region gearGrades

            for (int i = 0; i < gameData.gearGrades.Length; i++)
            {
                int nGearId = gameData.gearGrades[i].gearId;
                // Gear grades attach to gears by GearId. The skill-degree pass below depends on
                // them.
                Gear gear = Config.instance.GearList.Find(a => a.GearId == nGearId);
                gear.GearGradeList.Add(new GearGrade(nGearId, gameData.gearGrades[i].grade, gameData.gearGrades[i].maxSkillDegree, gameData.gearGrades[i].maxDurability));
            }
            #endregion

            #region gearSkillDegreeSteps
            for (int i = 0; i < gameData.gearSkillDegreeSteps.Length; i++)
            {
                int nGearId = gameData.gearSkillDegreeSteps[i].gearId;
                int nGrade = gameData.gearSkillDegreeSteps[i].grade;
                Gear gear = Config.instance.GearList.Find(a => a.GearId == nGearId);
                // Two-level lookup: gear by GearId, then its grade by Grade. A skill-degree step
                // whose grade was not supplied by gearGrades for that gear throws at the Add.
                GearGrade gearGrade = gear.GearGradeList.Find(a => a.Grade == nGrade);
                gearGrade.GearSkillDegreeStepList.Add(new GearSkillDegreeStep(nGearId, nGrade, gameData.gearSkillDegreeSteps[i].step, gameData.gearSkillDegreeSteps[i].requiredSkillDegree, gameData.gearSkillDegreeSteps[i].offenseFactor));
            }
            #endregion 

            #region continentBossMonsterAvailableRewards, continentBossMonsterSpawnSchedules 

            for (int i = 0; i < gameData.continentBossMonsterAvailableRewards.Length; i++)
            {
                int nContinentId = gameData.continentBossMonsterAvailableRewards[i].continentId;
                // Boss rewards and, below, boss spawn schedules attach to continents by id, with
                // no null check.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.ContinentBossMonsterAvailableRewardList.Add(new ContinentBossMonsterAvailableReward(nContinentId, gameData.continentBossMonsterAvailableRewards[i].rewardNo, gameData.continentBossMonsterAvailableRewards[i].itemId));
            }

            for (int i = 0; i < gameData.continentBossMonsterSpawnSchedules.Length; i++)
            {
                int nContinentId = gameData.continentBossMonsterSpawnSchedules[i].continentId;
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.ContinentBossMonsterSpawnScheduleList.Add(new ContinentBossMonsterSpawnSchedule(nContinentId, gameData.continentBossMonsterSpawnSchedules[i].scheduleId, gameData.continentBossMonsterSpawnSchedules[i].spawnTime));
            }
            #endregion

            #region mountTiers, mountTierLevels
            // Mount tiers are created first, then their levels are attached by Tier.
            Config.instance.MountTierList = new List<MountTier>();

            for (int i = 0; i < gameData.mountTiers.Length; i++)
            {
                Config.instance.MountTierList.Add(new MountTier(gameData.mountTiers[i].tier, gameData.mountTiers[i].name, gameData.mountTiers[i].nameKey
                                                              , gameData.mountTiers[i].enchantLevelUpRequiredExp, gameData.mountTiers[i].enchantMaterialItemId
                                                              , gameData.mountTiers[i].enchantMaterialItemCount, gameData.mountTiers[i].enchantExp
                                                              , gameData.mountTiers[i].enchantJackpotExp, gameData.mountTiers[i].evolutionTierUpRequiredExp
                                                              , gameData.mountTiers[i].evolutionMaterialItemId, gameData.mountTiers[i].evolutionMaterialItemCount
                                                              , gameData.mountTiers[i].evolutionExp
                                                              , gameData.mountTiers[i].freeFlyEnabled));
            }

            for (int i = 0; i < gameData.mountTierLevels.Length; i++)
            {
                int nTier = gameData.mountTierLevels[i].tier;
                // A mount tier level naming an unknown tier throws at the Add.
                MountTier mountTier = Config.instance.MountTierList.Find(a => a.Tier == nTier);
                mountTier.MountTierLevelList.Add(new MountTierLevel(nTier, gameData.mountTierLevels[i].level, gameData.mountTierLevels[i].physicalOffense, gameData.mountTierLevels[i].magicalOffense
                                                                  , gameData.mountTierLevels[i].physicalDefense, gameData.mountTierLevels[i].magicalDefense, gameData.mountTierLevels[i].accuracy
                                                                  , gameData.mountTierLevels[i].dodge, gameData.mountTierLevels[i].maxHP, gameData.mountTierLevels[i].hpPerHit
                                                                  , gameData.mountTierLevels[i].moveSpeed, gameData.mountTierLevels[i].fpConsume));
            }
            #endregion

            #region storyDungeons, storyDungeonClearGrades, storyDungeonDifficulties
            // Before story dungeons are attached, every continent that has a StoryDungeonList has
            // it emptied, so only dungeons from this data end up in the lists. A continent whose
            // list is null is skipped here, but a dungeon row naming it would throw at the Add
            // below.
            List<Continent> continents1 = Config.instance.ContinentList;
            for (int i = 0; i < continents1.Count; i++)
            {
                if (continents1[i].StoryDungeonList != null)
                {
                    continents1[i].StoryDungeonList.Clear();
                }
            }

            // Local index holding the same StoryDungeon objects added to the continents.
            // Difficulties, rewards and obstacles are attached through it, so they appear on the
            // continents' entries too.
            List<StoryDungeon> storyDungeons = new List<StoryDungeon>();
            for (int i = 0; i < gameData.storyDungeons.Length; i++)
            {
                int nContinentId = gameData.storyDungeons[i].continentId;
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                StoryDungeon storyDungeon = new StoryDungeon(gameData.storyDungeons[i].storyDungeonId, nContinentId, gameData.storyDungeons[i].name, gameData.storyDungeons[i].nameKey,
                                                            gameData.storyDungeons[i].requiredMainQuestId, gameData.storyDungeons[i].sceneName,
                                                            gameData.storyDungeons[i].startXPosition, gameData.storyDungeons[i].startYPosition, gameData.storyDungeons[i].startZPosition,
                                                            gameData.storyDungeons[i].locationId, gameData.storyDungeons[i].rewardPick2UnOwnDia, gameData.storyDungeons[i].rewardPick3UnOwnDia, gameData.storyDungeons[i].rewardPick4UnOwnDia, 
                                                            gameData.storyDungeons[i].rewardPickAllUnOwnDia);
                continent.StoryDungeonList.Add(storyDungeon);
                storyDungeons.Add(storyDungeon);
            }

            Config.instance.StoryDungeonClearGradeList = new List<StoryDungeonClearGrade>();
            for (int i = 0; i < gameData.storyDungeonClearGrades.Length; i++)
            {
                // Clear grades are kept in a Config list, separate from the dungeons.
                Config.instance.StoryDungeonClearGradeList.Add(new StoryDungeonClearGrade(gameData.storyDungeonClearGrades[i].storyDungeonClearGradeId,
                    gameData.storyDungeonClearGrades[i].playTimeLimit, gameData.storyDungeonClearGrades[i].goldRewardRate, gameData.storyDungeonClearGrades[i].expRewardRate));
            }

            for (int i = 0; i < gameData.storyDungeonDifficulties.Length; i++)
            {
                int nStoryDungeonId = gameData.storyDungeonDifficulties[i].storyDungeonId;
                // Difficulties attach to the dungeon by StoryDungeonId, searched in the local
                // index rather than through the continents.
                StoryDungeon storyDungeon = storyDungeons.Find(a => a.StoryDungeonId == nStoryDungeonId);
                storyDungeon.StoryDungeonDifficultyList.Add(new StoryDungeonDifficulty(nStoryDungeonId, gameData.storyDungeonDifficulties[i].difficulty, gameData.storyDungeonDifficulties[i].recommandPower,
                                                                gameData.storyDungeonDifficulties[i].ownGold, gameData.storyDungeonDifficulties[i].exp, gameData.storyDungeonDifficulties[i].monsterId));
            }

            for(int i = 0; i < gameData.storyDungeonAvailableRewards.Length; i++)
            {
                int nStoryDungeonId = gameData.storyDungeonAvailableRewards[i].storyDungeonId;
                int nDifficulty = gameData.storyDungeonAvailableRewards[i].difficulty;
                StoryDungeon storyDungeon = storyDungeons.Find(a => a.StoryDungeonId == nStoryDungeonId);
                // Rewards descend two levels, dungeon then Difficulty. A reward for a difficulty
                // that was never listed throws at the Add.
                StoryDungeonDifficulty storyDungeonDifficulty = storyDungeon.StoryDungeonDifficultyList.Find(a => a.Difficulty == nDifficulty);
                storyDungeonDifficulty.StoryDungeonAvailableRewardList.Add(new StoryDungeonAvailableReward(nStoryDungeonId, nDifficulty, gameData.storyDungeonAvailableRewards[i].rewardNo, gameData.storyDungeonAvailableRewards[i].itemId));
            }

            for(int i = 0; i < gameData.storyDungeonObstacles.Length; i++)
            {
                int nStoryDungeonId = gameData.storyDungeonObstacles[i].storyDungeonId;
                // Obstacles attach by dungeon id only and keep nothing but the obstacleId.
                StoryDungeon storyDungeon = storyDungeons.Find(a => a.StoryDungeonId == nStoryDungeonId);
                storyDungeon.StoryDungeonObstacleList.Add(new StoryDungeonObstacle(nStoryDungeonId, gameData.storyDungeonObstacles[i].obstacleId));
            }
            #endregion

            #region expDungeons, expDungeonDifficulties, expDungeonAvailableRewards, expDungeonClearGrades

            // Exp dungeons are their own list. Their difficulties are keyed by tradition, not by a
            // difficulty number.
            Config.instance.ExpDungeonList = new List<ExpDungeon>();
            for (int i = 0; i < gameData.expDungeons.Length; i++)
            {
                Config.instance.ExpDungeonList.Add(new ExpDungeon(gameData.expDungeons[i].expDungeonId, gameData.expDungeons[i].requiredMainQuestId, gameData.expDungeons[i].enterCount, gameData.expDungeons[i].waveCount,
                                                                    gameData.expDungeons[i].limitTime, gameData.expDungeons[i].startXPosition, gameData.expDungeons[i].startYPosition, gameData.expDungeons[i].startZPosition,
                                                                    gameData.expDungeons[i].rewardDuration, gameData.expDungeons[i].startDelayTime, gameData.expDungeons[i].locationId,
                                                                    gameData.expDungeons[i].rewardPick2UnOwnDia, gameData.expDungeons[i].rewardPick3UnOwnDia, gameData.expDungeons[i].rewardPick4UnOwnDia, gameData.expDungeons[i].rewardPickAllUnOwnDia));
            }

            for (int i = 0; i < gameData.expDungeonDifficulties.Length; i++)
            {
                int nExpDungeonId = gameData.expDungeonDifficulties[i].expDungeonId;
                ExpDungeon expDungeon = Config.instance.ExpDungeonList.Find(a => a.ExpDungeonId == nExpDungeonId);
                expDungeon.ExpDungeonDifficultyList.Add(new ExpDungeonDifficulty(nExpDungeonId, gameData.expDungeonDifficulties[i].tradition,
                                                                gameData.expDungeonDifficulties[i].exp, gameData.expDungeonDifficulties[i].recommandPower));
            }

            for(int i = 0; i < gameData.expDungeonAvailableRewards.Length; i++)
            {
                int nExpDungeonId = gameData.expDungeonAvailableRewards[i].expDungeonId;
                ExpDungeon expDungeon = Config.instance.ExpDungeonList.Find(a => a.ExpDungeonId == nExpDungeonId);
                int nTradition = gameData.expDungeonAvailableRewards[i].tradition;
                // Rewards find the difficulty whose Tradition matches. For example, a reward with
                // tradition 2 goes to the tradition-2 difficulty of that dungeon, and a missing
                // one throws.
                ExpDungeonDifficulty expDungeonDifficulty = expDungeon.ExpDungeonDifficultyList.Find(a => a.Tradition == nTradition);
                expDungeonDifficulty.ExpDungeonAvailableRewardList.Add(new ExpDungeonAvailableReward(nExpDungeonId, nTradition, gameData.expDungeonAvailableRewards[i].rewardNo, gameData.expDungeonAvailableRewards[i].itemId));
            }

           // Exp dungeon clear grades, flat, with a play time limit and an exp rate.
           Config.instance.ExpDungeonClearGradeList = new List<ExpDungeonClearGrade>();
            for(int i = 0; i < gameData.expDungeonClearGrades.Length; i++)
            {
                Config.instance.ExpDungeonClearGradeList.Add(new ExpDungeonClearGrade(gameData.expDungeonClearGrades[i].expDungeonClearGradeId,gameData.expDungeonClearGrades[i].playTimeLimit, 
                    gameData.expDungeonClearGrades[i].expRewardRate));
            }
            #endregion 

            #region goldDungeons, goldDungeonDifficulties, goldDungeonAvailableRewards 

            // Gold dungeons mirror exp dungeons: a flat list of dungeons, then difficulties by
            // tradition, then rewards by dungeon and tradition.
            Config.instance.GoldDungeonList = new List<GoldDungeon>();
            for (int i = 0; i < gameData.goldDungeons.Length; i++)
            {
                Config.instance.GoldDungeonList.Add(new GoldDungeon(gameData.goldDungeons[i].goldDungeonId, gameData.goldDungeons[i].requiredMainQuestId, gameData.goldDungeons[i].enterCount, gameData.goldDungeons[i].waveCount,
                                                                    gameData.goldDungeons[i].limitTime, gameData.goldDungeons[i].spawnInterval, gameData.goldDungeons[i].startXPosition, gameData.goldDungeons[i].startYPosition, gameData.goldDungeons[i].startZPosition,
                                                                    gameData.goldDungeons[i].rewardDuration, gameData.goldDungeons[i].startDelayTime, gameData.goldDungeons[i].locationId, gameData.goldDungeons[i].waveInterval,
                                                                    gameData.goldDungeons[i].startRadius, gameData.goldDungeons[i].spawnXPosition, gameData.goldDungeons[i].spawnYPosition, gameData.goldDungeons[i].spawnZPosition,
                                                                    gameData.goldDungeons[i].spawnRadius, gameData.goldDungeons[i].targetXPosition, gameData.goldDungeons[i].targetYPosition, gameData.goldDungeons[i].targetZPosition, gameData.goldDungeons[i].targetRadius));
            }

            for (int i = 0; i < gameData.goldDungeonDifficulties.Length; i++)
            {
                int nGoldDungeonId = gameData.goldDungeonDifficulties[i].goldDungeonId;
                GoldDungeon goldDungeon = Config.instance.GoldDungeonList.Find(a => a.GoldDungeonId == nGoldDungeonId);
                goldDungeon.GoldDungeonDifficultyList.Add(new GoldDungeonDifficulty(nGoldDungeonId, gameData.goldDungeonDifficulties[i].tradition,
                                                                gameData.goldDungeonDifficulties[i].recommandPower));
            }

            for (int i = 0; i < gameData.goldDungeonAvailableRewards.Length; i++)
            {
                int nGoldDungeonId = gameData.goldDungeonAvailableRewards[i].goldDungeonId;
                GoldDungeon goldDungeon = Config.instance.GoldDungeonList.Find(a => a.GoldDungeonId == nGoldDungeonId);
                int nTradition = gameData.goldDungeonAvailableRewards[i].tradition;
                // Reward lookup by Tradition within the dungeon. This is unguarded, like the exp
                // dungeon one.
                GoldDungeonDifficulty goldDungeonDifficulty = goldDungeon.GoldDungeonDifficultyList.Find(a => a.Tradition == nTradition);
                goldDungeonDifficulty.GoldDungeonAvailableRewardList.Add(new GoldDungeonAvailableReward(nGoldDungeonId, nTradition, gameData.goldDungeonAvailableRewards[i].rewardNo, gameData.goldDungeonAvailableRewards[i].itemId));
            }

            #endregion

            #region ankouTomb, ankouTombDifficulty, ankouTombAvailableReward, ankouTombOpenSchedule
            WPDAnkouTomb objAnkouTomb = gameData.ankouTomb;
            // ankouTomb is required. Difficulties, rewards and open schedules are appended flat,
            // with tradition and isAdvanced kept on each row instead of nesting.
            Config.instance.AnkouTomb = new AnkouTomb(objAnkouTomb.requiredMainQuestId, objAnkouTomb.enterCount, objAnkouTomb.waveCount
                                                    , objAnkouTomb.sceneName, objAnkouTomb.startDelayTime, objAnkouTomb.limitTime, objAnkouTomb.rewardDuration, objAnkouTomb.maxMemberCount
                                                    , objAnkouTomb.startXPosition, objAnkouTomb.startYPosition, objAnkouTomb.startZPosition, objAnkouTomb.startRadius
                                                    , objAnkouTomb.spawnXPosition, objAnkouTomb.spawnYPosition, objAnkouTomb.spawnZPosition, objAnkouTomb.spawnRadius
                                                    , objAnkouTomb.bossTargetingInterval, objAnkouTomb.monsterPoint, objAnkouTomb.bossPoint
                                                    , objAnkouTomb.exp2xUnOwnDia, objAnkouTomb.exp3xUnOwnDia, objAnkouTomb.locationId, objAnkouTomb.teleportConsumeFp, objAnkouTomb.requiredMountTier);

            for (int i = 0; i < gameData.ankouTombDifficulties.Length; i++)
            {
                Config.instance.AnkouTomb.AnkouTombDifficultyList.Add(new AnkouTombDifficulty(gameData.ankouTombDifficulties[i].tradition, gameData.ankouTombDifficulties[i].recommendPower
                                                                                            , gameData.ankouTombDifficulties[i].exp, gameData.ankouTombDifficulties[i].ownGold, gameData.ankouTombDifficulties[i].isAdvanced));
            }

            for (int i = 0; i < gameData.ankouTombAvailableRewards.Length; i++)
            {
                Config.instance.AnkouTomb.AnkouTombAvailableRewardList.Add(new AnkouTombAvailableReward(gameData.ankouTombAvailableRewards[i].tradition, gameData.ankouTombAvailableRewards[i].rewardNo, gameData.ankouTombAvailableRewards[i].itemId, gameData.ankouTombAvailableRewards[i].isAdvanced));
            }

            for (int i = 0; i < gameData.ankouTombOpenSchedules.Length; i++)
            {
                Config.instance.AnkouTomb.OpenScheduleList.Add(new OpenSchedule(gameData.ankouTombOpenSchedules[i].scheduleId, gameData.ankouTombOpenSchedules[i].openTime));
            }
            #endregion

            #region bossAnnihilation, bossAnnihilationDifficulty, bossAnnihilationAvailableReward, bossAnnihilationOpenSchedule
            WPDBossAnnihilation objBossAnnihilation = gameData.bossAnnihilation;
            // bossAnnihilation is required. Difficulties and rewards are keyed by tradition, and
            // open schedules reuse the OpenSchedule type used by the arena.
            Config.instance.BossAnnihilation = new BossAnnihilation(objBossAnnihilation.requiredMainQuestId, objBossAnnihilation.sceneName
                                                    , objBossAnnihilation.startDelayTime, objBossAnnihilation.limitTime, objBossAnnihilation.rewardDuration, objBossAnnihilation.maxMemberCount
                                                    , objBossAnnihilation.startXPosition, objBossAnnihilation.startYPosition, objBossAnnihilation.startZPosition, objBossAnnihilation.startRadius
                                                    , objBossAnnihilation.spawnXPosition, objBossAnnihilation.spawnYPosition, objBossAnnihilation.spawnZPosition, objBossAnnihilation.spawnRadius
                                                    , objBossAnnihilation.bossTargetingInterval, objBossAnnihilation.locationId, objBossAnnihilation.teleportConsumeFp, objBossAnnihilation.maxPlayCount, objBossAnnihilation.requiredMountTier);

            for (int i = 0; i < gameData.bossAnnihilationDifficulties.Length; i++)
            {
                Config.instance.BossAnnihilation.BossAnnihilationDifficultyList.Add(new BossAnnihilationDifficulty(gameData.bossAnnihilationDifficulties[i].tradition, gameData.bossAnnihilationDifficulties[i].recommendPower));
            }

            for (int i = 0; i < gameData.bossAnnihilationAvailableRewards.Length; i++)
            {
                Config.instance.BossAnnihilation.BossAnnihilationAvailableRewardList.Add(new BossAnnihilationAvailableReward(gameData.bossAnnihilationAvailableRewards[i].tradition, gameData.bossAnnihilationAvailableRewards[i].rewardNo, gameData.bossAnnihilationAvailableRewards[i].itemId));
            }

            for (int i = 0; i < gameData.bossAnnihilationOpenSchedules.Length; i++)
            {
                Config.instance.BossAnnihilation.OpenScheduleList.Add(new OpenSchedule(gameData.bossAnnihilationOpenSchedules[i].scheduleId, gameData.bossAnnihilationOpenSchedules[i].openTime));
            }
            #endregion

            #region tradeShip, TradeShipDifficulty, TradeShipAvailableReward, TradeShipObstacle, TradeShipStep, TradeShipOpenSchedule, TradeShipObject

            WPDTradeShip objTradeShip = gameData.tradeShip;
            // tradeShip is required. Its six child tables are appended flat to the new object in
            // array order.
            Config.instance.TradeShip = new TradeShip(objTradeShip.requiredMainQuestId, objTradeShip.enterCount, objTradeShip.sceneName, objTradeShip.startDelayTime, objTradeShip.limitTime, objTradeShip.rewardDuration, objTradeShip.maxMemberCount
                                                    , objTradeShip.startXPosition, objTradeShip.startYPosition, objTradeShip.startZPosition, objTradeShip.startRadius, objTradeShip.objectPoint
                                                    , objTradeShip.exp2xUnOwnDia, objTradeShip.exp3xUnOwnDia
                                                    , objTradeShip.locationId, objTradeShip.teleportConsumeFp
                                                    , objTradeShip.requiredMountTier, objTradeShip.pkEnabled);

            for (int i = 0; i < gameData.tradeShipDifficulties.Length; i++)
            {
                Config.instance.TradeShip.TradeShipDifficultyList.Add(new TradeShipDifficulty(gameData.tradeShipDifficulties[i].tradition, gameData.tradeShipDifficulties[i].isAdvanced
                                                                                            , gameData.tradeShipDifficulties[i].recommendPower, gameData.tradeShipDifficulties[i].exp, gameData.tradeShipDifficulties[i].ownGold));
            }

            for (int i = 0; i < gameData.tradeShipAvailableRewards.Length; i++)
            {
                Config.instance.TradeShip.TradeShipAvailableRewardList.Add(new TradeShipAvailableReward(gameData.tradeShipAvailableRewards[i].tradition, gameData.tradeShipAvailableRewards[i].rewardNo, gameData.tradeShipAvailableRewards[i].itemId, gameData.tradeShipAvailableRewards[i].isAdvanced));
            }

            for (int i = 0; i < gameData.tradeShipObstacles.Length; i++)
            {
                Config.instance.TradeShip.TradeShipObstacleList.Add(new TradeShipObstacle(gameData.tradeShipObstacles[i].obstacleId, gameData.tradeShipObstacles[i].xPosition, gameData.tradeShipObstacles[i].yPosition, gameData.tradeShipObstacles[i].zPosition));
            }

            for (int i = 0; i < gameData.tradeShipSteps.Length; i++)
            {
                Config.instance.TradeShip.TradeShipStepList.Add(new TradeShipStep(gameData.tradeShipSteps[i].stepId, gameData.tradeShipSteps[i].stepType, gameData.tradeShipSteps[i].requiredMonsterCount, gameData.tradeShipSteps[i].obstacleId));
            }

            for (int i = 0; i < gameData.tradeShipOpenSchedules.Length; i++)
            {
                Config.instance.TradeShip.OpenScheduleList.Add(new OpenSchedule(gameData.tradeShipOpenSchedules[i].scheduleId, gameData.tradeShipOpenSchedules[i].openTime));
            }

            for (int i = 0; i < gameData.tradeShipObjects.Length; i++)
            {
                Config.instance.TradeShip.TradeShipObjectList.Add(new TradeShipObject(gameData.tradeShipObjects[i].tradition, gameData.tradeShipObjects[i].isAdvanced, gameData.tradeShipObjects[i].objectId,
                    gameData.tradeShipObjects[i].monsterId, gameData.tradeShipObjects[i].xPosition, gameData.tradeShipObjects[i].yPosition,
                    gameData.tradeShipObjects[i].zPosition, gameData.tradeShipObjects[i].stepId, gameData.tradeShipObjects[i].hitMessageDisplayable, gameData.tradeShipObjects[i].hitMessageDisplayInterval));
            }
            #endregion

            #region inAppProducts, inAppProductPrices
            // In-app products come first, then prices per store type are attached by
            // InAppProductId.
            Config.instance.InAppProductList = new List<InAppProduct>();

            for (int i = 0; i < gameData.inAppProducts.Length; i++)
            {
                Config.instance.InAppProductList.Add(new InAppProduct(gameData.inAppProducts[i].inAppProductId, gameData.inAppProducts[i].inAppProductKey, gameData.inAppProducts[i].price, gameData.inAppProducts[i].unOwnDia
                                                            , gameData.inAppProducts[i].isAvailableFirstPurchase, gameData.inAppProducts[i].firstPurchaseOwnDia, gameData.inAppProducts[i].firstPurchaseDiscountRate));
            }

            for (int i = 0; i < gameData.inAppProductPrices.Length; i++)
            {
                int nInAppProductId = gameData.inAppProductPrices[i].inAppProductId;
                // A price row for an unknown product throws at the Add.
                InAppProduct inAppProduct = Config.instance.InAppProductList.Find(a => a.InAppProductId == nInAppProductId);
                inAppProduct.InAppProductPriceList.Add(new InAppProductPrice(nInAppProductId, gameData.inAppProductPrices[i].storeType, gameData.inAppProductPrices[i].priceString));
            }
            #endregion

            #region LevelUpMasterEvent, LevelUpMasterEventEntry, LevelUpMasterEventEntryReward
            WPDLevelUpMasterEvent objLevelUpMasterEvent = gameData.levelUpMasterEvent;
            // Optional event. Unlike the unguarded lookups above, an entry reward whose entryId
            // matches no entry is skipped without error.
            if(objLevelUpMasterEvent != null)
            {
                Config.instance.LevelUpMasterEvent = new LevelUpMasterEvent(objLevelUpMasterEvent.name, objLevelUpMasterEvent.nameKey, objLevelUpMasterEvent.description, objLevelUpMasterEvent.descriptionKey
                                                                            , objLevelUpMasterEvent.startTime, objLevelUpMasterEvent.endTime, objLevelUpMasterEvent.rewardStartTime, objLevelUpMasterEvent.rewardEndTime);

                for (int i = 0; i < gameData.levelUpMasterEventEntries.Length; i++)
                {
                    Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Add(new LevelUpMasterEventEntry(gameData.levelUpMasterEventEntries[i].entryId, gameData.levelUpMasterEventEntries[i].requiredHeroLevel, gameData.levelUpMasterEventEntries[i].limitCount));
                }

                for (int i = 0; i < gameData.levelUpMasterEventEntryRewards.Length; i++)
                {
                    int nEntryId = gameData.levelUpMasterEventEntryRewards[i].entryId;
                    LevelUpMasterEventEntry levelUpMasterEventEntry = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Find(a => a.EntryId == nEntryId);
                    if (levelUpMasterEventEntry != null)
                    {
                        levelUpMasterEventEntry.LevelUpMasterEventEntryRewardList.Add(new LevelUpMasterEventEntryReward(nEntryId, gameData.levelUpMasterEventEntryRewards[i].rewardNo, gameData.levelUpMasterEventEntryRewards[i].itemId, gameData.levelUpMasterEventEntryRewards[i].count));
                    }
                }
            }
            #endregion LevelUpMasterEvent

            #region BossSlayerEvent, BossSlayerEventRanking, BossSlayerEventRankingReward 
            WPDBossSlayerEvent objBossSlayerEvent = gameData.bossSlayerEvent;
            // Optional boss slayer event. Ranking rewards whose ranking is missing are skipped.
            if(objBossSlayerEvent != null)
            {
                Config.instance.BossSlayerEvent = new BossSlayerEvent(objBossSlayerEvent.name, objBossSlayerEvent.nameKey, objBossSlayerEvent.description, objBossSlayerEvent.descriptionKey
                                                                        , objBossSlayerEvent.startTime, objBossSlayerEvent.endTime, objBossSlayerEvent.rewardStartTime, objBossSlayerEvent.rewardEndTime);

                for (int i = 0; i < gameData.bossSlayerEventRankings.Length; i++)
                {
                    Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Add(new BossSlayerEventRanking(gameData.bossSlayerEventRankings[i].ranking, gameData.bossSlayerEventRankings[i].minKillCount));
                }

                for (int i = 0; i < gameData.bossSlayerEventRankingRewards.Length; i++)
                {
                    int nRanking = gameData.bossSlayerEventRankingRewards[i].ranking;
                    BossSlayerEventRanking bossSlayerEventRanking = Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(a => a.Ranking == nRanking);
                    if (bossSlayerEventRanking != null)
                    {
                        bossSlayerEventRanking.BossSlayerEventRankingRewardList.Add(new BossSlayerEventRankingReward(nRanking, gameData.bossSlayerEventRankingRewards[i].rewardNo, gameData.bossSlayerEventRankingRewards[i].itemId, gameData.bossSlayerEventRankingRewards[i].count));
                    }
                }
            }
            #endregion BossSlayerEvent

            #region ChargeMasterEvent, ChargeMasterEventRanking, ChargeMasterEventRankingReward 
            WPDChargeMasterEvent objChargeMasterEvent = gameData.chargeMasterEvent;
            // Optional charge event, with the same guarded ranking lookup.
            if(objChargeMasterEvent != null)
            {
                Config.instance.ChargeMasterEvent = new ChargeMasterEvent(objChargeMasterEvent.name, objChargeMasterEvent.nameKey, objChargeMasterEvent.description, objChargeMasterEvent.descriptionKey
                                                                        , objChargeMasterEvent.startTime, objChargeMasterEvent.endTime, objChargeMasterEvent.rewardStartTime, objChargeMasterEvent.rewardEndTime);

                for (int i = 0; i < gameData.chargeMasterEventRankings.Length; i++)
                {
                    Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Add(new ChargeMasterEventRanking(gameData.chargeMasterEventRankings[i].ranking, gameData.chargeMasterEventRankings[i].minChargeUnOwnDia));
                }

                for (int i = 0; i < gameData.chargeMasterEventRankingRewards.Length; i++)
                {
                    int nRanking = gameData.chargeMasterEventRankingRewards[i].ranking;
                    ChargeMasterEventRanking chargeMasterEventRanking = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(a => a.Ranking == nRanking);
                    if (chargeMasterEventRanking != null)
                    {
                        chargeMasterEventRanking.ChargeMasterEventRankingRewardList.Add(new ChargeMasterEventRankingReward(nRanking, gameData.chargeMasterEventRankingRewards[i].rewardNo, gameData.chargeMasterEventRankingRewards[i].itemId, gameData.chargeMasterEventRankingRewards[i].count));
                    }
                }
            }
            #endregion ChargeMasterEvent

            #region ConsumeMasterEvent, ConsumeMasterEventRanking, ConsumeMasterEventRankingReward 
            WPDConsumeMasterEvent objConsumeMasterEvent = gameData.consumeMasterEvent;
            // Optional consume event, with the same guarded ranking lookup.
            if(objConsumeMasterEvent != null)
            {
                Config.instance.ConsumeMasterEvent = new ConsumeMasterEvent(objConsumeMasterEvent.name, objConsumeMasterEvent.nameKey, objConsumeMasterEvent.description, objConsumeMasterEvent.descriptionKey
                                                                            , objConsumeMasterEvent.startTime, objConsumeMasterEvent.endTime, objConsumeMasterEvent.rewardStartTime, objConsumeMasterEvent.rewardEndTime);

                for (int i = 0; i < gameData.consumeMasterEventRankings.Length; i++)
                {
                    Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Add(new ConsumeMasterEventRanking(gameData.consumeMasterEventRankings[i].ranking, gameData.consumeMasterEventRankings[i].minConsumeUnOwnDia));
                }

                for (int i = 0; i < gameData.consumeMasterEventRankingRewards.Length; i++)
                {
                    int nRanking = gameData.consumeMasterEventRankingRewards[i].ranking;
                    ConsumeMasterEventRanking consumeMasterEventRanking = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(a => a.Ranking == nRanking);
                    if (consumeMasterEventRanking != null)
                    {
                        consumeMasterEventRanking.ConsumeMasterEventRankingRewardList.Add(new ConsumeMasterEventRankingReward(nRanking, gameData.consumeMasterEventRankingRewards[i].rewardNo, gameData.consumeMasterEventRankingRewards[i].itemId, gameData.consumeMasterEventRankingRewards[i].count));
                    }
                }
            }
            #endregion ConsumeMasterEvent

            #region SuperCashbackEvent
            WPDSuperCashbackEvent objSuperCashbackEvent = gameData.superCashbackEvent;
            // Optional cashback event. Rankings and entries are appended flat, without lookups.
            if(objSuperCashbackEvent != null)
            {
                Config.instance.SuperCashbackEvent = new SuperCashbackEvent(objSuperCashbackEvent.name, objSuperCashbackEvent.nameKey, objSuperCashbackEvent.description, objSuperCashbackEvent.descriptionKey);

                for (int i = 0; i < gameData.superCashbackEventRankings.Length; i++)
                {
                    Config.instance.SuperCashbackEvent.SuperCashbackEventRankingList.Add(new SuperCashbackEventRanking(gameData.superCashbackEventRankings[i].ranking, gameData.superCashbackEventRankings[i].cashbackRate));
                }
                for (int i = 0; i < gameData.superCashbackEventEntries.Length; i++)
                {
                    Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Add(new SuperCashbackEventEntry(gameData.superCashbackEventEntries[i].entryId, gameData.superCashbackEventEntries[i].eventDate));
                }
            }
            #endregion SppercashbackEvent

            #region continuationChargeEntries, continuationChargeEntryReward, dailyChargeEntries, dailyChargeEntryReward, accumulateChargeEntries, accumulateChargeEntryReward, accumulateConsumeEntries, accumulateConsumeEntryReward
            // These four entry lists are rebuilt on every parse, with no null check on the source
            // object. Reward rows whose entryId has no entry are skipped.
            Config.instance.ContinuationChargeEntryList = new List<ContinuationChargeEntry>();

            for (int i = 0; i < gameData.continuationChargeEntries.Length; i++)
            {
                Config.instance.ContinuationChargeEntryList.Add(new ContinuationChargeEntry(gameData.continuationChargeEntries[i].entryId, gameData.continuationChargeEntries[i].dayCount));
            }

            for (int i = 0; i < gameData.continuationChargeEntryRewards.Length; i++)
            {
                int nEntryId = gameData.continuationChargeEntryRewards[i].entryId;
                ContinuationChargeEntry continuationChargeEntry = Config.instance.ContinuationChargeEntryList.Find(a => a.EntryId == nEntryId);
                if (continuationChargeEntry != null)
                {
                    continuationChargeEntry.ContinuationChargeEntryRewardList.Add(new ContinuationChargeEntryReward(nEntryId, gameData.continuationChargeEntryRewards[i].rewardNo, gameData.continuationChargeEntryRewards[i].itemId, gameData.continuationChargeEntryRewards[i].count));
                }
            }

            // Daily charge entries with their reward rows attached by EntryId, skipping unknown
            // ids.
            Config.instance.DailyChargeEntryList = new List<DailyChargeEntry>();

            for (int i = 0; i < gameData.dailyChargeEntries.Length; i++)
            {
                Config.instance.DailyChargeEntryList.Add(new DailyChargeEntry(gameData.dailyChargeEntries[i].entryId, gameData.dailyChargeEntries[i].chargeDia));
            }

            for (int i = 0; i < gameData.dailyChargeEntryRewards.Length; i++)
            {
                int nEntryId = gameData.dailyChargeEntryRewards[i].entryId;
                DailyChargeEntry dailyChargeEntry = Config.instance.DailyChargeEntryList.Find(a => a.EntryId == nEntryId);
                if (dailyChargeEntry != null)
                {
                    dailyChargeEntry.DailyChargeEntryRewardList.Add(new DailyChargeEntryReward(nEntryId, gameData.dailyChargeEntryRewards[i].rewardNo, gameData.dailyChargeEntryRewards[i].itemId, gameData.dailyChargeEntryRewards[i].count));
                }
            }

            // Accumulated charge entries follow the same guarded pattern.
            Config.instance.AccumulateChargeEntryList = new List<AccumulateChargeEntry>();

            for (int i = 0; i < gameData.accumulateChargeEntries.Length; i++)
            {
                Config.instance.AccumulateChargeEntryList.Add(new AccumulateChargeEntry(gameData.accumulateChargeEntries[i].entryId, gameData.accumulateChargeEntries[i].chargeDia));
            }

            for (int i = 0; i < gameData.accumulateChargeEntryRewards.Length; i++)
            {
                int nEntryId = gameData.accumulateChargeEntryRewards[i].entryId;
                AccumulateChargeEntry accumulateChargeEntry = Config.instance.AccumulateChargeEntryList.Find(a => a.EntryId == nEntryId);
                if (accumulateChargeEntry != null)
                {
                    accumulateChargeEntry.AccumulateChargeEntryRewardList.Add(new AccumulateChargeEntryReward(nEntryId, gameData.accumulateChargeEntryRewards[i].rewardNo, gameData.accumulateChargeEntryRewards[i].itemId, gameData.accumulateChargeEntryRewards[i].count));
                }
            }

            // Accumulated consume entries follow the same guarded pattern.
            Config.instance.AccumulateConsumeEntryList = new List<AccumulateConsumeEntry>();

            for (int i = 0; i < gameData.accumulateConsumeEntries.Length; i++)
            {
                Config.instance.AccumulateConsumeEntryList.Add(new AccumulateConsumeEntry(gameData.accumulateConsumeEntries[i].entryId, gameData.accumulateConsumeEntries[i].consumeDia));
            }

            for (int i = 0; i < gameData.accumulateConsumeEntryRewards.Length; i++)
            {
                int nEntryId = gameData.accumulateConsumeEntryRewards[i].entryId;
                AccumulateConsumeEntry accumulateConsumeEntry = Config.instance.AccumulateConsumeEntryList.Find(a => a.EntryId == nEntryId);
                if (accumulateConsumeEntry != null)
                {
                    accumulateConsumeEntry.AccumulateConsumeEntryRewardList.Add(new AccumulateConsumeEntryReward(nEntryId, gameData.accumulateConsumeEntryRewards[i].rewardNo, gameData.accumulateConsumeEntryRewards[i].itemId, gameData.accumulateConsumeEntryRewards[i].count));
                }
            }
            #endregion 

            #region storyDungeonAdditionalEnters
            // Story dungeon extra entries keep difficulty, turn and itemId, and are not attached
            // to story dungeons.
            Config.instance.StoryDungeonAdditionalEnterList = new List<StoryDungeonAdditionalEnter>();
            for (int i = 0; i < gameData.storyDungeonAdditionalEnters.Length; i++)
            {
                Config.instance.StoryDungeonAdditionalEnterList.Add(new StoryDungeonAdditionalEnter(gameData.storyDungeonAdditionalEnters[i].difficulty
                                                                    , gameData.storyDungeonAdditionalEnters[i].turn, gameData.storyDungeonAdditionalEnters[i].itemId));
            }
            #endregion

            #region helpEntries 
            // Help entries keep both required and display-limit hero level and main quest, passed
            // through unchanged.
            Config.instance.HelpEntryList = new List<HelpEntry>();
            for (int i = 0; i < gameData.helpEntries.Length; i++)
            {
                Config.instance.HelpEntryList.Add(new HelpEntry(gameData.helpEntries[i].entryId, gameData.helpEntries[i].type, 
                    gameData.helpEntries[i].requiredHeroLevel, gameData.helpEntries[i].requiredMainQuestId, 
                    gameData.helpEntries[i].imageName, gameData.helpEntries[i].title, gameData.helpEntries[i].titleKey, 
                    gameData.helpEntries[i].description, gameData.helpEntries[i].descriptionKey
                    , gameData.helpEntries[i].displayLimitHeroLevel, gameData.helpEntries[i].displayLimitMainQuestId)
                );
            }
            #endregion

            #region Day30RewardEvent, Day30Reward
            // Replaced with a new object on every parse, so Day30RewardList holds only this data's
            // rows.
            Config.instance.Day30RewardEvent = new Day30RewardEvent();

            for (int i = 0; i < gameData.day30Rewards.Length; i++)
            {
                Config.instance.Day30RewardEvent.Day30RewardList.Add(new Day30Reward(gameData.day30Rewards[i].day, gameData.day30Rewards[i].fixedItemId, gameData.day30Rewards[i].fixedItemCount
                                                                                    , gameData.day30Rewards[i].itemId, gameData.day30Rewards[i].itemCount));
            }
            #endregion 

            #region firstChargeEvent, firstChargeEventReward
            WPDFirstChargeEvent objFirstChargeEvent = gameData.firstChargeEvent;
            // Optional first-charge event. Its rewards carry item and pet fields side by side.
            if(objFirstChargeEvent != null)
            {
                Config.instance.FirstChargeEvent = new FirstChargeEvent(objFirstChargeEvent.startTime, objFirstChargeEvent.endTime);

                for (int i = 0; i < gameData.firstChargeEventRewards.Length; i++)
                {
                    Config.instance.FirstChargeEvent.FirstChargeEventRewardList.Add(new FirstChargeEventReward(gameData.firstChargeEventRewards[i].rewardNo, gameData.firstChargeEventRewards[i].type, gameData.firstChargeEventRewards[i].itemId, gameData.firstChargeEventRewards[i].itemCount
                                                                                                                , gameData.firstChargeEventRewards[i].petId, gameData.firstChargeEventRewards[i].petInstanceId));
                }
            }
            #endregion

            #region levelUpPackageEvent, levelUpPackageEventEntry 
            WPDLevelUpPackageEvent objLevelUpPackageEvent = gameData.levelUpPackageEvent;
            // Optional level-up package event, with entries appended in array order.
            if(objLevelUpPackageEvent != null)
            {
                Config.instance.LevelUpPackageEvent = new LevelUpPackageEvent(objLevelUpPackageEvent.startTime, objLevelUpPackageEvent.endTime, objLevelUpPackageEvent.rewardDay);

                for (int i = 0; i < gameData.levelUpPackageEventEntries.Length; i++)
                {
                    Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Add(new LevelUpPackageEventEntry(gameData.levelUpPackageEventEntries[i].entryId, gameData.levelUpPackageEventEntries[i].requiredHeroLevel,
                                                                                                                        gameData.levelUpPackageEventEntries[i].moneyType, gameData.levelUpPackageEventEntries[i].amount));
                }
            }
            #endregion

            #region levelUpPackageEvent2, levelUpPackageEventEntry2
            WPDLevelUpPackageEvent2 objLevelUpPackageEvent2 = gameData.levelUpPackageEvent2;
            // Optional second package event. Its entries also carry an item id and count.
            if(objLevelUpPackageEvent2 != null)
            {
                Config.instance.LevelUpPackageEvent2 = new LevelUpPackageEvent2(objLevelUpPackageEvent2.startTime, objLevelUpPackageEvent2.endTime, objLevelUpPackageEvent2.rewardDay);

                for (int i = 0; i < gameData.levelUpPackageEvent2Entries.Length; i++)
                {
                    Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Add(new LevelUpPackageEvent2Entry(gameData.levelUpPackageEvent2Entries[i].entryId, gameData.levelUpPackageEvent2Entries[i].requiredHeroLevel,
                        gameData.levelUpPackageEvent2Entries[i].moneyType, gameData.levelUpPackageEvent2Entries[i].amount, gameData.levelUpPackageEvent2Entries[i].itemId, gameData.levelUpPackageEvent2Entries[i].itemCount));
                }
            }
            #endregion

            #region levelUpPackageEvent3, levelUpPackageEventEntry 
            WPDLevelUpPackageEvent3 objLevelUpPackageEvent3 = gameData.levelUpPackageEvent3;
            // Optional third package event, with the same shape as the first.
            if(objLevelUpPackageEvent3 != null)
            {
                Config.instance.LevelUpPackageEvent3 = new LevelUpPackageEvent3(objLevelUpPackageEvent3.startTime, objLevelUpPackageEvent3.endTime, objLevelUpPackageEvent3.rewardDay);

                for (int i = 0; i < gameData.levelUpPackageEvent3Entries.Length; i++)
                {
                    Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Add(new LevelUpPackageEvent3Entry(gameData.levelUpPackageEvent3Entries[i].entryId, gameData.levelUpPackageEvent3Entries[i].requiredHeroLevel,
                                                                                                                        gameData.levelUpPackageEvent3Entries[i].moneyType, gameData.levelUpPackageEvent3Entries[i].amount));
                }
            }
            #endregion

            #region dungeonKingEvent, dungeonKingEventEntry
            WPDDungeonKingEvent objDungeonKingEvent = gameData.dungeonKingEvent;
            // Optional dungeon king event. Entries keep the required clear count and reward item.
            if(objDungeonKingEvent != null)
            {
                Config.instance.DungeonKingEvent = new DungeonKingEvent(objDungeonKingEvent.startTime, objDungeonKingEvent.endTime);

                for (int i = 0; i < gameData.dungeonKingEventEntries.Length; i++)
                {
                    Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Add(new DungeonKingEventEntry(gameData.dungeonKingEventEntries[i].entryId, gameData.dungeonKingEventEntries[i].requiredClearCount,
                                                                                                                gameData.dungeonKingEventEntries[i].itemId, gameData.dungeonKingEventEntries[i].itemCount));
                }
            }
            #endregion

            #region fullMoonBuffs
            // Full moon buffs with color code, attribute and value, replaced as a whole.
            Config.instance.FullMoonBuffList = new List<FullMoonBuff>();

            for (int i = 0; i < gameData.fullMoonBuffs.Length; i++)
            {
                Config.instance.FullMoonBuffList.Add(new FullMoonBuff(gameData.fullMoonBuffs[i].buffId, gameData.fullMoonBuffs[i].name, gameData.fullMoonBuffs[i].nameKey,
                    gameData.fullMoonBuffs[i].description, gameData.fullMoonBuffs[i].descriptionKey, gameData.fullMoonBuffs[i].colorCode, gameData.fullMoonBuffs[i].attrId, gameData.fullMoonBuffs[i].value));
            }
            #endregion

            #region essenceExchangeRounds, essenceExchangeRoundEntries, essenceExchangeRoundRewardEntries
            for (int i = 0; i < gameData.essenceExchangeRounds.Length; i++)
            {
                int nContinentId = gameData.essenceExchangeRounds[i].continentId;
                // Essence exchange rounds attach to continents by id. Entries and reward entries
                // then find the round by Round within that continent, and both lookups are
                // unguarded.
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                continent.EssenceExchangeRoundList.Add(new EssenceExchangeRound(nContinentId, gameData.essenceExchangeRounds[i].round, gameData.essenceExchangeRounds[i].requiredGold, gameData.essenceExchangeRounds[i].exp));
            }

            for (int i = 0; i < gameData.essenceExchangeRoundEntries.Length; i++)
            {
                int nContinentId = gameData.essenceExchangeRoundEntries[i].continentId;
                int nRound = gameData.essenceExchangeRoundEntries[i].round;
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                // Round numbers restart per continent: round 1 of continent 3 and round 1 of
                // continent 4 are different parents.
                EssenceExchangeRound essenceExchangeRound = continent.EssenceExchangeRoundList.Find(a => a.Round == nRound);
                essenceExchangeRound.EssenceExchangeRoundEntryList.Add(new EssenceExchangeRoundEntry(nContinentId, nRound, gameData.essenceExchangeRoundEntries[i].monsterCharacterId, gameData.essenceExchangeRoundEntries[i].essenceItemId
                                                                                , gameData.essenceExchangeRoundEntries[i].essenceCount, gameData.essenceExchangeRoundEntries[i].itemId, gameData.essenceExchangeRoundEntries[i].count
                                                                                , gameData.essenceExchangeRoundEntries[i].owned, gameData.essenceExchangeRoundEntries[i].nameKey));
            }

            for (int i = 0; i < gameData.essenceExchangeRoundRewardEntries.Length; i++)
            {
                int nContinentId = gameData.essenceExchangeRoundRewardEntries[i].continentId;
                int nRound = gameData.essenceExchangeRoundRewardEntries[i].round;
                Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
                EssenceExchangeRound essenceExchangeRound = continent.EssenceExchangeRoundList.Find(a => a.Round == nRound);
                essenceExchangeRound.EssenceExchangeRoundRewardEntryList.Add(new EssenceExchangeRoundRewardEntry(nContinentId, nRound, gameData.essenceExchangeRoundRewardEntries[i].entryNo, gameData.essenceExchangeRoundRewardEntries[i].itemId, gameData.essenceExchangeRoundRewardEntries[i].count
                                                                                , gameData.essenceExchangeRoundRewardEntries[i].owned));
            }
            #endregion

            #region gearAttrEnchantLevelAttrs
            for (int i = 0; i < gameData.gearAttrEnchantLevelAttrs.Length; i++)
            {
                int nGearId = gameData.gearAttrEnchantLevelAttrs[i].gearId;
                // Guarded lookup: an attribute row for a gearId with no gear is skipped instead of
                // throwing.
                Gear gear = Config.instance.GearList.Find(a => a.GearId == nGearId);
                if (gear != null)
                {
                    gear.GearAttrEnchantLevelAttrList.Add(new GearAttrEnchantLevelAttr(nGearId, gameData.gearAttrEnchantLevelAttrs[i].attrEnchantLevel, gameData.gearAttrEnchantLevelAttrs[i].attrId, gameData.gearAttrEnchantLevelAttrs[i].value));
                }
            }
            #endregion

            #region gearAttrEnchantRecipes
            // Attribute enchant recipes per attribute enchant level, flat.
            Config.instance.GearAttrEnchantRecipeList = new List<GearAttrEnchantRecipe>();
            for (int i = 0; i < gameData.gearAttrEnchantRecipes.Length; i++)
            {
                Config.instance.GearAttrEnchantRecipeList.Add(new GearAttrEnchantRecipe(gameData.gearAttrEnchantRecipes[i].attrEnchantLevel, gameData.gearAttrEnchantRecipes[i].gold, gameData.gearAttrEnchantRecipes[i].materialItemCount));
            }
            #endregion

            #region gearRunes, gearRuneEnchantSettings, gearRuneEnchantRecipes, gearTypeRunes
            // Rune tables are four flat lists related only by runeId, gearId, gearType, tier and
            // grade numbers.
            Config.instance.GearRuneList = new List<GearRune>();
            for (int i = 0; i < gameData.gearRunes.Length; i++)
            {
                Config.instance.GearRuneList.Add(new GearRune(gameData.gearRunes[i].runeId, gameData.gearRunes[i].attrId, gameData.gearRunes[i].materialItemId));
            }

            Config.instance.GearRuneEnchantSettingList = new List<GearRuneEnchantSetting>();
            for(int i = 0; i < gameData.gearRuneEnchantSettings.Length; i++)
            {
                Config.instance.GearRuneEnchantSettingList.Add(new GearRuneEnchantSetting(gameData.gearRuneEnchantSettings[i].gearId, gameData.gearRuneEnchantSettings[i].grade, gameData.gearRuneEnchantSettings[i].runeId, gameData.gearRuneEnchantSettings[i].maxValue));
            }

            Config.instance.GearRuneEnchantRecipeList = new List<GearRuneEnchantRecipe>();
            for(int i = 0; i < gameData.gearRuneEnchantRecipes.Length; i++)
            {
                Config.instance.GearRuneEnchantRecipeList.Add(new GearRuneEnchantRecipe(gameData.gearRuneEnchantRecipes[i].tier, gameData.gearRuneEnchantRecipes[i].grade, gameData.gearRuneEnchantRecipes[i].gold, gameData.gearRuneEnchantRecipes[i].materialItemCount));
            }

            Config.instance.GearTypeRuneList = new List<GearTypeRune>();
            for(int i = 0; i < gameData.gearTypeRunes.Length; i++)
            {
                Config.instance.GearTypeRuneList.Add(new GearTypeRune(gameData.gearTypeRunes[i].gearType, gameData.gearTypeRunes[i].runeId));
            }
            #endregion

            #region petEquippedSlotExtendRecipes
            // Pet equipped-slot extension costs per slot id.
            Config.instance.PetEquippedSlotExtendRecipeList = new List<PetEquippedSlotExtendRecipe>();
            for(int i = 0; i < gameData.petEquippedSlotExtendRecipes.Length; i++)
            {
                Config.instance.PetEquippedSlotExtendRecipeList.Add(new PetEquippedSlotExtendRecipe(gameData.petEquippedSlotExtendRecipes[i].slotId, gameData.petEquippedSlotExtendRecipes[i].unOwnDia));
            }
            #endregion

            #region patterns

            // Patterns with looting range, duration and grade, in array order.
            Config.instance.PatternList = new List<Pattern>();
            for (int i = 0; i < gameData.patterns.Length; i++)
            {
                Config.instance.PatternList.Add(new Pattern(gameData.patterns[i].patternId, gameData.patterns[i].name, gameData.patterns[i].nameKey, gameData.patterns[i].description,
                                                            gameData.patterns[i].descriptionKey, gameData.patterns[i].lootingRange, gameData.patterns[i].duration, gameData.patterns[i].grade));
            }
            #endregion

            #region gearAttrEnchantLevelInheritRecipes
            // Attribute enchant inheritance recipes, in the same shape as the enchant level
            // inheritance recipes.
            Config.instance.GearAttrEnchantLevelInheritRecipeList = new List<GearAttrEnchantLevelInheritRecipe>();
            for (int i = 0; i < gameData.gearAttrEnchantLevelInheritRecipes.Length; i++)
            {
                Config.instance.GearAttrEnchantLevelInheritRecipeList.Add(new GearAttrEnchantLevelInheritRecipe(gameData.gearAttrEnchantLevelInheritRecipes[i].attrEnchantLevel
                                                            , gameData.gearAttrEnchantLevelInheritRecipes[i].gold, gameData.gearAttrEnchantLevelInheritRecipes[i].goldRate
                                                            , gameData.gearAttrEnchantLevelInheritRecipes[i].unOwnDia)
                );
            }
            #endregion 

            #region skyDungeons, skyDungeonAvailableReward, skyDungeonObstacle, skyDungeonClearGrades 
            // Sky dungeons carry a continentId but are kept in their own list, not attached to
            // continents like story dungeons.
            Config.instance.SkyDungeonList = new List<SkyDungeon>();

            for (int i = 0; i < gameData.skyDungeons.Length; i++)
            {
                Config.instance.SkyDungeonList.Add(new SkyDungeon(gameData.skyDungeons[i].dungeonId, gameData.skyDungeons[i].continentId, gameData.skyDungeons[i].name, gameData.skyDungeons[i].nameKey, gameData.skyDungeons[i].requiredMainQuestId,
                    gameData.skyDungeons[i].maxMemberCount, gameData.skyDungeons[i].sceneName, gameData.skyDungeons[i].startDelayTime, gameData.skyDungeons[i].limitTime, gameData.skyDungeons[i].rewardDuration,
                    gameData.skyDungeons[i].startXPosition, gameData.skyDungeons[i].startYPosition, gameData.skyDungeons[i].startZPosition, gameData.skyDungeons[i].startRadius, gameData.skyDungeons[i].locationId,
                    gameData.skyDungeons[i].requiredConsumeFp, gameData.skyDungeons[i].requiredMountTier, gameData.skyDungeons[i].rewardPick2UnOwnDia, 
                    gameData.skyDungeons[i].rewardPick3UnOwnDia, gameData.skyDungeons[i].rewardPick4UnOwnDia, gameData.skyDungeons[i].rewardPickAllUnOwnDia));
            }

            for (int i = 0; i < gameData.skyDungeonAvailableRewards.Length; i++)
            {
                int nDungeonId = gameData.skyDungeonAvailableRewards[i].dungeonId;
                SkyDungeon skyDungeon = Config.instance.SkyDungeonList.Find(a => a.DungeonId == nDungeonId);

                // Guarded: rewards and obstacles for an unknown dungeon id are dropped.
                if(skyDungeon != null)
                    skyDungeon.SkyDungeonAvailableRewardList.Add(new SkyDungeonAvailableReward(nDungeonId, gameData.skyDungeonAvailableRewards[i].rewardNo, gameData.skyDungeonAvailableRewards[i].itemId));
            }

            for (int i = 0; i < gameData.skyDungeonObstacles.Length; i++)
            {
                int nDungeonId = gameData.skyDungeonObstacles[i].dungeonId;
                SkyDungeon skyDungeon = Config.instance.SkyDungeonList.Find(a => a.DungeonId == nDungeonId);

                if(skyDungeon != null)
                    skyDungeon.SkyDungeonObstacleList.Add(new SkyDungeonObstacle(nDungeonId, gameData.skyDungeonObstacles[i].obstacleId));
            }

            // Sky dungeon clear grades, flat, with gold and exp factors.
            Config.instance.SkyDungeonClearGradeList = new List<SkyDungeonClearGrade>();
            for (int i = 0; i < gameData.skyDungeonClearGrades.Length; i++)
            {
                Config.instance.SkyDungeonClearGradeList.Add(new SkyDungeonClearGrade(gameData.skyDungeonClearGrades[i].clearGradeId, gameData.skyDungeonClearGrades[i].playTimeLimit,
                    gameData.skyDungeonClearGrades[i].goldRewardFactor, gameData.skyDungeonClearGrades[i].expRewardFactor));
            }
            #endregion 

            #region costumeTypes, costumes, costumeLevel, costumeLevelAttr
            // Costume types and costumes are separate lists. Costume levels and their attributes
            // are attached with guarded lookups.
            Config.instance.CostumeTypeList = new List<CostumeType>();

            for (int i = 0; i < gameData.costumeTypes.Length; i++)
            {
                Config.instance.CostumeTypeList.Add(new CostumeType(gameData.costumeTypes[i].type, gameData.costumeTypes[i].name, gameData.costumeTypes[i].nameKey, gameData.costumeTypes[i].grade, 
                                                        gameData.costumeTypes[i].materialItemId, gameData.costumeTypes[i].disassembleItemId));
            }

            Config.instance.CostumeList = new List<Costume>();

            for (int i = 0; i < gameData.costumes.Length; i++)
            {
                Config.instance.CostumeList.Add(new Costume(gameData.costumes[i].costumeId, gameData.costumes[i].type, gameData.costumes[i].name, gameData.costumes[i].nameKey,
                    gameData.costumes[i].description, gameData.costumes[i].descriptionKey, gameData.costumes[i].heroId));
            }

            for (int i = 0; i < gameData.costumeLevels.Length; i++)
            {
                int nCostumeId = gameData.costumeLevels[i].costumeId;
                Costume costume = Config.instance.CostumeList.Find(a => a.CostumeId == nCostumeId);
                
                // A level row for an unknown costume is skipped.
                if(costume != null)
                    costume.CostumeLevelList.Add(new CostumeLevel(nCostumeId, gameData.costumeLevels[i].level, gameData.costumeLevels[i].materialItemCount, gameData.costumeLevels[i].disassembleItemCount));
            }

            for (int i = 0; i < gameData.costumeLevelAttrs.Length; i++)
            {
                int nCostumeId = gameData.costumeLevelAttrs[i].costumeId;
                Costume costume = Config.instance.CostumeList.Find(a => a.CostumeId == nCostumeId);

                if (costume != null)
                {
                    int nLevel = gameData.costumeLevelAttrs[i].level;
                    // Two-level guarded lookup: an attribute whose costume or level is missing is
                    // dropped without error.
                    CostumeLevel costumeLevel = costume.CostumeLevelList.Find(a => a.Level == nLevel);
                    if (costumeLevel != null)
                    {
                        costumeLevel.CostumeLevelAttrList.Add(new CostumeLevelAttr(nCostumeId, nLevel, gameData.costumeLevelAttrs[i].attrId, gameData.costumeLevelAttrs[i].value));
                    }
                }
            }
            #endregion

            #region deadTipLowLevelEntries
            // Low-level death tips with level range, required menu activation, display sequence
            // and repeat count.
            Config.instance.DeadTipLowLevelEntryList = new List<DeadTipLowLevelEntry>();
            for (int i = 0; i < gameData.deadTipLowLevelEntries.Length; i++)
            {
                Config.instance.DeadTipLowLevelEntryList.Add(new DeadTipLowLevelEntry(gameData.deadTipLowLevelEntries[i].entryId, gameData.deadTipLowLevelEntries[i].name, gameData.deadTipLowLevelEntries[i].nameKey,
                    gameData.deadTipLowLevelEntries[i].minLevel, gameData.deadTipLowLevelEntries[i].maxLevel, 
                    gameData.deadTipLowLevelEntries[i].requiredMenuActivationNo, gameData.deadTipLowLevelEntries[i].displaySeq, gameData.deadTipLowLevelEntries[i].repeatCount,
                    gameData.deadTipLowLevelEntries[i].iconName));
            }
            #endregion
            
            #region deadTipHighLevelEntries
            // High-level death tips with current and recommended names. Per-level values come in
            // the next list.
            Config.instance.DeadTipHighLevelEntryList = new List<DeadTipHighLevelEntry>();
            for (int i = 0; i < gameData.deadTipHighLevelEntries.Length; i++)
            {
                Config.instance.DeadTipHighLevelEntryList.Add(new DeadTipHighLevelEntry(gameData.deadTipHighLevelEntries[i].entryId, gameData.deadTipHighLevelEntries[i].name, gameData.deadTipHighLevelEntries[i].nameKey,
                    gameData.deadTipHighLevelEntries[i].currentName, gameData.deadTipHighLevelEntries[i].currentNameKey, 
                    gameData.deadTipHighLevelEntries[i].recommendName, gameData.deadTipHighLevelEntries[i].recommendNameKey));
            }
            #endregion 

            #region heroLevelDeadTipHighLevelEntries
            Config.instance.HeroLevelDeadTipHighLevelEntryList = new List<HeroLevelDeadTipHighLevelEntry>();
            for (int i = 0; i < gameData.heroLevelDeadTipHighLevelEntries.Length; i++)
            {
                Config.instance.HeroLevelDeadTipHighLevelEntryList.Add(new HeroLevelDeadTipHighLevelEntry(gameData.heroLevelDeadTipHighLevelEntries[i].level, 
                    gameData.heroLevelDeadTipHighLevelEntries[i].entryId, gameData.heroLevelDeadTipHighLevelEntries[i].value));
            }
            #endregion 

            #region pickCostumeAvailableProducts
            // Costume pick products keep store, category, item and sortNo. They are not sorted
            // here.
            Config.instance.PickAvailableCostumeList = new List<PickAvailableCostume>();
            for (int i = 0; i < gameData.pickCostumeAvailableProducts.Length; i++)
            {
                Config.instance.PickAvailableCostumeList.Add(new PickAvailableCostume(gameData.pickCostumeAvailableProducts[i].storeId, gameData.pickCostumeAvailableProducts[i].categoryId,
                    gameData.pickCostumeAvailableProducts[i].itemId, gameData.pickCostumeAvailableProducts[i].sortNo));
            }
            #endregion 

            #region eventLists 
            // Events are collected in array order, then sorted below.
            Config.instance.EventList = new List<Event>();

            for (int i = 0; i < gameData.eventLists.Length; i++)
            {
                Config.instance.EventList.Add(new Event(gameData.eventLists[i].eventId, gameData.eventLists[i].sortNo, gameData.eventLists[i].eventNameKey));
            }

            // Orders events by SortNo ascending, using a comparison that returns 1, -1 or 0. For
            // example, SortNo 3, 1, 2 becomes 1, 2, 3. List.Sort is not stable, so events with
            // equal SortNo may not keep their array order.
            Config.instance.EventList.Sort(delegate(Event a, Event b)
            {
                if (a.SortNo > b.SortNo) return 1;
                else if (a.SortNo < b.SortNo) return -1;
                else return 0;
            });
            #endregion

            #region gearUltimateAttrs
            // Ultimate gear attributes keep gearId, type, range and gemId, flat.
            Config.instance.GearUltimateAttrList = new List<GearUltimateAttr>();
            for (int i = 0; i < gameData.gearUltimateAttrs.Length; i++)
            {
                Config.instance.GearUltimateAttrList.Add(new GearUltimateAttr(gameData.gearUltimateAttrs[i].gearId, gameData.gearUltimateAttrs[i].type, 
                    gameData.gearUltimateAttrs[i].attrId, gameData.gearUltimateAttrs[i].minValue, gameData.gearUltimateAttrs[i].maxValue, 
                    gameData.gearUltimateAttrs[i].gemId));
            }       
            #endregion

            #region ultimateAwakeLevel
            // Awake levels per gear, each with its weighting factor.
            Config.instance.UltimateAwakeLevelList = new List<UltimateAwakeLevel>();
            for (int i = 0; i < gameData.ultimateAwakeLevels.Length; i++)
            {
                Config.instance.UltimateAwakeLevelList.Add(new UltimateAwakeLevel(gameData.ultimateAwakeLevels[i].gearId, gameData.ultimateAwakeLevels[i].awakeLevel, 
                    gameData.ultimateAwakeLevels[i].weightingFactor));
            }
            #endregion

            #region ultimateAwakeLevelAttr
            // Awake level attributes with their maximum value per gear, type, attribute and awake
            // level.
            Config.instance.UltimateAwakeLevelAttrList = new List<UltimateAwakeLevelAttr>();
            for (int i = 0; i < gameData.ultimateAwakeLevelAttrs.Length; i++)
            {
                Config.instance.UltimateAwakeLevelAttrList.Add(new UltimateAwakeLevelAttr(gameData.ultimateAwakeLevelAttrs[i].gearId, 
                    gameData.ultimateAwakeLevelAttrs[i].type, gameData.ultimateAwakeLevelAttrs[i].attrId, gameData.ultimateAwakeLevelAttrs[i].awakeLevel, 
                    gameData.ultimateAwakeLevelAttrs[i].attrMaxValue));
            }
            #endregion
            
            #region heroAdvanceQuests  
            // Advance quests keep the story dungeon id and difficulty as numbers, with no lookup
            // into the story dungeons.
            Config.instance.HeroAdvanceQuestList = new List<HeroAdvanceQuest>();
            for(int i = 0; i < gameData.heroAdvanceQuests.Length; i++)
            {
                Config.instance.HeroAdvanceQuestList.Add(new HeroAdvanceQuest(gameData.heroAdvanceQuests[i].advanceQuestId, gameData.heroAdvanceQuests[i].nameKey, 
                    gameData.heroAdvanceQuests[i].targetGuideKey, gameData.heroAdvanceQuests[i].moneyType, gameData.heroAdvanceQuests[i].moneyCount,
                    gameData.heroAdvanceQuests[i].storyDungeonId, gameData.heroAdvanceQuests[i].dungeonDifficulty, gameData.heroAdvanceQuests[i].targetCount));
            }
            #endregion

            #region ultimateGemExtractRecipe
            // The three ultimate gem recipe tables are flat, each replaced as a whole.
            Config.instance.UltimateGemExtractRecipeList = new List<UltimateGemExtractRecipe>();
            for(int i=0; i<gameData.ultimateGemExtractRecipes.Length; i++)
            {
                Config.instance.UltimateGemExtractRecipeList.Add(new UltimateGemExtractRecipe(gameData.ultimateGemExtractRecipes[i].itemId,
                    gameData.ultimateGemExtractRecipes[i].ultimateGemPieceId, gameData.ultimateGemExtractRecipes[i].acquiredCount));
            }
            #endregion

            #region ultimateGemCreateRecipe
            Config.instance.UltimateGemCreateRecipeList = new List<UltimateGemCreateRecipe>();
            for(int i=0; i<gameData.ultimateGemCreateRecipes.Length; i++)
            {
                Config.instance.UltimateGemCreateRecipeList.Add(new UltimateGemCreateRecipe(gameData.ultimateGemCreateRecipes[i].itemId
                    , gameData.ultimateGemCreateRecipes[i].requiredGold, gameData.ultimateGemCreateRecipes[i].ultimateGemPieceId
                    , gameData.ultimateGemCreateRecipes[i].requiredCount, gameData.ultimateGemCreateRecipes[i].successRate));
            }
            #endregion

            #region ultimateGemEnchantRecipe
            Config.instance.UltimateGemEnchantRecipeList = new List<UltimateGemEnchantRecipe>();
            for(int i=0; i<gameData.ultimateGemEnchantRecipes.Length; i++)
            {
                Config.instance.UltimateGemEnchantRecipeList.Add(new UltimateGemEnchantRecipe(gameData.ultimateGemEnchantRecipes[i].ultimateAwakeningLevel
                    , gameData.ultimateGemEnchantRecipes[i].attrId, gameData.ultimateGemEnchantRecipes[i].gold
                    , gameData.ultimateGemEnchantRecipes[i].unOwnDia, gameData.ultimateGemEnchantRecipes[i].materialItemId
                    , gameData.ultimateGemEnchantRecipes[i].materialItemCount, gameData.ultimateGemEnchantRecipes[i].randomMinValue
                    , gameData.ultimateGemEnchantRecipes[i].randomMaxValue));
            }
            #endregion

            #region ultimateEnchantRecipe
            // Ultimate enchant recipes per awakening level with gold, dia and material cost.
            Config.instance.UltimateEnchantRecipeList = new List<UltimateEnchantRecipe>();
            for(int i=0; i<gameData.ultimateEnchantRecipes.Length; i++)
            {
                Config.instance.UltimateEnchantRecipeList.Add(new UltimateEnchantRecipe(gameData.ultimateEnchantRecipes[i].ultimateAwakeningLevel
                    , gameData.ultimateEnchantRecipes[i].gold, gameData.ultimateEnchantRecipes[i].unOwnDia
                    , gameData.ultimateEnchantRecipes[i].materialItemId, gameData.ultimateEnchantRecipes[i].materialItemCount));
            }     
            #endregion

            #region ultimateEnchantResult
            // Enchant results per awakening level, gear and attribute, with an increase rate.
            Config.instance.UltimateEnchantResultList = new List<UltimateEnchantResult>();
            for(int i = 0; i < gameData.ultimateEnchantResults.Length; i++)
            {
                Config.instance.UltimateEnchantResultList.Add(new UltimateEnchantResult(gameData.ultimateEnchantResults[i].ultimateAwakeningLevel
                    , gameData.ultimateEnchantResults[i].gearId, gameData.ultimateEnchantResults[i].attrId
                    , gameData.ultimateEnchantResults[i].increaseRate));
            }
            #endregion

            #region ultimateGearComposeRecipe
            // Ultimate compose recipes per tier, with three assist item ids.
            Config.instance.UltimateGearComposeRecipeList = new List<UltimateGearComposeRecipe>();
            for(int i = 0; i < gameData.ultimateGearComposeRecipes.Length; i++)
            {
                Config.instance.UltimateGearComposeRecipeList.Add(new UltimateGearComposeRecipe(gameData.ultimateGearComposeRecipes[i].tier
                    , gameData.ultimateGearComposeRecipes[i].successRate, gameData.ultimateGearComposeRecipes[i].magicPowder
                    , gameData.ultimateGearComposeRecipes[i].assist1ItemId, gameData.ultimateGearComposeRecipes[i].assist2ItemId
                    , gameData.ultimateGearComposeRecipes[i].assist3ItemId));
            }
            #endregion

            #region ultimateAwakeRecipe
            // Last table of the parse. Awake recipes list a base material, three sub materials and
            // three rate-increase items per awakening level.
            Config.instance.UltimateAwakeRecipeList = new List<UltimateAwakeRecipe>();
            for(int i=0;i < gameData.ultimateAwakeRecipes.Length; i++)
            {
                Config.instance.UltimateAwakeRecipeList.Add(new UltimateAwakeRecipe(gameData.ultimateAwakeRecipes[i].ultimateAwakeningLevel
                    , gameData.ultimateAwakeRecipes[i].requiredGold, gameData.ultimateAwakeRecipes[i].baseMaterialItemId
                    , gameData.ultimateAwakeRecipes[i].baseMaterialItemCount, gameData.ultimateAwakeRecipes[i].subMaterial1ItemId
                    , gameData.ultimateAwakeRecipes[i].subMaterial1ItemCount, gameData.ultimateAwakeRecipes[i].subMaterial2ItemId
                    , gameData.ultimateAwakeRecipes[i].subMaterial2ItemCount, gameData.ultimateAwakeRecipes[i].subMaterial3ItemId
                    , gameData.ultimateAwakeRecipes[i].subMaterial3ItemCount, gameData.ultimateAwakeRecipes[i].rateIncrease1ItemId
                    , gameData.ultimateAwakeRecipes[i].rateIncrease2ItemId, gameData.ultimateAwakeRecipes[i].rateIncreaes3ItemId
                    , gameData.ultimateAwakeRecipes[i].successRate));
            }
            #endregion
        }
        #endregion
    }
}

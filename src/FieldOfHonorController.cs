/*
 * Controls the match scene. The constructor makes itself the static instance, registers exit and
 * abandon response handlers and defeat and victory event handlers, and marks the selected
 * character as being in this location. Once the scene has loaded, the view calls
 * CreateFieldOfHonorHero, which spawns the local hero and an AI opponent and starts the view's
 * FieldOfHonorStart coroutine, which later calls GameStart. Defeat, victory and abandon results
 * copy experience and fame back to the selected character, and the stats and level too when the
 * level has changed, before the result panel is shown.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using UnityEngine;

    /// <summary>
    /// 토벌전 <see cref="PlayerLocation.FieldOfHonor"/> Controller.
    /// </summary>
    public class FieldOfHonorController : InGameController
    {
        private FieldOfHonorView _view;

        private Vector3 PlayerStartingPosition;
        private Vector3 UserStartingPosition;

        CPvpUserObject PvpUser;

        float m_fStartDelay = 0.0f;

        #region Singleton-Related
        private static FieldOfHonorController _instance;

        /// <summary>
        /// Holds the most recently constructed controller; each new constructor call replaces it.
        /// </summary>
        public static FieldOfHonorController Inst
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion

        public FieldOfHonorController( View controlledView, byte subOperationCode = 1 )
            : base( controlledView, subOperationCode )
        {
            _view = controlledView as FieldOfHonorView;
            _location = PlayerLocation.FieldOfHonor;

            ResetInstanceController();
            Inst = this;

            OperationHandlers.Add( 147, new FieldOfHonorExitHandler( this ) );
            OperationHandlers.Add( 146, new FieldOfHonorAbandonHandler( this ) );
            // Defeat and victory events reach ReceiveFieldOfHonorDefeatEvent and
            // ReceiveFieldOfHonorVictoryEvent through these two handlers.
            EventSubCodeHandlers.Add( 121, new FieldOfHonorDefeatEventHandler( this ) );
            EventSubCodeHandlers.Add( 120, new FieldOfHonorVictoryEventHandler( this ) );

            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.FieldOfHonor;
            Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
            Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;

            Config.instance.SelectedPlayCharacter.AutoQuest = false;
            Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
            _view.FollowBackCamera( false );

            // The two heroes start 36 units apart on the z axis (18 and -18), at the same x and
            // height.
            UserStartingPosition = new Vector3( 1.67f, 3.61f, 18 );
            PlayerStartingPosition = new Vector3( 1.67f, 3.61f, -18 );
        }

        /// <summary>
        /// Spawns the local hero at full HP with its current FP at the player start and puts it on
        /// the Mob tag and layer, then builds the opponent from TargetAccountHero. If that hero id
        /// is already in HeroManager, the method returns early and the start coroutine is never
        /// launched.
        /// </summary>
        public void CreateFieldOfHonorHero()
        {
            Config.instance.FieldOfHonor.MyAccountHero.hp = (int)Config.instance.SelectedPlayCharacter.TotalMaxHp;
            Config.instance.FieldOfHonor.MyAccountHero.fp = Config.instance.SelectedPlayCharacter.Fp;

            CreatePlayerObject( Config.instance.FieldOfHonor.MyAccountHero );
            _view.gameUI.SendLog( "FieldOfHonor", 0 );
            _view.gameUI.SetLoadingProgressValue( 57.0f / 100 );
            FindPlayer().transform.position = PlayerStartingPosition;
            FindPlayer().tag = "Mob";
            FindPlayer().gameObject.layer = LayerMask.NameToLayer( "Mob" );

            AccountHero accountHero = new AccountHero(Config.instance.FieldOfHonor.TargetAccountHero);

            if( HeroManager.ContainsKey( accountHero.AccountHeroId ) )
            {
                return;
            }

            // The prefab path is "Avatar/Player1" followed by the parent hero id. For example,
            // parent id 2 loads "Avatar/Player12".
            GameObject obj = Resources.Load( "Avatar/Player1" + Config.instance.GetParentHeroId( accountHero.HeroId ) ) as GameObject;
            GameObject ap = Object.Instantiate( obj, AdjustDestinationPoint( new Vector3( UserStartingPosition.x, UserStartingPosition.y, UserStartingPosition.z ), accountHero.IsFlying ), Quaternion.Euler( 0, accountHero.RotationY, 0 ) );
            _view.gameUI.SendLog( "FieldOfHonor", 20 );
            _view.gameUI.SetLoadingProgressValue( 64.0f / 100 );
            ap.name = accountHero.AccountHeroId.ToString();
            // The prefab's CPlayerObject is removed so that the added CPvpUserObject drives this
            // avatar. Object.Destroy only takes effect at the end of the frame.
            Object.Destroy( ap.GetComponent<CPlayerObject>() );
            _view.gameUI.SendLog( "FieldOfHonor", 40 );
            _view.gameUI.SetLoadingProgressValue( 71.0f / 100 );
            CPvpUserObject c = ap.AddComponent<CPvpUserObject>();
            _view.gameUI.SendLog( "FieldOfHonor", 60 );
            _view.gameUI.SetLoadingProgressValue( 78.0f / 100 );
            PvpUser = c;
            c.Id = accountHero.AccountHeroId;
            c.InitUser( accountHero );

            // Heroes with an id above 10 take the ViewScale of their DefaultCharacterList entry,
            // so such an entry must exist.
            if( accountHero.HeroId > 10 )
            {
                float viewScale = Config.instance.DefaultCharacterList.Find( a => a.CharacterId == accountHero.HeroId ).ViewScale;
                c.ChangeScale( viewScale );
            }
            HeroManager.Add( accountHero.AccountHeroId, c );

            // 장비
            SwitchEquipment switchEquipment = c.GetComponent<SwitchEquipment>();
            _view.gameUI.SendLog( "FieldOfHonor", 80 );
            _view.gameUI.SetLoadingProgressValue( 85.0f / 100 );
            switchEquipment.SetCharacterIdx( accountHero.HeroId );
            switchEquipment.SetBroom( false, accountHero.MountTier );

            // A visible costume is applied with only the weapon swapped in. Otherwise the base
            // model is reset and all equipped gear is applied.
            if( accountHero.CostumeId > 0 && accountHero.CostumeVisible )
            {
                ChangeWeapon( switchEquipment, accountHero.EquippedGears );
                switchEquipment.SetCostume( accountHero.CostumeId, null );
            }
            else
            {
                switchEquipment.Init( accountHero.HeroId );
                switchEquipment.RemoveCostume();
                StartChangeEquipment( switchEquipment, accountHero.EquippedGears );
            }

            _view.gameUI.SetLoadingProgressValue( 92.0f / 100 );

            // An opponent with no HP is shown dead at once, with the dead animator flag and the
            // Dead tag.
            if( accountHero.Hp <= 0 )
            {
                c.Dead = true;
                c.GetComponent<Animator>().SetBool( "dead", true );
                c.tag = "Dead";
            }

            _view.gameUI.SendLog( "FieldOfHonor", 100 );
            _view.gameUI.EndSceneChange();

            // The match starts later, from the view coroutine, which waits before calling
            // GameStart.
            _view.StartCoroutine( "FieldOfHonorStart" );
        }

        /// <summary>
        /// Only now does the opponent's Init run; its BattleStart call is what lets the AI's Update
        /// act. Each call builds a new AccountHero from TargetAccountHero.
        /// </summary>
        public void GameStart()
        {
            AccountHero hero = new AccountHero( Config.instance.FieldOfHonor.TargetAccountHero );
            PvpUser.Init( hero );

            _view.gameUI.DungeonStart();
        }

        public void ReceiveFieldOfHonorDefeatEvent( SEBFieldOfHonorDefeatEventBody body )
        {
            Config.instance.SelectedPlayCharacter.Experience = body.exp;
            Config.instance.SelectedPlayCharacter.FamePoint = body.famePoint;

            // Stats are copied only when the level differs, and Level is assigned after them. A
            // result at the same level leaves the stats and the main quest untouched.
            if( Config.instance.SelectedPlayCharacter.Level != body.level )
            {
                Config.instance.SelectedPlayCharacter.StatAgility = body.statAgility;
                Config.instance.SelectedPlayCharacter.StatIntelligence = body.statIntelligence;
                Config.instance.SelectedPlayCharacter.StatPoint = body.statPoint;
                Config.instance.SelectedPlayCharacter.StatStamina = body.statStamina;
                Config.instance.SelectedPlayCharacter.StatStrength = body.statStrength;
                Config.instance.SelectedPlayCharacter.Level = body.level;
                _view.gameUI.OnUpdateMainQuest();
            }

            _view.gameUI.DisplayDungeonFail( body , true, 2f );
            _view.gameUI.UpdateTrainingNotice();
        }

        /// <summary>
        /// Applies the same updates as the defeat path but shows the clear panel instead of the
        /// fail panel.
        /// </summary>
        public void ReceiveFieldOfHonorVictoryEvent( SEBFieldOfHonorVictoryEventBody body )
        {
            Config.instance.SelectedPlayCharacter.Experience = body.exp;
            Config.instance.SelectedPlayCharacter.FamePoint = body.famePoint;

            if( Config.instance.SelectedPlayCharacter.Level != body.level )
            {
                Config.instance.SelectedPlayCharacter.StatAgility = body.statAgility;
                Config.instance.SelectedPlayCharacter.StatIntelligence = body.statIntelligence;
                Config.instance.SelectedPlayCharacter.StatPoint = body.statPoint;
                Config.instance.SelectedPlayCharacter.StatStamina = body.statStamina;
                Config.instance.SelectedPlayCharacter.StatStrength = body.statStrength;
                Config.instance.SelectedPlayCharacter.Level = body.level;
                _view.gameUI.OnUpdateMainQuest();
            }

            _view.gameUI.DisplayDungeonClear( body, true, 2f );
            _view.gameUI.UpdateTrainingNotice();
        }

        // Send FieldOfHonor Exit Command
        public void SendFieldOfHonorExit()
        {
            FieldOfHonorExitCommandBody commandBody = new FieldOfHonorExitCommandBody();
            SendGenericCommand( commandBody, ClientCommandName.FieldOfHonorExit, true, false );
        }

        public void ResponseFieldOfHonorExit( FieldOfHonorExitResponseBody responseBody )
        {
            // Continent 0 returns to the Town scene. Any other id loads "Region_" plus the id in
            // "0#" format: 3 gives Region_03 and 12 gives Region_12.
            string sceneName = responseBody.continentId == 0 ? "Town" : "Region_" + responseBody.continentId.ToString( "0#" );
            string imageName = responseBody.continentId == 0 ? "Town" : "Region";

            Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
            _view.gameUI.StartCoroutine( "LoadScene", sceneName );
            _view.gameUI.GoToFieldOfHonor();
        }

        public void SendFieldOfHonorAbandon()
        {
            FieldOfHonorAbandonCommandBody commandBody = new FieldOfHonorAbandonCommandBody();
            SendGenericCommand( commandBody, ClientCommandName.FieldOfHonorAbandon, true, false );
        }

        /// <summary>
        /// Applies the same fame, experience and level update as the events above, then shows the
        /// fail panel with a zero delay argument.
        /// </summary>
        public void ResponseFieldOfHonorAbandon( FieldOfHonorAbandonResponseBody responseBody )
        {
            Config.instance.SelectedPlayCharacter.FamePoint = responseBody.famePoint;
            Config.instance.SelectedPlayCharacter.Experience = responseBody.exp;

            if( Config.instance.SelectedPlayCharacter.Level != responseBody.level )
            {
                Config.instance.SelectedPlayCharacter.StatAgility = responseBody.statAgility;
                Config.instance.SelectedPlayCharacter.StatIntelligence = responseBody.statIntelligence;
                Config.instance.SelectedPlayCharacter.StatPoint = responseBody.statPoint;
                Config.instance.SelectedPlayCharacter.StatStamina = responseBody.statStamina;
                Config.instance.SelectedPlayCharacter.StatStrength = responseBody.statStrength;
                Config.instance.SelectedPlayCharacter.Level = responseBody.level;
                _view.gameUI.OnUpdateMainQuest();
            }

            _view.gameUI.DisplayDungeonFail( responseBody, true, 0 );
        }
    }

/*
 * Runs the sky dungeon scene on top of the shared party dungeon view. Awake creates its
 * controller. Start then wires that controller into the game UI, sets which menus show, opens the
 * dungeon panel and starts the music. The boss methods add a two-second delay before the
 * controller shows the boss, then lock movement, play the boss intro and switch to battle music.
 */
using UnityEngine;
using System.Collections;

using ClientCommon.PacketData;

public class SkyDungeonView : PartyDungeon
{
    #region members

    private SkyDungeonController _controller;

    #endregion

    #region ctor
    /// <summary>
    /// Constructor.
    /// </summary>
    public SkyDungeonView()
        : base()
    {

    }
    #endregion

    #region properties
    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            // Casting with "as" means any other controller type leaves _controller null.
            _controller = value as SkyDungeonController;
        }
    }
    #endregion

    #region functions
    public override void Awake()
    {
        // Awake runs before Start, so the controller already exists when Start registers it with
        // the UI.
        Controller = new SkyDungeonController(this, 1);
    }

    protected override void Start()
    {
        base.Start();

        _gameUI.RegisterHandlers(_controller);

        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.ShowQuestInfo(false);
       
        _gameUI.ShowAutoPlayerButton(true);

        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);

        _gameUI.OpenDungeonPanel(PlayerLocation.SkyDungeon);
        
        // Start music is played only when a global in-game controller exists.
        if (InGameController.Inst != null)
        {
            (InGameController.Inst.ControlledView as InGame).PlayStartBGM();
        }
    }


    #region BGM 플레이
    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_StoryDungeon", true);
    }
    #endregion

    #region Dungeon 관련 함수

    /// <summary>
    /// Coroutine that must be run with StartCoroutine. It waits two seconds before the controller
    /// displays the boss.
    /// </summary>
    public IEnumerator DungeonBossWaitSec(PDSkyDungeonMonsterInstance[] monsters, bool bAuto)
    {
        yield return new WaitForSeconds(2.0f);
        _controller.DisplayDungeonBoss(monsters, bAuto);
    }

    public void DungeonBossAppears(Transform boss, PlayerControl player, string DungeonName, string bossName, bool bAuto)
    {
        // Stops player movement before the boss intro. Nothing in this method turns it back on.
        this.gameUI.IsMovable = false;
        this.gameUI.DisplayDungeonBossAppears(boss, this.cameraControl, DungeonName, bossName,bAuto);
        PlayBGM("BGM_A_BossBattle", true);
    }


    #endregion

    #endregion
}

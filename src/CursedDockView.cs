/*
 * Unity view for the cursed dock scene, owning its CursedDockController and its clear sequence.
 * Awake creates the controller. Start registers that controller's handlers on the game UI, sets up
 * the battle HUD and dungeon panel, and starts the music. DungeonClear runs as a coroutine to
 * stage the clear screen.
 */
using System.Collections;
using ClientCommon;

public class CursedDockView : PartyDungeon
{
    private CursedDockController _controller;

    private UnityEngine.GameObject m_objMainBox;


    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            _controller = value as CursedDockController;
        }
    }

    /// <summary>
    /// Unity calls Awake before Start, so the controller exists when Start registers its handlers.
    /// </summary>
    void Awake()
    {
        Controller = new CursedDockController(this);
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

        _gameUI.OpenDungeonPanel(PlayerLocation.CursedDock);

        if (InGameController.Inst != null)
        {
            ((InGame)InGameController.Inst.ControlledView).PlayStartBGM();
        }
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_EroneFactories");
    }

    public IEnumerator DungeonClear(ClientCommon.ServerEventBody.SEBCursedDockClearEventBody body)
    {
        gameUI.ClearPopup();

        // The clear panel appears about three seconds after the popup is cleared: one second, then
        // the "win" animation trigger on the object named "Player", then two more seconds.
        yield return new UnityEngine.WaitForSeconds(1f);
        //플레이어 승리 아바타 효과
        UnityEngine.GameObject.Find("Player").GetComponent<UnityEngine.Animator>().SetTrigger("win");
        yield return new UnityEngine.WaitForSeconds(2f);

        gameUI.DisplayDungeonClear(body);
    }
}

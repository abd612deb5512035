/*
 * Unity view for the fallen city scene that owns the FallenCityController. Awake builds the
 * controller, whose constructor already sets up the run and spawns the party. Start then registers
 * the controller's handlers on the game UI, shows the battle HUD without quest or top menus, and
 * opens the fallen city dungeon panel. It also starts the music through InGameController.Inst's
 * view when one exists.
 */
using ClientCommon;

public class FallenCityView : PartyDungeon
{
    private FallenCityController _controller;


    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            _controller = value as FallenCityController;
        }
    }

    void Awake()
    {
        Controller = new FallenCityController(this);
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

        _gameUI.OpenDungeonPanel(PlayerLocation.FallenCity);

        if (InGameController.Inst != null)
        {
            ((InGame)InGameController.Inst.ControlledView).PlayStartBGM();
        }
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_TheFallenCity");
    }
}

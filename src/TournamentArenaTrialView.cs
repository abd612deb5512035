/*
 * Unity view for the trial arena scene. Awake creates the controller, which sends the enter
 * request, and Start sets up the shared game UI and opens the dungeon panel for the trial
 * location.
 */
using UnityEngine;

public class TournamentArenaTrialView : InGame
{
    TournamentArenaTrialController _controller;

    public TournamentArenaTrialView() : base() { }

    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            // A controller of another type leaves _controller null.
            _controller = value as TournamentArenaTrialController;
        }
    }

    public override void Awake()
    {
        Controller = new TournamentArenaTrialController(this);
    }

    protected override void Start()
    {
        base.Start();

        // Start follows Awake in Unity, so the controller already exists when handlers are
        // registered.
        _gameUI.RegisterHandlers(_controller);
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.TournamentArenaTrial);
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Arena", true);
    }
}

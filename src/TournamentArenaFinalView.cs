/*
 * Unity view for the final arena scene. Awake builds the controller, which immediately requests
 * entry, and Start configures the shared game UI for arena play and opens the dungeon panel for
 * this location.
 */
using UnityEngine;

public class TournamentArenaFinalView : InGame
{
    TournamentArenaFinalController _controller;

    public TournamentArenaFinalView() : base() { }

    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            // Any other controller type leaves _controller null.
            _controller = value as TournamentArenaFinalController;
        }
    }

    public override void Awake()
    {
        Controller = new TournamentArenaFinalController(this);
    }

    protected override void Start()
    {
        base.Start();

        // Unity runs Start after Awake, so the controller already exists when the UI registers
        // handlers with it.
        _gameUI.RegisterHandlers(_controller);
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.TournamentArenaFinal);
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Arena", true);
    }
}

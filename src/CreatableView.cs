/*
 * Arena scene view: Awake creates its controller, and Start registers that controller's handlers
 * with the game UI and sets which menus and panels are shown.
 */
using UnityEngine;

using ClientCommon.ServerEventBody;

public class CreatableView : InGame 
{
    CreatableController _controller;

    // Use this for initialization
    public override void Awake() 
    {
        Controller = new CreatableController(this);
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

        _gameUI.OpenDungeonPanel(PlayerLocation.Arena);
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Arena");
    }

    public override IViewController Controller
    {
        get
        {
            return _controller;
        }
        protected set
        {
            // Any value that is not a CreatableController is stored as null, and Start would then
            // pass that null to RegisterHandlers.
            _controller = value as CreatableController;
        }
    }
}

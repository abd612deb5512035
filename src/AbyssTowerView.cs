/*
 * Scene component for the abyss tower. Awake builds an AbyssTowerController, which sends the
 * challenge request from its constructor. Start, after the base setup, registers that controller's
 * handlers with the game UI and switches the UI into dungeon mode.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AbyssTowerView : InGame
{
    private AbyssTowerController _controller;

    #region MonoBehaviour Callbacks

    public override IViewController Controller
    {
        get { return _controller; }
        // Any value that is not an AbyssTowerController is stored as null.
        protected set { _controller = value as AbyssTowerController; }
    }

    public override void Awake()
    {
        Controller = new AbyssTowerController(this);
    }

    protected override void Start()
    {
        base.Start();

        // GameUI에게 컨트롤러의 Handler를 등록한다
        _gameUI.RegisterHandlers(_controller);

        Initialize();
    }

    #endregion

    #region Functions

    public void Initialize()
    {
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.InitializeCharacterInfo();
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.AbyssTower);
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Abyss");
    }

    #endregion
}

/*
 * Town view that creates its TownController in Awake, registers it with the game UI in Start,
 * shows the town menus and loops the town music.
 */
using UnityEngine;

public class Town : InGame
{
    private TownController _controller;

    public override IViewController Controller
    {
        get => _controller;
        protected set => _controller = value as TownController;
    }

    public void Awake()
    {
        Controller = new TownController(this);
    }

    protected override void Start()
    {
        base.Start();

        this.gameUI.RegisterHandlers(_controller);

        this.gameUI.ShowRightBottomTownMenu(true);
        _gameUI.ShowLeftTopMenu(true);
        this.gameUI.ShowRightTopMenu(true);
        this.gameUI.ShowQuestInfo(true);
    }

    public override void PlayStartBGM()
    {
        base.PlayStartBGM();
        this.PlayBGM("BGM_S_Town", true);

		// Clearing the handler first keeps each replay from adding another copy of it.
		SoundController.Instance.OnTimeEndPlayingBGM = null;
		SoundController.Instance.OnTimeEndPlayingBGM += PlayStartBGM;
    }
}

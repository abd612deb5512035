/*
 * Secret chamber scene view that creates a SecretLightController in Awake. In Start it registers
 * that controller with the game UI, shows the battle and auto buttons, hides quest info and the
 * top menus, opens the dungeon panel and sends the portal-exit command.
 */
using UnityEngine;
using System;

public class SecretLightView : SecretChamberView
{
    #region Attribute

    private SecretLightController _controller;
    #endregion
    #region Properties
    public override IViewController Controller
    {
        get
        {
            return _controller as IViewController;
        }
        protected set
        {
            _controller = value as SecretLightController;
        }
    }
    #endregion

    #region Method
    public override void Awake()
    {
        // Start relies on this controller already existing when it registers the UI handlers.
        Controller = new SecretLightController(this);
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
        _gameUI.OpenDungeonPanel(PlayerLocation.SecretChamber);
        (Controller as SecretChamberController).SendSecretChamberPortalExit();
    }

    public override void PlayStartBGM()
    {
        base.PlayStartBGM();
    }
    #endregion
}

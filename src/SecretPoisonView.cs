/*
 * Scene view for a secret chamber. Awake creates a SecretPoisonController tied to this view. After
 * the base start, Start hands that controller to the game UI, adjusts which menus show, opens the
 * secret chamber dungeon panel and sends the portal-exit command.
 */
using UnityEngine;
using System;

public class SecretPoisonView : SecretChamberView
{
    #region Attribute

    private SecretPoisonController _controller;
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
            // Anything but a SecretPoisonController stores null here, which the getter then
            // returns.
            _controller = value as SecretPoisonController;
        }
    }
    #endregion

    #region Method
    public override void Awake()
    {
        Controller = new SecretPoisonController(this);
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

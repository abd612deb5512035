/*
 * Sets up client state for a secret chamber fight. The constructor makes this the instance
 * returned by Inst and marks the selected character as inside dungeon 1 of the secret chamber at
 * its Tradition level. It also clears auto quest and automove (-1) and stops the view's
 * back-camera follow.
 */
using UnityEngine;
using System;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

public class SecretPoisonController : SecretChamberController
{
    #region Attribute
    SecretPoisonView _view;

    static SecretPoisonController _instance;
    #endregion

    #region Properties
    public SecretPoisonController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = controlledView as SecretPoisonView;

        _location = PlayerLocation.SecretChamber;

        // _instance is assigned only after ResetInstanceController runs, so Inst ends up pointing
        // at this newest controller.
        ResetInstanceController();
        _instance = this;

        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.SecretChamber;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
    }

    public static SecretPoisonController Inst
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    #endregion
}

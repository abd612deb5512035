/*
 * Unity view for the ExpDungeon scene. Awake creates the ExpDungeonController, whose constructor
 * already sends the enter command. Start finishes the base setup, then registers the controller's
 * UI handlers and sets the game UI's menus for dungeon play. The controller starts the clear
 * sequence by name through DungeonClear.
 */
using System.Collections;
using ClientCommon;
using UnityEngine;

public class ExpDungeonView : InGame
{
    private ExpDungeonController _controller;

    public ExpDungeonView()
    {
    }

    public override IViewController Controller
    {
        get { return _controller; }
        // The setter casts with as, so assigning any other controller type stores null.
        protected set { _controller = value as ExpDungeonController; }
    }

    #region StandardMethod

    public override void Awake() {
        Controller = new ExpDungeonController(this);
    }

    protected override void Start() {
        base.Start();
        _gameUI.RegisterHandlers(_controller);
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton( true );
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.ExpDungeon);
    }

    #endregion

    #region IEnumerator

    /// <summary>
    /// Clears popups at once, fires the Player's win trigger after 1 s, and shows the clear panel 2
    /// s after that, 3 s from the start.
    /// </summary>
    public IEnumerator DungeonClear(ClientCommon.ServerEventBody.SEBExpDungeonClearEventBody expDungeonClearEventBody)
    {        
        gameUI.ClearPopup();

        yield return new WaitForSeconds(1f);
        GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");

        yield return new WaitForSeconds(2f);
        gameUI.DisplayDungeonClear(expDungeonClearEventBody);
    }

    #endregion

    public void CameraDamageAction()
    {
        if (_cameraControl == null)
        {
            // The camera control is fetched from the main camera only on first use, and the damage
            // action is skipped if none is found.
            _cameraControl = Camera.main.GetComponent<CameraControl>();
        }

        if (_cameraControl != null)
        {
            _cameraControl.DamageAction(0.4f);
        }
    }

    public override void PlayStartBGM() {
        PlayBGM( "BGM_A_Mokomoci", true);
    }
}

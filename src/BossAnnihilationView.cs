/*
 * Unity view for the boss annihilation scene. Awake creates the BossAnnihilationController, whose
 * constructor already sends the enter command, and Start registers that controller's handlers with
 * the game UI. The menu layout waits for Initialize, which the controller calls after the enter
 * reply arrives, and DungeonClear runs when the controller starts it by name.
 */
using System.Collections;
using UnityEngine;

public class BossAnnihilationView : InGame
{
    BossAnnihilationController _controller;

    public override IViewController Controller
    {
        get { return _controller; }
        protected set { _controller = value as BossAnnihilationController; }
    }

    public override void Awake()
    {
        Controller = new BossAnnihilationController(this);
    }

    protected override void Start()
    {
        base.Start();

        _gameUI.RegisterHandlers(_controller);
    }
    
    public void Initialize()
    {
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.InitializeCharacterInfo();

        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.BossAnnihilation);
    }

    public void UpdateBossAnnihilationEnter(ClientCommon.CommandBody.BossAnnihilationEnterResponseBody body)
    {
        _gameUI.m_popTrainingCtrl.UpdateBossAnnihilationEnter(body);
    }

    /// <summary>
    /// Clears popups, waits 1 second, fires the "win" trigger on the object named "Player", waits 2
    /// more seconds and then shows the clear result, 3 seconds in total.
    /// </summary>
    public IEnumerator DungeonClear(ClientCommon.ServerEventBody.SEBBossAnnihilationClearEventBody body)
    {
        gameUI.ClearPopup();

        yield return new WaitForSeconds(1);
        GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");
        yield return new WaitForSeconds(2);

        gameUI.DisplayDungeonClear(body, false, 0);
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Colosseum", true);
    }
}

/*
 * Unity view for the gold dungeon scene. Awake creates the GoldDungeonController, and Start sets
 * up the dungeon UI and starts a coroutine that spawns queued monsters. The controller starts
 * DungeonClear when the clear event arrives.
 */
using UnityEngine;
using System.Collections;

public class GoldDungeonView : InGame
{
    private GoldDungeonController _controller;
    public override IViewController Controller
    {
        get { return _controller; }
        protected set { _controller = value as GoldDungeonController; }
    }

    private GameObject m_objMainBox;

    public override void Awake()
    {
        Controller = new GoldDungeonController(this);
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
        _gameUI.OpenDungeonPanel(PlayerLocation.GoldDungeon);
       
        m_objMainBox = GameObject.Find("01_Gd_3");
        ((GoldDungeonController)Controller).UpdateDungeonScore();

        StartCoroutine("DelayCreateMonster");
    }

    public void ChangeGoldBox(float fPer)
    {
        // Turns a 0..1 fraction into a box stage using strict thresholds. For example, 0.6 becomes
        // 60 and picks stage 3, while exactly 0.9 picks stage 4. Child Gd_3_N is shown and
        // Gd_3_N+1 hidden only when Gd_3_N is not already active.
        fPer = fPer * 100;
        int nBoxNumber = 5;

        if (fPer > 90)
        {
            nBoxNumber = 5;
        }
        else if(fPer > 70)
        {
            nBoxNumber = 4;
        }
        else if (fPer > 50)
        {
            nBoxNumber = 3;
        }
        else if (fPer > 30)
        {
            nBoxNumber = 2;
        }
        else
        {
            nBoxNumber = 1;
        }
        if(!m_objMainBox.transform.Find("Gd_3_" + nBoxNumber).gameObject.activeInHierarchy)
        {
            m_objMainBox.transform.Find("Gd_3_" + nBoxNumber).gameObject.SetActive(true);
            m_objMainBox.transform.Find("Gd_3_" + (nBoxNumber + 1)).gameObject.SetActive(false);
        }
    }

    public IEnumerator DungeonClear(ClientCommon.ServerEventBody.SEBGoldDungeonClearEventBody goldDungeonClearEventBody)
    {
        gameUI.ClearPopup();
        // Waits one second before the win trigger and two more seconds before showing the result
        // screen.
        yield return new WaitForSeconds(1.0f);

        GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");

        yield return new WaitForSeconds(2.0f);
        gameUI.DisplayDungeonClear(goldDungeonClearEventBody);

    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_SaintDock", true);
    }

    public IEnumerator DelayCreateMonster()
    {
        // Runs until the coroutine is stopped or the view is destroyed. It spawns at most one
        // queued monster every three seconds, in arrival order.
        while(true)
        {
            GoldDungeonController controller = (GoldDungeonController)Controller;

            if (controller.m_listMonster.Count > 0)
            {
                controller.CreateMonster(controller.m_listMonster[0]);
                controller.m_listMonster.RemoveAt(0);
            }

            yield return new WaitForSeconds(3);
        }

    }
}

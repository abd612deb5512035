/*
 * Scene component for actual training. Awake creates the controller, which sends the enter request
 * from its constructor. Start registers that controller's handlers with the game UI, sets up the
 * dungeon panel and records the entry time.
 */
using UnityEngine;
using ClientCommon;

public class ActualTrainingView : InGame
{
    private ActualTrainingController _controller;

    #region MonoBehaviour Callbacks

    public override IViewController Controller
    {
        get { return _controller; }
        // Any value that is not an ActualTrainingController is stored as null.
        protected set { _controller = value as ActualTrainingController; }
    }

    public override void Awake()
    {
        Controller = new ActualTrainingController(this);
    }

    protected override void Start()
    {
        base.Start();

        // GameUI에게 컨트롤러의 Handler를 등록한다
        _gameUI.RegisterHandlers(_controller);

        _gameUI.ShowRightBottomBattleMenu(true);        
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.ActualTraining);  
        
        Config.instance.ActualTraining.SetEnterTime();
    }

    /// <summary>
    /// Pressing keypad 5 sends the exit request, and its reply then loads the continent scene.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            (Controller as ActualTrainingController).SendActualTrainingExit();
        }
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_CoralIsland");
    }

    #endregion

    #region Functions
    #endregion
}

/*
 * Controller for the party dungeon view. Constructing it registers it as the static instance,
 * loads the GameUI scene additively if needed and resets the character's dungeon and auto-move
 * state. It also holds the party master id, which server events update.
 */
using LitJson;
using ClientCommon;
using UnityEngine;
using UnityEngine.SceneManagement;


public class PartyDungeonController : InGameController
{
    private PartyDungeon _view;
    private static PartyDungeonController _instance;
    protected CCursedDockNpcControl cursedDockNpc;

    public PartyDungeonController(View controlledView, byte subOperationCode = 0x01) : base(controlledView, subOperationCode)
    {
        // The static instance is replaced on every construction, so Inst returns the most recently
        // built controller.
        _instance = this;
        _location = PlayerLocation.PartyDungeon;
        Debug.Log(controlledView);
        // This cast throws if the view is not a PartyDungeon.
        _view = (PartyDungeon)controlledView;

        // The check keeps a second copy of GameUI from being stacked onto the current scene.
        if (!SceneManager.GetSceneByName("GameUI").isLoaded)
        {
            SceneManager.LoadScene("GameUI", LoadSceneMode.Additive);
        }

        Debug.Log("InGameController :: " + _instance);

        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1; // UI에 던젼 아이디를 표시할 때 사용하기 때문에 초기화
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 0;                   // UI에 던젼 아이디를 표시할 때 사용하기 때문에 초기화
        // Auto quest is turned off and the automove continent id is set to -1 each time this
        // controller is built.
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;
        _view.FollowBackCamera(false);
    }

    public static PartyDungeonController Inst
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

    public int MasterId { get; set; }

    /// <summary>
    /// Only MasterId changes; the other fields of the body are not read.
    /// </summary>
    public void ReceivePartyDungeonMasterChangedEvent(ClientCommon.ServerEventBody.SEBPartyDungeonMasterChangedEventBody body)
    {
        MasterId = body.masterId;
    }
}

/*
 * Runs the client side of an actual training session. The constructor registers enter and exit
 * reply handlers and date change and exit events, resets the instance controller and records the
 * location, using the character's Tradition as difficulty. It then sends an enter request whose
 * turn depends on the stored remaining time. Replies and events copy turn, date, remaining time,
 * diamonds and HP into the Config singleton and refresh the remaining time display. On exit from
 * either side, they load the scene for the returned continent.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.PacketData;

public class ActualTrainingController : InGameController
{
    private ActualTrainingView _view;

    private static ActualTrainingController _instance = null;

    public ActualTrainingController(View controlledView, byte subOperationCode = 1) : base(controlledView, subOperationCode)
    {
        _view = (ActualTrainingView)controlledView;
        _location = PlayerLocation.ActualTraining;
        ResetInstanceController();
        _instance = this;
        OperationHandlers.Add((short)ClientCommandName.ActualTrainingEnter, new ActualTrainingEnterHandler(this));
        OperationHandlers.Add((short)ClientCommandName.ActualTrainingExit, new ActualTrainingExitHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.ActualTrainingDateChange, new ActualTrainingDateChange(this));
        EventSubCodeHandlers.Add((short)EventSubCode.ActualTrainingExit, new ActualTrainingExitEventHandler(this));

        // Config 싱글톤 객체에서 자신의 위치를 실제훈련장으로 설정시킨다
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.ActualTraining;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // Difficulty comes from the character's Tradition value rather than a fixed number.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;

        // 던전에선 자동 퀘스트 비활성화
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);

        // 서버에게 실제훈련장 입장 요청을 한다
        SendActualTrainingEnter();
    }

    #region Properties

    public static ActualTrainingController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    #endregion 

    #region Functions

    private void SendActualTrainingEnter()
    {
        var requestBodyChallenge = new ClientCommon.CommandBody.ActualTrainingEnterCommandBody();
        // A remaining time of exactly 0 asks for the next turn, any other value re-enters the
        // current one: with ActualTrainingTurn 4 and no time left the request carries 5, with time
        // left it carries 4.
        if (Config.instance.ActualTraining.RemainTime == 0f)
            requestBodyChallenge.turn = Config.instance.ActualTraining.ActualTrainingTurn + 1;
        else
            requestBodyChallenge.turn = Config.instance.ActualTraining.ActualTrainingTurn;

        SendGenericCommand(requestBodyChallenge, ClientCommandName.ActualTrainingEnter);
    }

    public void SendActualTrainingExit()
    {
        var requestBodyExit = new ClientCommon.CommandBody.ActualTrainingExitCommandBody();

        SendGenericCommand(requestBodyExit, ClientCommandName.ActualTrainingExit);
    }

    public void ReceiveAcutalTrainingEnter( ClientCommon.CommandBody.ActualTrainingEnterResponseBody body )
    {
        // The server's turn, date and remaining time overwrite the stored ones, and the next
        // SendActualTrainingEnter picks its turn from these values.
        Config.instance.ActualTraining.ActualTrainingTurn = body.turn;
        Config.instance.SelectedPlayCharacter.SetDia(body.dia);
        Config.instance.ActualTraining.Date = body.date.Date;
        Config.instance.ActualTraining.SetRemainTime(body.remainingTime);

        // The enter reply also carries the other heroes, monsters and drop objects, all passed on
        // in one call.
        ReceiveEnterPlayer(body.myAccountHero, body.accountHeroes, body.monsters, body.dropObjects);
        _view.gameUI.UpdateRemainDungeonTime(body.remainingTime, body.turn, body.date.Date);
    }

    public void ReceiveActualTrainingExit( ClientCommon.CommandBody.ActualTrainingExitResponseBody body )
    {
        Config.instance.SelectedPlayCharacter.Hp = body.hp;
        Config.instance.SelectedPlayCharacter.HpBar = body.hp;
        Config.instance.ActualTraining.SetRemainTime(body.remainingTime);
        Config.instance.ActualTraining.ActualTrainingTurn = body.turn;
        Config.instance.ActualTraining.Date = body.date.Date;
        // Continent 0 loads Town; any other id is padded to at least two digits, so 7 becomes
        // Region_07.
        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    public void ReceiveActualTrainingDateChangeEvent( ClientCommon.ServerEventBody.SEBActualTrainingDateChangeEventBody body )
    {
        // Only the display changes; the turn, date and remaining time stored in Config keep their
        // earlier values.
        _view.gameUI.UpdateRemainDungeonTime(body.remainingTime, body.turn, body.date.Date);
    }

    public void ReceiveActualTrainingExitEvent( ClientCommon.ServerEventBody.SEBActualTrainingExitEventBody body )
    {
        // 혹시 모를 서버 동기화 문제로 0으로 한번 더 셋팅해줌
        Config.instance.ActualTraining.SetRemainTime(0f);

        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", sceneName);
    }

    #endregion
}

/*
 * Handles the reply to a FieldOfHonorBattleRecordList request. On Success the handler deserializes
 * the body and passes it to ResponseFieldOfHonorBattleRecordList. Any other return code ends after
 * the log line, with no message to the player and no controller callback.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class FieldOfHonorBattleRecordListHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller from the constructor; only the Success path uses it.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public FieldOfHonorBattleRecordListHandler(GameUIController controller) : base()
    {
        this._controller = controller;
    }
    #endregion

    #region Public Properties
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("FieldOfHonorBattleRecordListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Deserialized inside the Success check, so an error reply's Body parameter is never
            // read.
            FieldOfHonorBattleRecordListResponseBody body = Body.DeserializeRaw<FieldOfHonorBattleRecordListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseFieldOfHonorBattleRecordList(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
        }
    }
    #endregion
}

/*
 * Handles the reply to an ExpDungeonInfo request. The handler deserializes the body
 * unconditionally and forwards it to ResponseExpDungeonInfo only when the return code is Success.
 * Other codes get no feedback beyond the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class ExpDungeonInfoHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public ExpDungeonInfoHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("ExpDungeonInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before the code check, so the Body parameter is accessed even when the request
        // failed.
        ExpDungeonInfoResponseBody body = Body.DeserializeRaw<ExpDungeonInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The whole body is passed on, so the controller decides which dungeon information to
            // apply.
            this._controller.ResponseExpDungeonInfo(body);
        }
    }
    #endregion
}

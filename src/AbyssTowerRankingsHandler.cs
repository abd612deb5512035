/*
 * Logs every operation response it receives. Only on Success does it decode the Body parameter
 * into an AbyssTowerRankingsResponseBody and hand it to
 * GameUIController.ResponseAbyssTowerRankings.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AbyssTowerRankingsHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public AbyssTowerRankingsHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AbyssTowerRankingsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Non-success codes are logged but never reach the controller, so the UI gets no
            // callback for them.
            ClientCommon.CommandBody.AbyssTowerRankingsResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AbyssTowerRankingsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAbyssTowerRankings(body);
        }
    }
}

/*
 * Forwards the decoded PingLogAdd reply to the GameUIController's UpdatePingLogAdd, but only when
 * the return code is 0.
 */
using ClientCommon;

public class PingLogAddHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PingLogAddHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("PingLogAddHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The body is decoded for every reply before the return code is looked at, so a failed
        // reply is decoded too and then dropped.
        ClientCommon.CommandBody.PingLogAddResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PingLogAddResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == 0)
        {
            _controller.UpdatePingLogAdd(body);
        }
    }
}

/*
 * Turns a Photon operation response into a call on GameUIController. The return code and debug
 * message are always logged, and only a Success response is decoded and forwarded to
 * ResponseAbyssTowerInfo.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AbyssTowerInfoHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AbyssTowerInfoHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AbyssTowerInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The Body parameter holds raw bytes that Body.DeserializeRaw decodes. Other return
            // codes leave the controller uncalled.
            ClientCommon.CommandBody.AbyssTowerInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AbyssTowerInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAbyssTowerInfo(body);
        }
    }
}

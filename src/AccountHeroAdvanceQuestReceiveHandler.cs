/*
 * Logs each operation response. When the return code is Success, it decodes the Body bytes into an
 * AccountHeroAdvanceQuestReceiveResponseBody for
 * GameUIController.ResponseAccountHeroAdvanceQuestReceive, and responses with any other code
 * produce no controller call.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccountHeroAdvanceQuestReceiveHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountHeroAdvanceQuestReceiveHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccountHeroAdvanceQuestRecieveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The cast to byte[] requires the Body parameter to arrive as a raw byte array, from
            // which DeserializeRaw rebuilds the typed body.
            ClientCommon.CommandBody.AccountHeroAdvanceQuestReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccountHeroAdvanceQuestReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccountHeroAdvanceQuestReceive(body);
        }
    }
}

/*
 * Forwards a successful operation response to GameUIController.ResponseAccountHeroAdvance after
 * decoding its Body parameter with Body.DeserializeRaw. The return code and debug message are
 * logged first, and any non-success code stops there.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccountHeroAdvanceHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountHeroAdvanceHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccountHeroAdvanceHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Casting ReturnCode.Success to short matches the type of response.ReturnCode.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccountHeroAdvanceResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccountHeroAdvanceResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccountHeroAdvance(body);
        }
    }
}

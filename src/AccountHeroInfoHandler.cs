/*
 * On Success, decodes the Body parameter into an AccountHeroInfoResponseBody and passes it to
 * GameUIController.ResponseAccountHeroInfo. On ErrorCharacterNotFound it calls NotFoundCharacter
 * instead, and any other return code is only logged.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccountHeroInfoHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountHeroInfoHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);


        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccountHeroInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccountHeroInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccountHeroInfo(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.ErrorCharacterNotFound)
        {
            this._controller.NotFoundCharacter();
        }
    }
}

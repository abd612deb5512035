/*
 * Routes an operation response to GameUIController by return code. ErrorCharacterNotFound calls
 * NotFoundCharacter and ErrorGearNotFound calls NotFoundGear, while every other code, Success or
 * not, falls through to decoding the Body parameter and calling ResponseAccountHeroGearInfo.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccountHeroGearInfoHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountHeroGearInfoHandler(GameUIController controller)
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

        // Both error branches return early, so the decode block after them runs only for codes
        // other than these two.
        if ( response.ReturnCode == (short)ReturnCode.ErrorCharacterNotFound )
        {
            this._controller.NotFoundCharacter();
            return;
        }
        else if ( response.ReturnCode == (short)ReturnCode.ErrorGearNotFound )
        {
            this._controller.NotFoundGear();
            return;
        }

        {
            ClientCommon.CommandBody.AccountHeroGearInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccountHeroGearInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccountHeroGearInfo(body);
        }


    }
}

/*
 * Delivers the decoded AccountHeroCheerCountResponseBody to
 * GameUIController.ResponseAccountHeroCheerCount when the response carries Success. Every response
 * is logged with its return code and debug message, and failures are otherwise ignored.
 */
using ClientCommon;

using ExitGames.Client.Photon;

/// <summary>
/// Each instance is bound to one controller for its lifetime, and the base constructor receives
/// null.
/// </summary>
public class AccountHeroCheerCountHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountHeroCheerCountHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccountHeroCheerCountHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AccountHeroCheerCountResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AccountHeroCheerCountResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAccountHeroCheerCount(body);
        }
    }
}

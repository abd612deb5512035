/*
 * Calls GameUIController.ResponseAccountPreferencesSetting when an operation response reports
 * Success, after logging its return code and debug message. No body is read, so the controller
 * learns only that the call succeeded.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AccountPreferencesSettingHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AccountPreferencesSettingHandler(GameUIController controller)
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
        UnityEngine.Debug.Log("AccountPreferencesSettingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseAccountPreferencesSetting();
        }
    }
}

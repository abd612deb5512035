/*
 * Confirms a preferences-setting request. On ReturnCode.Success it calls
 * ResponseGamePreferencesSetting with no arguments, because no Body parameter is read. Any other
 * code is only logged.
 */
using UnityEngine;
using ClientCommon;

public class GamePreferencesSettingHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GamePreferencesSettingHandler(GameUIController controller) : base()
    {
        _controller = controller;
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
        Debug.Log("GamePreferencesSettingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
			// The controller learns only that the setting succeeded, not any server data.
			_controller.ResponseGamePreferencesSetting();
        }
    }
}

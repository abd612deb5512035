/*
 * Handles the reply to completing a main quest. Success passes the body to
 * ResponseCompleteMainQuest. Too low a total level, and a quest that cannot be completed with
 * items, each show their own toast. Any other code is only logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class CompleteMainQuestHandler : PhotonOperationHandler
{

	private GameUIController _controller;

	public CompleteMainQuestHandler(GameUIController controller) : base(null)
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

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("CompleteMainQuestHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Deserialized before the return code is checked, so failed replies must also carry a Body
        // parameter holding a byte array or the cast throws.
        CompleteMainQuestResponseBody resBody = Body.DeserializeRaw<CompleteMainQuestResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (int)ReturnCode.Success)
		{
            _controller.ResponseCompleteMainQuest(resBody);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_NotEnoughTotalLevel)
        {
           _controller._view.DisplayToastMessage(Config.instance.Dic["A21_TXT_066"], 0, ToastPosition.Center);
        }
        else if (response.ReturnCode == (int)ReturnCode.Error_ItCanNotBeCompletedWithItems)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
        }
    }
}

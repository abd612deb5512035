/*
 * Handles the reply to picking a single fallen city reward. It logs the reply, then on success
 * passes the changed inventory slots, the dia amount, the picked entry id and the one reward gear
 * to the in-game UI.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class FallenCityRewardPickHandler : PhotonOperationHandler
{
    private InGameController _controller = null;
    public FallenCityRewardPickHandler(InGameController controller) : base(controller)
    {
         _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The log runs for every reply, and it is the only handling that a non-zero return code
        // gets.
        Debug.Log("FallenCityRewardPickHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            // The controller's view must be an InGame for the UI call after this line to reach
            // gameUI.
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.FallenCityRewardPickResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityRewardPickResponseBody>(rawBody);
            
            (_controller.ControlledView as InGame).gameUI.ResponseRewardPick(body.changedInventorySlots, body.dia, body.pickedPickEntryId, body.rewardGear);
        }
        else
        {
        }
    }
}

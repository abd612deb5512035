/*
 * Handles the arena enter reply. A successful body goes to ArenaController.ReceiveArenaEnter, and
 * any failure sends the player back through MovePrevScene.
 */
using UnityEngine;

public class ArenaEnterHandler : PhotonOperationHandler
{
	public ArenaEnterHandler(ArenaController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
        Debug.Log("ArenaEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        var controller = this.Controller as ArenaController;
        if (response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
        {
            var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ArenaEnterResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            
            controller.ReceiveArenaEnter(body);

            // With the auto-battle base setting on, the selected character is flagged to teleport
            // once the enter reply has been applied.
            if ( Config.instance.GameConfig.AutoBattleBaseSetting == true )
            {
                Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
        }
		else
		{
			// Return code 103 also sets IsArenaMemberCountFull on the selected character before
			// the scene change; every other failure only goes back to the previous scene.
			if (response.ReturnCode == 103)
			{
				Config.instance.SelectedPlayCharacter.IsArenaMemberCountFull = true;
			}
            
            controller.MovePrevScene();
		}
	}
}

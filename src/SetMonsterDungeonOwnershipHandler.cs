/*
 * Operation handler bound to a DungeonController that decodes the response body bytes as UTF-8
 * text and checks the controller type, with no further effect.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class SetMonsterDungeonOwnershipHandler : PhotonOperationHandler
{
	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public SetMonsterDungeonOwnershipHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleResponse(OperationResponse response)
	{
        string bytes = System.Text.Encoding.UTF8.GetString((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
		if (bytes != null)
		{
            DungeonController dungeonController = this.Controller as DungeonController;
			if (dungeonController != null)
			{
			}
		}
	}
}

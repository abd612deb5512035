/*
 * Handles the reply to a monster-ownership request, acting only when the return code is 0 and the
 * base Controller is an InGameController.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;

public class SetMonsterOwnershipHandler : PhotonOperationHandler
{
	public SetMonsterOwnershipHandler(InGameController controller) : base(controller)
	{
	}

	public override byte Code
	{
		get { return 0; }
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		if (response.ReturnCode == 0)
		{
			InGameController controller = this.Controller as InGameController;

			if (controller != null)
			{
			}
		}		
	}
}

/*
 * Operation handler bound to a DungeonController; it reports Code 0 and takes no action on a
 * response.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class ExitDungeonHandler : PhotonOperationHandler
{
	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public ExitDungeonHandler(DungeonController controller) : base(controller)
	{
	}

    public override void OnHandleResponse(OperationResponse response)
    {
    }
}

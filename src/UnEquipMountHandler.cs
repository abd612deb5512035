/*
 * Keeps a game UI controller like the other handlers, but its response method takes no action for
 * any return code.
 */
using UnityEngine;

using ClientCommon;

public class UnEquipMountHandler : PhotonOperationHandler
{
	GameUIController _controller;
	
	public UnEquipMountHandler( GameUIController controller )
		: base( null )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}
	
	public override void OnHandleResponse( ExitGames.Client.Photon.OperationResponse response )
	{
	}
}

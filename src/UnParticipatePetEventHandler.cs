/*
 * Deserializes the unparticipate pet event body and passes it straight to the game UI controller.
 * Unlike the other event handlers here, it writes no log line and checks nothing first.
 */
using UnityEngine;

using ClientCommon;

public class UnParticipatePetEventHandler : PhotonEventHandler
{
	GameUIController _controller;
	
	public UnParticipatePetEventHandler( GameUIController controller )
		: base( null )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent( ExitGames.Client.Photon.EventData eventData )
	{
		byte[] EventBodyRaw = (byte[])eventData.Parameters[ (byte)ParameterCode.EventBody ];
		var EventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBUnParticipatePetEventBody>( EventBodyRaw );
	
		this._controller.EventUnParticipatePet( EventBody );
	}
}

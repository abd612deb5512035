/*
 * Relays a server-pushed tradition-acquisition event to the in-game controller, decoding the
 * EventBody byte array into its body type before the call.
 */
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class TraditionAcquisitionEventHandler : PhotonEventHandler
{
	public TraditionAcquisitionEventHandler(InGameController controller) : base(controller)
	{
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = this.Controller as InGameController;

		// The body is decoded only when the base Controller is an InGameController; otherwise
		// nothing happens.
		if (controller != null)
		{
			SEBTraditionAcquisitionEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBTraditionAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			controller.ReceiveTraditionAcquisitionEvent(serverEventBody);
		}		
	}
}

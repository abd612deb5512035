/*
 * Deserializes the take-off-complete event payload into an SEBCompleteTakeOffEventBody and
 * forwards it to ReceiveCompleteTakeOffEvent. It covers the pushed event, not the reply to the
 * take-off operation.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CompleteTakeOffEventHandler : PhotonEventHandler
{
	public CompleteTakeOffEventHandler(InGameController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = base.Controller as InGameController;
		// A controller that is not an InGameController makes the as-cast null, so nothing is
		// deserialized or forwarded.
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBCompleteTakeOffEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveCompleteTakeOffEvent(body);
		}
	}
}

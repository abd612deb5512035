/*
 * Deserializes the landing-complete event payload into an SEBCompleteLandingEventBody and forwards
 * it to ReceiveCompleteLandingEvent. It handles the pushed event, not the reply to the landing
 * operation.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class CompleteLandingEventHandler : PhotonEventHandler
{
	public CompleteLandingEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBCompleteLandingEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			controller.ReceiveCompleteLandingEvent(body);
		}
	}
}

/*
 * Handles the server event announcing that the consume master event ranking is decided. It
 * deserializes the event body and passes only its ranking field to
 * EventConsumeMasterEventRankingDetermined.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ConsumeMasterEventRankingDeterminedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public ConsumeMasterEventRankingDeterminedEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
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
			// Left as the base class value.
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("ConsumeMasterEventRankingDeterminedEvent::OnHandleEvent : " + eventData.Code);
		// The payload is read from the EventBody parameter, as in the other server event handlers
		// here.
		SEBConsumeMasterEventRankingDeterminedEventBody body = ClientCommon.Body.DeserializeRaw<SEBConsumeMasterEventRankingDeterminedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
		_controller.EventConsumeMasterEventRankingDetermined(body.ranking);
	}
}

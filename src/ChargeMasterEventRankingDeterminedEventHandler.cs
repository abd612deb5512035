/*
 * Handles the server event announcing that the charge master event ranking is decided. It
 * deserializes the event body and passes only its ranking field to
 * EventChargeMasterEventRankingDetermined.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ChargeMasterEventRankingDeterminedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public ChargeMasterEventRankingDeterminedEventHandler(GameUIController controller) : base(null)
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
		Debug.Log("ChargeMasterEventRankingDeterminedEvent::OnHandleEvent : " + eventData.Code);
		// Server events carry their payload under the EventBody parameter, not under Body as
		// operation replies do.
		SEBChargeMasterEventRankingDeterminedEventBody body = ClientCommon.Body.DeserializeRaw<SEBChargeMasterEventRankingDeterminedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
		_controller.EventChargeMasterEventRankingDetermined(body.ranking);
	}
}

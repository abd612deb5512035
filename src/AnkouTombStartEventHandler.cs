/*
 * Handles the dungeon start event by telling AnkouTombController to start the dungeon UI. It then
 * counts one more entry toward the daily activity whose object type is ANKOUTOMB.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class AnkouTombStartEventHandler : PhotonEventHandler
{
	/// <summary>
	/// Kept as a typed reference from the constructor, so OnHandleEvent needs no cast of the base
	/// Controller.
	/// </summary>
	private AnkouTombController _controller;

	public AnkouTombStartEventHandler(AnkouTombController controller)
		: base(controller)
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

	public override void OnHandleEvent(EventData eventData)
	{
		AnkouTombController controller = _controller;
		if (controller != null)
		{
			SEBAnkouTombStartEventBody body = Body.DeserializeRaw<SEBAnkouTombStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			_controller.ReceiveAnkouTombStartEvent();

            #region Daily
			Config.instance.DailyActiveEntryList.Find(delegate(DailyActiveEntry a) { return a.ObjectType == (int)DailyActiveObjectType.ANKOUTOMB; }).CurrentObjectCount++;
            #endregion
		}
	}
}

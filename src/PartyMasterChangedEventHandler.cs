/*
 * Forwards a party master change event to GameUIController, passing the whole
 * SEBPartyMasterChangedEventBody built from the EventBody bytes.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMasterChangedEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public PartyMasterChangedEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code { get { return 0; } }
    public override int? SubCode
    {
        get { return base.SubCode; }
    }
	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("PartyMasterChangedEventHandler : " + eventData.Code);
		var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
		var eventBody = Body.DeserializeRaw<SEBPartyMasterChangedEventBody>(subCodeBody);
		// Unlike PartyDungeonMasterChanged, there is no CursedDock routing; every such event goes
		// to the controller.
		_controller.EventPartyMasterChanged(eventBody);
	}
}

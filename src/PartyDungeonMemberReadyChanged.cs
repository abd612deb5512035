/*
 * Forwards a party dungeon member's ready change event to GameUIController, unpacking memberId and
 * ready from the event body instead of passing the body object.
 */
using ClientCommon.ServerEventBody;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyDungeonMemberReadyChanged : PhotonEventHandler
{
    private GameUIController _controller;

    public PartyDungeonMemberReadyChanged(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    public override void OnHandleEvent(EventData eventData)
    {
        Debug.Log("PartyDungeonMemberReadyChanged::OnHandleEvent : " + eventData.Code);
        var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];

        var eventBody = Body.DeserializeRaw<SEBPartyDungeonMemberReadyChangedEventBody>(subCodeBody);
        // Only these two fields are read, so anything else in the event body is ignored here.
        _controller.EventPartyDungeonMemberReadyChanged(eventBody.memberId, eventBody.ready);
    }
}

/*
 * Handles a party dungeon member banished event by working out a scene name from the body's
 * continent id and passing it to UpdatePartyDungeonLeave.
 */
using ClientCommon.ServerEventBody;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyDungeonMemberBanished : PhotonEventHandler
{
    private GameUIController _controller;

    public PartyDungeonMemberBanished(GameUIController controller)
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
        Debug.Log("PartyDungeonMemberBanished::OnHandleEvent : " + eventData.Code);
        var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];

        var eventBody = Body.DeserializeRaw<SEBPartyDungeonMemberBanishedEventBody>(subCodeBody);
        // The naming matches MyAccountHeroInfoUIHandler: continent 0 gives Town, others use "0#",
        // so 7 gives Region_07 and 15 gives Region_15.
        string scene = eventBody.continentId == 0 ? "Town" : "Region_" + eventBody.continentId.ToString("0#");
        _controller.UpdatePartyDungeonLeave(scene);
    }
}

/*
 * Routes a dungeon master change event either to CursedDockController, while the selected
 * character's dungeon location is CursedDock, or to GameUIController; only masterId from the body
 * is used.
 */
using ClientCommon.ServerEventBody;
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class PartyDungeonMasterChanged : PhotonEventHandler
{
    private GameUIController _controller;
    public PartyDungeonMasterChanged(GameUIController controller) : base(null) { _controller = controller; }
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
        Debug.Log("PartyDungeonMasterChanged : " + eventData.Code);
        var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
        var eventBody = Body.DeserializeRaw<SEBPartyDungeonMasterChangedEventBody>(subCodeBody);

        // Both conditions must hold; with && the character's location is read only once a
        // CursedDockController instance exists.
        if (CursedDockController.Inst != null && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.CursedDock)
        {
            CursedDockController.Inst.ChangeMasterId(eventBody.masterId);
        }
        else
        {
            // Every other case, including no dock instance, sends just the new master id to
            // GameUIController.
            _controller.EventPartyDungeonMasterChanged(eventBody.masterId);
        }
    }
}

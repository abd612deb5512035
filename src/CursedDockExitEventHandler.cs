/*
 * Handles the cursed dock exit event by sending the client to the scene the server names. It works
 * through a PartyDungeonController and deserializes the exit body for its continent id. It then
 * has the party dungeon view's gameUI start its LoadScene coroutine with that scene name.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockExitEventHandler : PhotonEventHandler
{
    public CursedDockExitEventHandler(PartyDungeonController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return 0; }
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
        Debug.Log("SEBPartyDungeonExitEventBody");

        PartyDungeonController controller = this.Controller as PartyDungeonController;

        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBCursedDockExitEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // Continent 0 maps to the "Town" scene. Any other id becomes "Region_" plus at least
            // two digits, so 3 gives "Region_03" and 12 gives "Region_12".
            string scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

            ((PartyDungeon)controller.ControlledView).gameUI.StartCoroutine("LoadScene", scene);
        }
    }
}

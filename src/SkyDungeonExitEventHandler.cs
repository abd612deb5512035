/*
 * Handles the sky dungeon exit event by deserializing its body. It then loads the town or region
 * scene, named from the continent id, through the in-game view's game UI.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonExitEventHandler : PhotonEventHandler
{
    public SkyDungeonExitEventHandler(SkyDungeonController controller) : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return (int)EventSubCode.SkyDungeonExit; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        SkyDungeonController _controller = this.Controller as SkyDungeonController;
        if (_controller != null)
        {
            SEBSkyDungeonExitEventBody body = Body.DeserializeRaw<SEBSkyDungeonExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            // Continent 0 maps to "Town"; any other id maps to "Region_" plus the id formatted
            // with "0#", so 7 gives "Region_07".
            string townName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
            string sceneType = body.continentId == 0 ? "Town" : "Region";
            // The controlled view must be an InGame, or the next line throws.
            InGame view = _controller.ControlledView as InGame;
            view.gameUI.StartCoroutine("LoadScene", townName);
        }
    }
}

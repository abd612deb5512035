/*
 * Handles the server event that ends a fallen city session. It decodes the event body and has the
 * in-game UI load the scene for the continent named in it. It does nothing when its controller is
 * not a FallenCityController.
 */
using LitJson;
using ClientCommon;

public class FallenCityExitEventHandler : PhotonEventHandler
{
    public FallenCityExitEventHandler(FallenCityController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        FallenCityController controller = this.Controller as FallenCityController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBFallenCityExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBFallenCityExitEventBody>(rawBody);
            // Continent 0 maps to "Town". Any other id is padded to two digits by the "0#" format,
            // so 3 gives "Region_03" and 12 gives "Region_12".
            string waitSceneName = (body.continentId == 0? "Town":"Region_" + body.continentId.ToString("0#"));
            string savedSceneName = (body.continentId == 0? "Town":"Region");

            (controller.ControlledView as InGame).gameUI.StartCoroutine("LoadScene", waitSceneName);
        }
    }
}

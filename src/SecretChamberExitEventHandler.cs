/*
 * Handles the server event that ends a secret chamber session by having the in-game UI load the
 * continent scene named in the event.
 */
using LitJson;
using ClientCommon;

public class SecretChamberExitEventHandler : PhotonEventHandler
{
    public SecretChamberExitEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            // The controller's view must be an InGame for gameUI to be reached after decoding.
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberExitEventBody>(rawBody);
            // Continent 0 gives "Town". Other ids are padded to two digits, so 7 gives "Region_07"
            // and 15 gives "Region_15".
            string waitSceneName = (body.continentId == 0? "Town":"Region_" + body.continentId.ToString("0#"));
            string savedSceneName = (body.continentId == 0? "Town":"Region");

            (controller.ControlledView as InGame).gameUI.StartCoroutine("LoadScene", waitSceneName);
        }
    }
}

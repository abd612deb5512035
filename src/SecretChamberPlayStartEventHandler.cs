/*
 * Tells the SecretChamberController that secret chamber play has begun when the server's play
 * start event arrives.
 */
using UnityEngine;

using LitJson;
using ClientCommon;

public class SecretChamberPlayStartEventHandler : PhotonEventHandler
{
    public SecretChamberPlayStartEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // If the controller is null or of another type, nothing is decoded and the controller is
        // not notified.
        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberPlayStartEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberPlayStartEventBody>(rawBody);
            controller.ReceiveSecretChamberPlayStart();
        }
    }
}

/*
 * Tells the FallenCityController that play has begun when the server sends the fallen city play
 * start event.
 */
using UnityEngine;

using LitJson;
using ClientCommon;

public class FallenCityPlayStartEventHandler : PhotonEventHandler
{
    public FallenCityPlayStartEventHandler(FallenCityController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // Nothing happens when the controller is null or not a FallenCityController.
        FallenCityController controller = this.Controller as FallenCityController;
        if (controller != null)
        {
            // The body is read from the EventBody parameter as raw bytes, and the cast throws if
            // that value holds another type.
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBFallenCityPlayStartEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBFallenCityPlayStartEventBody>(rawBody);
            controller.ReceiveFallenCityPlayStart();
        }
    }
}

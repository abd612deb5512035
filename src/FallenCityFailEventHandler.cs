/*
 * Decodes the fallen city failure event and hands its body to the FallenCityController passed at
 * construction.
 */
using LitJson;
using ClientCommon;

public class FallenCityFailEventHandler : PhotonEventHandler
{
    public FallenCityFailEventHandler(FallenCityController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // The cast yields null when the stored controller is null or of another type, and then the
        // event is dropped before its parameters are read.
        FallenCityController controller = this.Controller as FallenCityController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBFallenCityFailEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBFallenCityFailEventBody>(rawBody);
            controller.ReceiveFallenCityFailEvent(body);
        }
    }
}

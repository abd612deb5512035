/*
 * Forwards the reply to a fallen city list request to the game UI controller held by this handler.
 */
using LitJson;
using ClientCommon;

public class FallenCityListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    /// <summary>
    /// The base handler is given null, so replies reach the UI only through this field.
    /// </summary>
    public FallenCityListHandler(GameUIController controller) : base(null)
    {
       _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Return code 0 carries a decoded body. Every other code reaches ResponseFallenCityList
        // with a null body and the code itself, so that method must handle both cases.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.FallenCityListResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityListResponseBody>(rawBody);
            _controller.ResponseFallenCityList(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseFallenCityList(null, response.ReturnCode);
        }
    }
}

/*
 * Passes the server's reply to a fallen city exit request on to the game UI controller given at
 * construction. A zero return code sends the decoded body; any other code sends null with that
 * code, so ResponseFallenCityExit must accept a null body.
 */
using LitJson;
using ClientCommon;

public class FallenCityExitHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    /// <summary>
    /// The base handler is given null, so the reply reaches the UI only through this stored field.
    /// </summary>
    public FallenCityExitHandler(GameUIController controller) : base(null)
    {
       _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.FallenCityExitResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityExitResponseBody>(rawBody);
            _controller.ResponseFallenCityExit(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseFallenCityExit(null, response.ReturnCode);
        }
    }
}

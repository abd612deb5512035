/*
 * Passes a successful ReceivedMarketProduct reply, decoded from the ParameterCode.Body bytes, to
 * GameUIController.ResponseReceivedMarketProduct; failures end after logging.
 */
using ClientCommon;

public class ReceivedMarketProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ReceivedMarketProductHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // A non-zero return code skips both the decode and the controller call.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.ReceivedMarketProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ReceivedMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseReceivedMarketProduct(body);
        }
    }
}

/*
 * On Success, decodes the Body parameter into an AddMarketProductResponseBody and passes it to
 * GameUIController.ResponseAddMarketProduct. Return code 101 is mapped to
 * GameUIController.TradeExceptionMessage(99), and all other codes are only logged.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AddMarketProductHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public AddMarketProductHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AddMarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.AddMarketProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AddMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseAddMarketProduct(body);
        }
        else if (response.ReturnCode == 101)
        {
            //물품 등록 실패
            this._controller.TradeExceptionMessage(99);
        }        
    }
}

using UnityEngine;
using ClientCommon;

/// <summary>
/// Passes the details of a market gear product to the UI controller.
/// </summary>
public class GearDetailMarketProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GearDetailMarketProductHandler(GameUIController controller) : base()
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Decoding happens only on success; failed replies are logged and not forwarded.
    /// </summary>
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GearDetailMarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GearDetailMarketProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GearDetailMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGearDetailMarketProduct(body);
        }
    }
}

/*
 * Handles replies for pet collection activation, pet market product detail and pet slot extension.
 * Each one logs the reply, and only on return code 0 it decodes the ParameterCode.Body bytes into
 * its ClientCommon response body and forwards the result to the shared GameUIController. None of
 * the three has a branch for failure codes, so the controller is not told of a failed request.
 */
using ClientCommon;

public class PetCollectionActivateHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PetCollectionActivateHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PetCollectionActivateHandler : " + response.ReturnCode + ":" + response.DebugMessage);
        // A non-zero code skips both the decode and the controller call.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PetCollectionActivateResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PetCollectionActivateResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePetCollectionActivate(body);
        }
    }
}

public class PetDetailMarketProductHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PetDetailMarketProductHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PetDetailMarketProductHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PetDetailMarketProductResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PetDetailMarketProductResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponsePetDetailMarketProduct(body);
        }
    }
}

public class PetSlotExtendHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PetSlotExtendHandler(GameUIController controller) : base(null)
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
        UnityEngine.Debug.Log("PetSlotExtendHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.PetSlotExtendResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.PetSlotExtendResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // Only the dia field of the decoded body reaches the controller, not the whole body,
            // so a change to what ResponsePetSlotExtend takes has to be matched here.
            _controller.ResponsePetSlotExtend(body.dia);
        }
    }
}

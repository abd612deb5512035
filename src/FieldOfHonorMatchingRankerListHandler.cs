using UnityEngine;
using ClientCommon;

/// <summary>
/// Passes the list of matching rankers for the honour arena to the UI controller.
/// </summary>
public class FieldOfHonorMatchingRankerListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorMatchingRankerListHandler(GameUIController controller) : base()
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return (byte)OperationCode.FieldOfHonorMatchingRankerList;
        }
    }

    /// <summary>
    /// The body is decoded only on success, because a failed reply is not expected to carry a
    /// usable body; failures are logged only.
    /// </summary>
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("FieldOfHonorMatchingRankerListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            CommandBody.FieldOfHonorMatchingRankerListResponseBody body = Body.DeserializeRaw<CommandBody.FieldOfHonorMatchingRankerListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorMatchingRankerList(body);
        }
    }
}

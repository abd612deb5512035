/*
 * Decodes a successful Field of Honor rankings reply into a FieldOfHonorRankingsResponseBody and
 * passes it to ResponseFieldOfHonorRankings on the GameUIController. The return code and debug
 * message are logged for every reply.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorRankingsHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorRankingsHandler(GameUIController controller) : base()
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

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("FieldOfHonorRankingsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The Body parameter is read only inside this branch, so a failed reply is never decoded.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorRankingsResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorRankingsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorRankings(body);
        }
        else
        {
			
        }
    }
}

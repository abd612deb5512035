/*
 * Handles the gold rankings reply. The Body parameter is decoded as a GoldRankingsResponseBody
 * first, and it is handed to ResponseGoldRankings on the GameUIController only when the return
 * code is Success.
 */
using UnityEngine;
using ClientCommon;

public class GoldRankingsHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GoldRankingsHandler(GameUIController controller) : base()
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
        Debug.Log("GoldRankingsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.GoldRankingsResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GoldRankingsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // A failure code reaches the empty branch below, and the decoded body goes unused.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ResponseGoldRankings(body);
        }
        else
        {
        }
    }
}

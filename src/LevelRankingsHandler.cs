/*
 * Handles a level rankings reply. The Body parameter is deserialized into a
 * LevelRankingsResponseBody before the result is checked. The body reaches the controller's
 * ResponseLevelRankings only on success.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;
using ClientCommon;

public class LevelRankingsHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public LevelRankingsHandler (GameUIController controller) : base (null)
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

    public override void OnHandleResponse (OperationResponse response)
    {
        Debug.Log ("LevelRankingsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        
        // Parsed before the success check, so every reply, failed ones included, is expected to
        // carry a Body byte array.
        LevelRankingsResponseBody levelRankingResponseBody 
            = Body.DeserializeRaw<LevelRankingsResponseBody> ((byte[])response.Parameters [(byte)ParameterCode.Body]);
        
        // operation result ok
        if (response.ReturnCode == (int)ReturnCode.Success) {
            this._controller.ResponseLevelRankings(levelRankingResponseBody);

        } else {
        }
    }
}

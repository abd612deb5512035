/*
 * Passes the battle power rankings response body to the game UI controller on return code 0. Other
 * codes end in the empty else.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BattlePowerRankingsHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BattlePowerRankingsHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BattlePowerRankingsHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        ClientCommon.CommandBody.BattlePowerRankingsResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BattlePowerRankingsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseBattlePowerRankings(body);
        }
        else
        {

        }
	}
}

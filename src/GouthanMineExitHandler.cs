/*
 * Handles the reply to leaving the Gouthan mine for the GouthanMineController. On Success with a
 * non-null Body parameter, it decodes a GouthanMineExitResponseBody and passes only its
 * continentId and hp fields to HandleGouthanMineExit.
 */
using UnityEngine;
using ClientCommon;

public class GouthanMineExitHandler : PhotonOperationHandler
{
    private GouthanMineController _controller;

    public GouthanMineExitHandler(GouthanMineController controller) : base()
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
        Debug.Log("GouthanMineExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // A Success reply whose Body is null makes no controller call, the same as a failure
            // code.
            if(((byte[])response.Parameters[(byte)ParameterCode.Body]) != null)
            {
				ClientCommon.CommandBody.GouthanMineExitResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GouthanMineExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            	// The other fields of the body, if any, are not forwarded.
            	_controller.HandleGouthanMineExit(body.continentId, body.hp);
			}
        }
        else
        {
			
        }
    }
}

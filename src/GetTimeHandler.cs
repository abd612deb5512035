/*
 * Receives the GetTime reply. The Body parameter is decoded as a GetTimeResponseBody whatever the
 * return code, and the result is passed to ResponseGetTime only on Success. Other codes reach an
 * empty branch.
 */
using UnityEngine;
using ClientCommon;

public class GetTimeHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GetTimeHandler(GameUIController controller) : base()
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
        Debug.Log("GetTimeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.GetTimeResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GetTimeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // When the code is not Success, the decoded body is discarded.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ResponseGetTime(body);
        }
        else
        {
        }
    }
}

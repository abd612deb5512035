/*
 * Passes the continent boss info reply body to ResponseContinentBossInfo when the return code is
 * success. Failed replies are dropped, and this handler writes no log line.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ContinentBossInfoHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public ContinentBossInfoHandler(GameUIController controller) : base(null)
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

    public override void OnHandleResponse(OperationResponse response)
    {
        // Only success is handled; the Body parameter is read just on that path.
        if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
        {
            ContinentBossInfoResponseBody resBody = ClientCommon.Body.DeserializeRaw<ContinentBossInfoResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseContinentBossInfo(resBody);
        }
    }
}

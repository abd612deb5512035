/*
 * On Success, forwards the decoded AcquireConstellationResponseBody to
 * GameUIController.ResponseAcquireConstellation, then raises CurrentObjectCount on the first
 * Config.instance.DailyActiveEntryList entry whose ObjectType is 15. The body is decoded before
 * the return code is checked.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class AcquireConstellationHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public AcquireConstellationHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("AcquireConstellationHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.AcquireConstellationResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AcquireConstellationResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseAcquireConstellation(body);
            // The count is raised only after the controller call and only on Success, so
            // non-success responses leave the shared daily tally unchanged.
            Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 15).CurrentObjectCount++;
        }

    }
}

/*
 * Handles the reply to an EvolveMount request. The handler deserializes the body only inside the
 * Success branch and passes it to ResponseEvolveMount. InvalidArguments shows a centered toast
 * from the A22_TXT_039 entry, and other codes are ignored after the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EvolveMountHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller set in the constructor; it receives the evolved mount data and owns the view used
    /// for the toast.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EvolveMountHandler(GameUIController controller) : base()
    {
        this._controller = controller;
    }
    #endregion

    #region Public Properties
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("EvolveMountHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Parsing happens only after Success, so an error reply is never deserialized.
            EvolveMountResponseBody body = Body.DeserializeRaw<EvolveMountResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseEvolveMount(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.InvalidArguments)
        {
            // This handler toasts on InvalidArguments, while the mount enchant handler uses the
            // same text for InvalidOperation.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

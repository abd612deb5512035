/*
 * Handles the reply to an ExtendInventorySlot request. The handler deserializes the body first. On
 * Success it passes the body to ResponseExtendInventorySlot. InvalidArguments shows a centered
 * toast from the A22_TXT_039 entry, and all other codes are ignored after logging.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class ExtendInventorySlotHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller from the constructor; it applies the new slot count on Success and owns the view
    /// for the toast.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public ExtendInventorySlotHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("ExtendInventorySlotHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Parsed ahead of the return-code check, so the Body parameter is accessed on failure
        // replies as well.
        ExtendInventorySlotResponseBody body = Body.DeserializeRaw<ExtendInventorySlotResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseExtendInventorySlot(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.InvalidArguments)
        {
            // Only the fixed text is shown here; the parsed body is not used on this path.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

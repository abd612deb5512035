/*
 * Handles the reply to a DivideInventoryItem request. It deserializes the body up front, before
 * branching on the return code. On Success it passes that body to ResponseDivideInventoryItem.
 * InvalidArguments shows a centered toast, and other codes do nothing.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class DivideInventoryItemHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller that applies a successful split and owns the view used for the toast.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public DivideInventoryItemHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("DivideInventoryItemHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before the return code is checked, so the Body parameter is accessed on failure
        // replies as well.
        DivideInventoryItemResponseBody body = Body.DeserializeRaw<DivideInventoryItemResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseDivideInventoryItem(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.InvalidArguments)
        {
            // The parsed body goes unused on this path; only the fixed text under this key is
            // shown.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

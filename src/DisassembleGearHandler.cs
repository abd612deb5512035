/*
 * Handles the reply to a DisassembleGear request. Unlike most of these handlers, it first requires
 * a non-null Body parameter and deserializes it before looking at the return code. On Success it
 * unpacks the magic powder result, the result items and the changed inventory slots into
 * ResponseDisassembleGear. InvalidArguments shows a toast, and other codes do nothing. The loading
 * state is not touched here.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class DisassembleGearHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public DisassembleGearHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("DisassembleGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // If the reply carries no body, nothing happens at all, not even the InvalidArguments
        // toast.
        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            DisassembleGearResponseBody body = Body.DeserializeRaw<DisassembleGearResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            if (response.ReturnCode == (short)ReturnCode.Success)
            {
                // The body's fields are passed separately, so the controller never receives the
                // DisassembleGearResponseBody object itself.
                this._controller.ResponseDisassembleGear(body.resultMagicPowder, body.resultItems, body.changedInventorySlots);
            }
            else if (response.ReturnCode == (short)ReturnCode.InvalidArguments)
            {
                // The toast is raised on the view directly, with normal style and centered.
                this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
            }
        }
    }
    #endregion
}

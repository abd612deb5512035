/*
 * Handles the reply to an EnchantMount request. The handler deserializes the body before checking
 * the code. On Success it passes the body to ResponseEnchantMount. On InvalidOperation it shows
 * the A22_TXT_039 toast. Other codes, including InvalidArguments, produce no feedback.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EnchantMountHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EnchantMountHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EnchantMountHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Parsed ahead of the return-code check, so the Body parameter is read for failure replies
        // too.
        EnchantMountResponseBody body = Body.DeserializeRaw<EnchantMountResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseEnchantMount(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.InvalidOperation)
        {
            // This handler toasts on InvalidOperation, while several sibling gear and inventory
            // handlers use the same text for InvalidArguments.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

/*
 * Handles the reply to an ExtendWarehouseSlot request. The handler deserializes the body
 * unconditionally and passes it to ResponseExtendWarehouseSlot only on Success. Unlike the
 * inventory slot handler, it shows no toast for any failure code.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class ExtendWarehouseSlotHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public ExtendWarehouseSlotHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("ExtendWarehouseSlotHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before the code check, so the Body parameter is accessed for every reply.
        ExtendWarehouseSlotResponseBody body = Body.DeserializeRaw<ExtendWarehouseSlotResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body goes to the controller whole, and the controller applies the warehouse
            // change.
            this._controller.ResponseExtendWarehouseSlot(body);
        }
    }
    #endregion
}

/*
 * Handles the reply to a FieldOfHonorAbandon request. Unlike the other handlers here, it reports
 * to a FieldOfHonorController rather than a GameUIController. On Success it deserializes the body
 * and passes it to ResponseFieldOfHonorAbandon. Any other code is logged and otherwise ignored.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class FieldOfHonorAbandonHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller of type FieldOfHonorController, so this handler must be built with that
    /// controller, not the general UI one.
    /// </summary>
    private FieldOfHonorController _controller;
    #endregion

    #region Constructor
    public FieldOfHonorAbandonHandler(FieldOfHonorController controller) : base()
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
        UnityEngine.Debug.Log("FieldOfHonorAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body is only parsed after Success is confirmed, so failure replies need no Body
            // parameter.
            FieldOfHonorAbandonResponseBody body = Body.DeserializeRaw<FieldOfHonorAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseFieldOfHonorAbandon(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
        }
    }
    #endregion
}

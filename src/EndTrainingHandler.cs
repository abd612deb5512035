/*
 * Handles the reply to an EndTraining request. The handler deserializes the body, and on Success
 * it calls ResponseEndTraining with no arguments. Any other return code is ignored after logging.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EndTrainingHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EndTrainingHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EndTrainingHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The parsed body is not passed on; on Success the controller is only told that training
        // ended.
        EndTrainingResponseBody body = Body.DeserializeRaw<EndTrainingResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Nothing from the reply reaches the controller, so any state it needs must already be
            // on the client.
            this._controller.ResponseEndTraining();
        }
    }
    #endregion
}

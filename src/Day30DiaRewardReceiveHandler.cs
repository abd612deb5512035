/*
 * Handles the server's reply to a Day30DiaRewardReceive request on behalf of a GameUIController.
 * When the return code is Success, the handler deserializes the Body parameter into a
 * Day30DiaRewardReceiveResponseBody and passes it to ReceiveDay30DiaRewardReceive. On any other
 * code the controller gets no callback. In every case the reply ends by clearing the view's
 * loading state.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class Day30DiaRewardReceiveHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller set once in the constructor; it receives the parsed body and owns the view whose
    /// loading state is reset.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public Day30DiaRewardReceiveHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("Day30DiaRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body is only read after Success is confirmed, so a failure reply is never
            // deserialized.
            Day30DiaRewardReceiveResponseBody body = Body.DeserializeRaw<Day30DiaRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ReceiveDay30DiaRewardReceive(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
            switch (response.ReturnCode)
            {
                case (short)ReturnCode.InvalidArguments:
                    break;
                case (short)ReturnCode.InvalidOperation:
                    break;
                default:
                    break;
            }
        }
        // This sits outside the if/else, so the loading indicator is cleared whether the reward
        // was granted or refused.
        this._controller._view.SetLoading(false, true);
    }
    #endregion
}

/*
 * Handles the reply to a Day30RewardReceive request. On Success, the handler deserializes the body
 * and hands it to ReceiveDay30RewardReceive. On failure it may show a toast, then calls the same
 * method with null, so the controller must accept a null body as the failure signal. The view's
 * loading state is cleared after either path.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class Day30RewardReceiveHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller supplied at construction; both the success and the failure path report back
    /// through it.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public Day30RewardReceiveHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("Day30RewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Deserialization happens only inside the Success branch, so the failure path never
            // touches the Body parameter.
            Day30RewardReceiveResponseBody body = Body.DeserializeRaw<Day30RewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ReceiveDay30RewardReceive(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
            switch (response.ReturnCode)
            {
                case (short)ReturnCode.InvalidArguments:
                    break;
                case (short)ReturnCode.InvalidOperation:
                    // Only InvalidOperation gives the player feedback, using the text stored under
                    // this key in Config.instance.Dic; the other listed codes fall through
                    // silently.
                    this._controller.DisplayToastMessage(Config.instance.Dic["A24_TXT_028"]);
                    break;
                case (short)ReturnCode.DatabaseError:
                    break;
                default:
                    break;
            }
            // Runs after the switch for every non-Success code, including ones not listed, so the
            // controller always learns the request ended.
            this._controller.ReceiveDay30RewardReceive(null);
        }
        // Reached on both paths, so loading is turned off even when the reply was an error.
        this._controller._view.SetLoading(false, true);
    }
    #endregion
}

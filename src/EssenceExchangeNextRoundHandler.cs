/*
 * Handles the reply to an EssenceExchangeNextRound request. The handler deserializes the body
 * before checking the code and forwards it to ResponseEssenceExchangeNextRound only on Success.
 * Unlike the sibling essence exchange handlers, it shows no toast for failures; the else branch
 * holds only a comment.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EssenceExchangeNextRoundHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EssenceExchangeNextRoundHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EssenceExchangeNextRoundHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read ahead of the code check, so the Body parameter is accessed on failure replies too.
        EssenceExchangeNextRoundResponseBody body = Body.DeserializeRaw<EssenceExchangeNextRoundResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The full body is handed over, so the controller decides what to do with the new
            // round.
            this._controller.ResponseEssenceExchangeNextRound(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
        }
    }
    #endregion
}

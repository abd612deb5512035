/*
 * Handles the reply to an EssenceExchangeContinentInit request. The handler deserializes the body
 * first. On Success it passes the body to ResponseEssenceExchangeContinentInit. Otherwise it picks
 * a toast: InvalidArguments and EssenceExchangeResult.EventPeriodEndedOperate each have their own
 * text key, and every other code falls to a catch-all key. Because of the final else, every
 * failure code shows the player some message.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EssenceExchangeContinentInitHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EssenceExchangeContinentInitHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EssenceExchangeContinentInitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Parsed before branching, so the Body parameter is accessed whatever the return code.
        EssenceExchangeContinentInitResponseBody body = Body.DeserializeRaw<EssenceExchangeContinentInitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseEssenceExchangeContinentInit(body);
        }
        else if (response.ReturnCode == (short)ReturnCode.InvalidArguments)
        {
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_060"], ToastType.Normal, ToastPosition.Center);
        }
        else if (response.ReturnCode == (short)EssenceExchangeResult.EventPeriodEndedOperate)
        {
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_059"], ToastType.Normal, ToastPosition.Center);
        }
        else
        {
            // The catch-all branch covers every code not matched above, including InvalidOperation
            // and any unlisted result.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_061"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

/*
 * Handles the reply to an EssenceExchangeSubmit request. The handler deserializes the body up
 * front, and on Success forwards it to ResponseEssenceExchangeSubmit. Failures always produce a
 * centered toast. InvalidArguments and EssenceExchangeResult.EventPeriodEndedOperate each have
 * their own text key, and all remaining codes fall through to a catch-all key.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EssenceExchangeSubmitHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EssenceExchangeSubmitHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EssenceExchangeSubmitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Parsed before the code is checked, so the Body parameter is read for every reply.
        EssenceExchangeSubmitResponseBody body = Body.DeserializeRaw<EssenceExchangeSubmitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            this._controller.ResponseEssenceExchangeSubmit(body);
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
            // The final else guarantees some message for any unlisted failure code.
            this._controller._view.DisplayToastMessage(Config.instance.Dic["A19_TXT_061"], ToastType.Normal, ToastPosition.Center);
        }
    }
    #endregion
}

/*
 * Handles the reply to a DungeonKingEventRewardReceive request. On Success the handler
 * deserializes the body and passes it to ReceiveDungeonKingEventRewardReceive. On failure a single
 * switch maps both generic ReturnCode values and DungeonKingEventResult values to UI reactions:
 * closing the special event popup, an alert, a toast, or a combination. It then reports null to
 * the same controller method. The view's loading state is cleared last on every path.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class DungeonKingEventRewardReceiveHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller for both the result callback and the view actions the failure cases need.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public DungeonKingEventRewardReceiveHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("DungeonKingEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Parsed only on Success, so the failure branch below never depends on a body.
            DungeonKingEventRewardReceiveResponseBody body = Body.DeserializeRaw<DungeonKingEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ReceiveDungeonKingEventRewardReceive(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
            switch (response.ReturnCode)
            {
                case (short)ReturnCode.InvalidArguments:
                    // InvalidArguments only closes the popup and shows no message.
                    this._controller._view.CloseSpecialEventPopup();
                    break;
                case (short)ReturnCode.InvalidOperation:
                    this._controller._view.CloseSpecialEventPopup();
                    // The popup is closed before the toast, so the toast appears over whatever
                    // screen remains.
                    this._controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], ToastType.Normal, ToastPosition.Center);
                    break;
                case (short)DungeonKingEventResult.AlreadyReceiveEventReward:
                    // In the alert cases the alert is opened first and the popup closed after; the
                    // button label comes from the A03_BTN_011 entry and the callback argument is
                    // null.
                    this._controller._view.Alert(Config.instance.Dic["A35_TXT_031"], Config.instance.Dic["A03_BTN_011"], null);
                    this._controller._view.CloseSpecialEventPopup();
                    break;
                case (short)DungeonKingEventResult.ClearCountNotSatisfied:
                    this._controller._view.Alert(Config.instance.Dic["A35_TXT_030"], Config.instance.Dic["A03_BTN_011"], null);
                    this._controller._view.CloseSpecialEventPopup();
                    break;
                case (short)DungeonKingEventResult.ExistEmptyRewardSlot:
                    this._controller._view.Alert(Config.instance.Dic["A35_TXT_030"], Config.instance.Dic["A03_BTN_011"], null);
                    this._controller._view.CloseSpecialEventPopup();
                    break;
                case (short)DungeonKingEventResult.EventPeriodEnded:
                    // An ended event period is the one event-specific case that leaves the popup
                    // open and only shows a toast.
                    this._controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_008"], ToastType.Normal, ToastPosition.Center);
                    break;
                default:
                    break;
            }
            // Called after the switch for every non-Success code, listed or not, so the controller
            // can treat null as a failed claim.
            this._controller.ReceiveDungeonKingEventRewardReceive(null);
        }
        // Outside the if/else, so the loading indicator always ends once a reply arrives.
        this._controller._view.SetLoading(false, true);
    }
    #endregion
}

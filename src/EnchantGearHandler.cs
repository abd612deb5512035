/*
 * Handles the reply to an EnchantGear request. On Success the handler passes the body to
 * ResponseEnchantGear. If the body reports success, it also increments the shared daily-activity
 * counter whose object type is TRY_ENCHANT_GEAR. InvalidArguments is routed to the controller's
 * trade exception message for gear enchanting. Other codes do nothing.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EnchantGearHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EnchantGearHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EnchantGearHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            EnchantGearResponseBody body = Body.DeserializeRaw<EnchantGearResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseEnchantGear(body);
            // A Success return code only means the request was processed; the counter advances
            // only when the body's own success flag is true.
            if (body.success == true)
            {
                // Searches the global Config.instance.DailyActiveEntryList, so the increment is
                // visible to any code reading daily activity from Config.
                DailyActiveEntry entry = Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == (int)DailyActiveObjectType.TRY_ENCHANT_GEAR);
                // The counter changes after ResponseEnchantGear has run, so that call still sees
                // the value from before this attempt.
                entry.CurrentObjectCount++;
            }
        }
        else if (response.ReturnCode == (int)ReturnCode.InvalidArguments)
        {
            // This failure goes through the controller's trade exception path with the gear
            // enchant title code rather than a direct toast.
            this._controller.TradeExceptionMessage((int)TradeExceptionMessageTitleCode.TRADE_GEAR_ENCHANT);
        }
    }
    #endregion
}

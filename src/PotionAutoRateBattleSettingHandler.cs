/*
 * Handles the potion auto-rate battle setting reply by logging it and calling the controller.
 */
using ClientCommon;

public class PotionAutoRateBattleSettingHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public PotionAutoRateBattleSettingHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("PotionAutoRateBattleSetting::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // There is no return code check and no body, so the controller is notified the same way
        // whether the reply succeeded or failed.
        _controller.ResponsePotionAutoRateBattleSetting();
    }
}

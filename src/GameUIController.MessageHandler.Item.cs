/*
 * Client-side response handlers for item, currency, seal, warehouse and account operations. Each
 * class is built around one GameUIController and does its work when the Photon layer calls
 * OnHandleResponse with an OperationResponse. It logs the return code and debug message, then
 * forwards the outcome to a matching controller method. Most handlers unpack the Body parameter
 * with Body.DeserializeRaw into the typed response body and pass it on only when ReturnCode is 0.
 * Selected failure codes show a toast whose text is looked up in Config.instance.Dic, and in most
 * handlers any other code produces no UI call. The controller reference stored by the constructor
 * is the only state a handler keeps.
 */
using ClientCommon;

//캐릭터 변경 핸들러(4)
public class UseExchangeNameTicketHandler : PhotonOperationHandler
{
    /// <summary>
    /// Controller that receives every result of this handler; the constructor sets it and nothing
    /// in this class reassigns it.
    /// </summary>
    GameUIController _controller;
    public UseExchangeNameTicketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    /// <summary>
    /// Forwards only the raw return code and never reads the response body, so
    /// ResponseChangeHeroName alone decides what success and each failure code mean.
    /// </summary>
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("UseExchangeNameTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        _controller.ResponseChangeHeroName(response.ReturnCode);
    }
}

/// <summary>
/// Handles the exchange-ticket reply. It is the one handler in this file that maps several failure
/// codes to different controller calls and texts.
/// </summary>
public class UseExchangeTicketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseExchangeTicketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseExchangeTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The body is deserialized only inside the success branch, so a failure reply does not
        // need a Body parameter to be handled.
        if (response.ReturnCode == 0)
        {
            Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseExchangeTicketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The as-cast hands the controller null if the deserialized object is not a
            // UseExchangeTicketResponseBody, so the controller's method is where a null body would
            // have to be dealt with.
            _controller.ResponseUseExchangeTicket(body as ClientCommon.CommandBody.UseExchangeTicketResponseBody);
        }
        else
        {
            // Code 101 goes through TradeExceptionMessage with the argument 99, while codes 102
            // and 103 show toasts from two different dictionary keys. Any other nonzero code falls
            // out of the switch with only the log line.
            switch (response.ReturnCode)
            {
                case 101:
                    _controller.TradeExceptionMessage(99);
                    break;
                case 102:
                    // Uses the controller's own DisplayToastMessage with text only, unlike most
                    // handlers below, which call _view.DisplayToastMessage with an explicit toast
                    // type and position.
                    _controller.DisplayToastMessage(Config.instance.Dic["A35_TXT_065"]);
                    break;
                case 103:
                    _controller.DisplayToastMessage(Config.instance.Dic["A06_TXT_015"]);
                    break;
            }
        }
    }
}

//<아이템 관리>
/// <summary>
/// 유저의 탈퇴 처리
/// </summary>
public class UserWithdrawHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UserWithdrawHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UserWithdrawHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The body is deserialized before the return code is checked, so a reply must carry a Body
        // parameter for the handler to reach the check. ResponseUserWithdraw takes no argument, so
        // the decoded body goes nowhere.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UserWithdrawResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // Only code 0 reaches the controller; every failure code stops here after the log line,
        // with no message to the user.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseUserWithdraw();
        }
        else
        {

        }
    }

}

/// <summary>
/// 유저 탈퇴 여부 확인
/// </summary>
public class UserWithdrawalCheckHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UserWithdrawalCheckHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UserWithdrawalCheckHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // As with the withdraw handler, the Body parameter is read for every reply regardless of
        // its return code.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UserWithdrawalCheckResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // Unlike UserWithdrawHandler, this forwards the return code for every outcome, so
        // ResponseUserWithdrawalCheck must interpret both success and failure codes itself.
        _controller.ResponseUserWithdrawalCheck(response.ReturnCode);
    }

}

/// <summary>
/// Guild-point use reply. It sets the pattern most handlers below repeat: code 0 forwards the typed
/// body, code 101 shows the A22_TXT_039 text as a normal centred toast, and any other code does
/// nothing.
/// </summary>
public class UseGuildPointHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseGuildPointHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseGuildPointHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Deserialized before the return-code check, so even a failure reply must include the Body
        // parameter.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseGuildPointResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseGuildPoint(body as ClientCommon.CommandBody.UseGuildPointResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            // Reaches past the controller to its _view so that ToastType.Normal and
            // ToastPosition.Center can be given explicitly; the int cast is needed because the
            // view takes the toast type as an int.
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

/// <summary>
/// Gold-bar use reply; same flow as UseGuildPointHandler, changing only the body type and the
/// controller method it calls.
/// </summary>
public class UseGoldBarHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseGoldBarHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseGoldBarHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The decoded UseGoldBarResponseBody is handed to the controller only on code 0; on 101 it
        // is decoded and then left unused.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseGoldBarResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseGoldBar(body as ClientCommon.CommandBody.UseGoldBarResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

/// <summary>
/// Gold-pocket use reply, following the same 0 / 101 / other split as the gold-bar handler.
/// </summary>
public class UseGoldPocketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseGoldPocketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseGoldPocketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // As in the neighbouring handlers, the Body parameter is required on every reply because
        // it is read before the code is checked.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseGoldPocketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseGoldPocket(body as ClientCommon.CommandBody.UseGoldPocketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

/// <summary>
/// Potion reply that reports every outcome to a single controller method together with the return
/// code, so the controller, not this handler, chooses what a failure shows.
/// </summary>
public class UseHPPotionHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseHPPotionHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseHPPotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The body is decoded only on success. On failure the controller receives null, so
        // ResponseUseHPPotion must check the code before touching the body. For example, code 101
        // arrives as (101, null).
        if (response.ReturnCode == 0)
        {
            Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseHPPotionResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseUseHPPotion(response.ReturnCode, body as ClientCommon.CommandBody.UseHPPotionResponseBody);
        }
        else
        {
            _controller.ResponseUseHPPotion(response.ReturnCode, null);
        }
    }
}

/// <summary>
/// Normal FP potion reply. There is no final else, so codes other than 0 and 101 are only logged.
/// </summary>
public class UseNormalFPPotionHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseNormalFPPotionHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseNormalFPPotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseNormalFPPotionResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // Code 0 forwards the typed body and code 101 shows the shared dictionary toast.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseNormalFPPotion(body as ClientCommon.CommandBody.UseNormalFPPotionResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}
/// <summary>
/// FP potion reply. Unlike its neighbours, the toast is tied to code 102, not 101, so a 101 reply
/// here produces no UI response.
/// </summary>
public class UseFPPotionHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseFPPotionHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseFPPotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before the return code is checked, so failure replies must carry the Body parameter
        // as well.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseFPPotionResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseFPPotion(body as ClientCommon.CommandBody.UseFPPotionResponseBody);
        }
        else if (response.ReturnCode == 102)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// 아이템 마블 핸들러(79)
/// </summary>
public class UseMarbleHandler : PhotonOperationHandler
{
    /// <summary>
    /// Controller for the marble-use reply, which follows the 0 / 101 / other split.
    /// </summary>
    GameUIController _controller;
    public UseMarbleHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseMarbleHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded up front for every reply; only the code-0 branch passes it on.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseMarbleResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseMarble(body as ClientCommon.CommandBody.UseMarbleResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}
/// <summary>
/// Normal star-essence pocket reply. Like the normal FP potion handler, it has no else branch, so
/// unlisted codes end silently.
/// </summary>
public class UseNormalStarEssensePocketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseNormalStarEssensePocketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseNormalStarEssensePocketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded before branching, so the Body parameter must be present even when the code is
        // 101.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseNormalStarEssensePocketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseNormalStarEssensePocket(body as ClientCommon.CommandBody.UseNormalStarEssensePocketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}
/// <summary>
/// 스타에센스 주머니 사용
/// </summary>
public class UseStarEssensePocketHandler : PhotonOperationHandler
{
    /// <summary>
    /// Star-essence pocket reply; it mirrors the normal pocket handler except for where the body is
    /// decoded.
    /// </summary>
    GameUIController _controller;
    public UseStarEssensePocketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseStarEssensePocketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Deserialization sits inside the success branch, so a 101 reply is handled even if it has
        // no Body parameter.
        if (response.ReturnCode == 0)
        {
            Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseStarEssensePocketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseUseStarEssensePocket(body as ClientCommon.CommandBody.UseStarEssensePocketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// 마법 가루 뭉치 사용
/// </summary>
public class UseMagicPowderBundleHandler : PhotonOperationHandler
{
    /// <summary>
    /// Magic-powder bundle reply with the common success / 101 toast / silent-other handling.
    /// </summary>
    GameUIController _controller;
    public UseMagicPowderBundleHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseMagicPowderBundleHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoding happens before the return-code check, as in most handlers in this file.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseMagicPowderBundleResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseMagicPowderBundle(body as ClientCommon.CommandBody.UseMagicPowderBundleResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}
/// <summary>
/// 명예의 봉인해제
/// </summary>
public class UseFameSealHandler : PhotonOperationHandler
{
    /// <summary>
    /// Fame-seal reply; it has the same three-way split, and only the success branch involves the
    /// controller's Response method.
    /// </summary>
    GameUIController _controller;
    public UseFameSealHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseFameSealHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // The typed body is produced for every reply but consumed only when the code is 0.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseFameSealResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseFameSeal(body as ClientCommon.CommandBody.UseFameSealResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}
/// <summary>
/// 업적의 봉인해제
/// </summary>
public class UseHighRankAchieveSealHandler : PhotonOperationHandler
{
    /// <summary>
    /// High-rank achieve-seal reply; code 101 shows the shared toast and other failures are only
    /// logged.
    /// </summary>
    GameUIController _controller;
    public UseHighRankAchieveSealHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseHighRankAchieveSealHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Requires the Body parameter on every reply because it is read first.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseHighRankAchieveSealResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseHighRankAchieveSeal(body as ClientCommon.CommandBody.UseHighRankAchieveSealResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}
/// <summary>
/// High-rank fame-seal reply. It has no toast branch, so every nonzero code, 101 included, is only
/// logged.
/// </summary>
public class UseHighRankFameSealHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseHighRankFameSealHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseHighRankFameSealHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseHighRankFameSealResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // Success is the only outcome that reaches the controller from this handler.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseHighRankFameSeal(body as ClientCommon.CommandBody.UseHighRankFameSealResponseBody);
        }
        else
        {

        }
    }
}
/// <summary>
/// 하트 사용
/// </summary>
public class UseHeartHandler : PhotonOperationHandler
{
    /// <summary>
    /// Heart-use reply using the shared 0 / 101 handling.
    /// </summary>
    GameUIController _controller;
    public UseHeartHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseHeartHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded before the check, so failure replies also need the Body parameter.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseHeartResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseHeart(body as ClientCommon.CommandBody.UseHeartResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}
/// <summary>
/// Unique-gear ticket reply with the same flow as the heart handler.
/// </summary>
public class UseUniqueGearTicketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseUniqueGearTicketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseUniqueGearTicketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Only the code-0 branch passes this body on to ResponseUseUniqueGearTicket.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseUniqueGearTicketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseUniqueGearTicket(body as ClientCommon.CommandBody.UseUniqueGearTicketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

/// <summary>
/// Pattern-scroll reply, the only handler in this file with a catch-all failure toast.
/// </summary>
public class UsePatternScrollHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UsePatternScrollHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UsePatternScrollHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UsePatternScrollResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // Code 0 forwards the body, and code 101 shows the dictionary text.
        if (response.ReturnCode == 0)
        {
            _controller.ResponseUsePatternScroll(body as ClientCommon.CommandBody.UsePatternScrollResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {
            // Every other nonzero code shows the literal prefix followed by the number, e.g.
            // return code 105 gives the toast "ERROR:105".
            _controller._view.DisplayToastMessage("ERROR:" + response.ReturnCode, (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// Handles the reply to using an own-dia pocket item, with the common success / 101 / silent-other
/// split.
/// </summary>
public class UseOwnDiaPocketHandler : PhotonOperationHandler
{
    GameUIController _controller;
    public UseOwnDiaPocketHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("UseOwnDiaPocketHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Read before branching, so every reply must include the Body parameter.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.UseOwnDiaPocketResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseUseOwnDiaPocket(body as ClientCommon.CommandBody.UseOwnDiaPocketResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
        else
        {

        }
    }
}

/// <summary>
/// 금고 골드 맡김
/// </summary>
public class WarehouseDepositGoldHandler : PhotonOperationHandler
{
    /// <summary>
    /// Warehouse gold-deposit reply. Code 0 forwards the body, code 101 toasts, and other codes are
    /// only logged because there is no else branch.
    /// </summary>
    GameUIController _controller;
    public WarehouseDepositGoldHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("WarehouseDepositGoldHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded for all replies, although only the success branch uses it.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.WarehouseDepositGoldResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseWarehouseDepositGold(body as ClientCommon.CommandBody.WarehouseDepositGoldResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// 창고 골드 인출
/// </summary>
public class WarehouseWithdrawGoldHandler : PhotonOperationHandler
{
    /// <summary>
    /// Warehouse gold-withdraw reply, with the same branches as the deposit handler.
    /// </summary>
    GameUIController _controller;
    public WarehouseWithdrawGoldHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("WarehouseWithdrawItem::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Decoded up front, so the Body parameter is needed whatever the code.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.WarehouseWithdrawGoldResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (response.ReturnCode == 0)
        {
            _controller.ResponseWarehouseWithdrawGold(body as ClientCommon.CommandBody.WarehouseWithdrawGoldResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// 창고 아이템 넣기
/// </summary>
public class WarehouseDepositItemHandler : PhotonOperationHandler
{
    /// <summary>
    /// Warehouse item-deposit reply with three outcomes. Code 0 forwards the decoded body, 101
    /// calls the same controller method with null, and 102 shows the toast.
    /// </summary>
    GameUIController _controller;
    public WarehouseDepositItemHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("WarehouseDepositItemHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Deserialized only on success, so the 101 and 102 replies need no Body parameter.
        if (response.ReturnCode == 0)
        {
            Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.WarehouseDepositItemResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseWarehouseDepositItem(body as ClientCommon.CommandBody.WarehouseDepositItemResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            // A null argument is how ResponseWarehouseDepositItem learns of the 101 failure, so
            // that method must accept and check for null.
            _controller.ResponseWarehouseDepositItem(null);
        }
        else if (response.ReturnCode == 102)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/// <summary>
/// 창고 아이템 빼기
/// </summary>
public class WarehouseWithdrawItemHandler : PhotonOperationHandler
{
    /// <summary>
    /// Warehouse item-withdraw reply, mapping codes 0, 101 and 102 exactly as the deposit-item
    /// handler does.
    /// </summary>
    GameUIController _controller;
    public WarehouseWithdrawItemHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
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
        UnityEngine.Debug.Log("WarehouseWithdrawItem::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Unlike the deposit-item handler, the body is decoded before branching, so even 101 and
        // 102 replies must carry the Body parameter.
        Body body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.WarehouseWithdrawItemResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        
        if (response.ReturnCode == 0)
        {
            _controller.ResponseWarehouseWithdrawItem(body as ClientCommon.CommandBody.WarehouseWithdrawItemResponseBody);
        }
        else if (response.ReturnCode == 101)
        {
            // Null signals the 101 failure to ResponseWarehouseWithdrawItem, matching the
            // convention of the deposit-item handler.
            _controller.ResponseWarehouseWithdrawItem(null);
        }
        else if (response.ReturnCode == 102)
        {
            _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], (int)ToastType.Normal, ToastPosition.Center);
        }
    }
}

/*
 * Handles the reply to switching the played hero. On success, when Config enables Tapjoy and the
 * SDK is connected, it subscribes to the set-user-ID result events and sends the selected
 * character's level, a user ID and five cohort values. It then always asks the controller to send
 * the hero info request. Whichever result callback fires records the outcome in Config, creates
 * the fixed set of placements and unsubscribes both callbacks, so each subscription lasts one
 * SetUserID round.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;

public class ChangeHeroUIHandler : PhotonOperationHandler
{

    private GameUIController _controller;

    public ChangeHeroUIHandler(GameUIController controller) : base(null)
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

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ChangeHeroUIHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The null check keeps replies without a body away from the byte[] cast and
        // DeserializeRaw.
        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            ChangeHeroResponseBody resBody = Body.DeserializeRaw<ChangeHeroResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        }
        if (response.ReturnCode == (int)ReturnCode.Success)
        {
            if (Config.instance.UseTapjoy() && TapjoyUnity.Tapjoy.IsConnected)
            {
                // Both handlers are attached before SetUserID is called so that its result reaches
                // them; each handler removes both subscriptions when it runs.
                Tapjoy.OnSetUserIDSuccess += OnSetUserIdSuccess;
                Tapjoy.OnSetUserIDFailure += OnSetUserIdFailure;

                Tapjoy.SetUserLevel(Config.instance.SelectedPlayCharacter.TotalLevel);
                // The user ID joins the selected virtual server ID and the character account ID
                // with a colon; for example, server 12 and account 345 give "12:345".
                Tapjoy.SetUserID(Config.instance.SelectedVirtualServerId + ":" + Config.instance.SelectedPlayCharacter.CharacterAccountId);
                // Cohort slots 1 to 5 receive, in order, VIP level, character ID, battle power,
                // server ID and server time zone, all as strings.
                Tapjoy.SetUserCohortVariable(1, Config.instance.SelectedPlayCharacter.VIPLevel.ToString());
                Tapjoy.SetUserCohortVariable(2, Config.instance.SelectedPlayCharacter.CharacterId.ToString());
                Tapjoy.SetUserCohortVariable(3, Config.instance.SelectedPlayCharacter.BattlePower.ToString());
                Tapjoy.SetUserCohortVariable(4, Config.instance.SelectedServerId.ToString());
                Tapjoy.SetUserCohortVariable(5, Config.instance.SelectedServerTimeZone);
            }
            // Runs on every successful reply, whether or not the Tapjoy block ran.
            _controller.SendMyAccountHeroInfo();
        }
    }

    /// <summary>
    /// Tapjoy callback after SetUserID succeeds; it sets the success flag in Config before any
    /// placement is requested.
    /// </summary>
    public void OnSetUserIdSuccess()
    {
        Config.instance.TapjoySetUserIdSuccess = true;
        CreateTapjoyPlacement();

        // Removing both handlers lets the next successful hero change subscribe again without
        // stacking duplicate handlers.
        Tapjoy.OnSetUserIDSuccess -= OnSetUserIdSuccess;
        Tapjoy.OnSetUserIDFailure -= OnSetUserIdFailure;
    }

    /// <summary>
    /// Mirrors the success callback except for the flag, so placements are still created when the
    /// user ID could not be set.
    /// </summary>
    public void OnSetUserIdFailure(string sMessage)
    {
        Config.instance.TapjoySetUserIdSuccess = false;
        CreateTapjoyPlacement();

        Tapjoy.OnSetUserIDSuccess -= OnSetUserIdSuccess;
        Tapjoy.OnSetUserIDFailure -= OnSetUserIdFailure;
    }

    /// <summary>
    /// Creates eight named placements, stores each in its own Config field and at once asks
    /// Config.RequestContent to load it. Each run replaces the placements stored by the previous
    /// run.
    /// </summary>
    private void CreateTapjoyPlacement()
    {
        Config.instance.PlacementGameLogin = TJPlacement.CreatePlacement("Game Login");
        Config.instance.RequestContent(Config.instance.PlacementGameLogin);

        Config.instance.PlacementPotionSlotExplanation = TJPlacement.CreatePlacement("Potion Slot Explanation");
        Config.instance.RequestContent(Config.instance.PlacementPotionSlotExplanation);

        Config.instance.PlacementShop = TJPlacement.CreatePlacement("Shop");
        Config.instance.RequestContent(Config.instance.PlacementShop);

        Config.instance.PlacementEvent = TJPlacement.CreatePlacement("Event");
        Config.instance.RequestContent(Config.instance.PlacementEvent);

        Config.instance.PlacementGacha = TJPlacement.CreatePlacement("Gacha");
        Config.instance.RequestContent(Config.instance.PlacementGacha);

        Config.instance.PlacementOpenDungeonsMenu = TJPlacement.CreatePlacement("Open Dungeons Menu");
        Config.instance.RequestContent(Config.instance.PlacementOpenDungeonsMenu);

        Config.instance.PlacementOpenChallengeMenu = TJPlacement.CreatePlacement("Open Challenge Menu");
        Config.instance.RequestContent(Config.instance.PlacementOpenChallengeMenu);

        Config.instance.PlacementFreeCharge = TJPlacement.CreatePlacement("freecharge");
        Config.instance.RequestContent(Config.instance.PlacementFreeCharge);
    }
}

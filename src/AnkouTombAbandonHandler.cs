/*
 * Processes the server's abandon response for the tomb. On return code 0 with a body present, it
 * refreshes the account hero in the in-game UI, leaves the tomb for the continent id the server
 * returns, and opens the training-fail popup with the rewarded experience, gold and points.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AnkouTombAbandonHandler : PhotonOperationHandler
{
    AnkouTombController _controller;


    public AnkouTombAbandonHandler(AnkouTombController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AnkouTombAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success

        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            // The body is checked first and the return code second. A missing body or a nonzero
            // code leaves the hero, the scene and the UI as they were.
            if (response.ReturnCode == 0)
            {
                ClientCommon.CommandBody.AnkouTombAbandonResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AnkouTombAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                ((InGame)_controller.ControlledView).gameUI.UpdateAccountHero(body.myAccountHero);
                _controller.HandleAnkouTombExit(body.continentId);

                // Only the popup's text depends on this branch: advanced characters get the text
                // under key A10_BTN_052, and all others get the text under A28_TXT_047.
                if (Config.instance.SelectedPlayCharacter.IsAdvanced)
                    ((InGame)_controller.ControlledView).gameUI.OpenTrainingFailPopup(body.rewardExp, body.rewardOwnGold, body.point, Config.instance.Dic["A10_BTN_052"]);
                else
                    ((InGame)_controller.ControlledView).gameUI.OpenTrainingFailPopup(body.rewardExp, body.rewardOwnGold, body.point, Config.instance.Dic["A28_TXT_047"]);
            }
        }
	}
}

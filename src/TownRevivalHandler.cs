/*
 * Logs the server's town-revival response, deserializes its body and passes the parts to the
 * TownController, which creates the arena and guild-battlefield statues and then receives the
 * player's own hero with the other account heroes.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class TownRevivalHandler : PhotonOperationHandler
{
	public TownRevivalHandler(TownController controller) : base(controller) { }

	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("TownRevivalHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		TownController controller =  base.Controller  as TownController;
		// Photon's Parameters indexer throws when the Body key is missing; a null body or a
		// controller that is not a TownController skips all work.
		if(response.Parameters[(byte)ParameterCode.Body] != null)
		{
			if(controller!=null)
			{
				ClientCommon.CommandBody.TownRevivalResponseBody responseBody = Body.DeserializeRaw<ClientCommon.CommandBody.TownRevivalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
				controller.CreateArenaStatue(responseBody.arenaStatue);
				controller.CreateGuildBattlefieldStatue(responseBody.guildBattlefieldStatue);
				controller.ReceiveEnterPlayer(responseBody.myAccountHero, responseBody.accountHeroes, null, null);
			}
		}
	}
}

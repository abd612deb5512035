/*
 * Handles the portal entry reply for a TownController. When a body is present, it creates the
 * arena statue and the guild battlefield statue, then registers the local hero and the other
 * heroes. When the body is null, it registers only the local hero, built from the selected
 * character. The return code is logged but does not change the flow.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handle <see cref="Code.InGame.ENTER_PORTAL"/>
/// </summary>
public class EnterPortalHandler : PhotonOperationHandler
{
    public EnterPortalHandler( TownController controller )
        : base( controller )
    {
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse( OperationResponse response )
    {
        Debug.Log("EnterPortalHandler::OnHandleResponse : " + response.ReturnCode +":"+ response.DebugMessage);
        // Without a TownController, neither branch does anything.
        var controller = this.Controller as TownController;

        if ( response.Parameters[(byte)ParameterCode.Body] != null )
        {
            if( controller != null )
            {
                EnterPortalResponseBody responseBody = Body.DeserializeRaw<EnterPortalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                controller.CreateArenaStatue( responseBody.arenaStatue );
                controller.CreateGuildBattlefieldStatue( responseBody.guildBattlefieldStatue );
                controller.ReceiveEnterPlayer( responseBody.myAccountHero, responseBody.accountHeroes );
            }
        }   // if
        else if( controller != null )
        {
            /**
             * Request 메시지에 ParameterCode.PARAMETER_DATA 가 없을 경우 value값은 null로 보낸다.
            */
            controller.ReceiveEnterPlayer( Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero() );
        }   // if else
    }
}

/*
 * Passes a hero level-change server event to the in-game controller after deserializing its raw
 * EventBody bytes.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;


public class HeroLevelChangeEventHandler : PhotonEventHandler
{
    public HeroLevelChangeEventHandler(InGameController controller) :
        base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            SEBHeroLevelChangeEventBody parameter = Body.DeserializeRaw<SEBHeroLevelChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            // The body is split into accountHeroId, level and maxHP, passed in that order, so the
            // controller gets the new maximum HP together with the level.
            innerController.ReceiveHeroLevelChange(parameter.accountHeroId, parameter.level, parameter.maxHP);
        }
    }
}

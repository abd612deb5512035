/*
 * Deserializes a hero skill-degree change event and forwards the whole body to the in-game
 * controller. The class has no access modifier, so it is internal to its assembly.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

class HeroSkillDegreeChangedHandler : PhotonEventHandler
{
    public HeroSkillDegreeChangedHandler(InGameController controller)
        : base(controller)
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
        // With a non-InGameController controller this is null, and the body is never read.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body is read from the EventBody parameter as a byte[], and the explicit cast
            // throws for other types.
            SEBHeroSkillDegreeChangedEventBody parameter = Body.DeserializeRaw<SEBHeroSkillDegreeChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveHeroSkillDegreeChanged(parameter);
        }
    }
}

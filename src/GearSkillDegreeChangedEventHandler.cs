/*
 * Receives the server event for a changed gear skill degree. Its EventBody parameter is decoded as
 * an SEBGearSkillDegreeChangedEventBody and passed straight to EventGearSkillDegreeChangedEvent on
 * the GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class GearSkillDegreeChangedEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public GearSkillDegreeChangedEventHandler(GameUIController controller) : base()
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
    /// Returns the base value unchanged.
    /// </summary>
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // Unlike the other event handlers here, nothing is logged before decoding.
        ClientCommon.ServerEventBody.SEBGearSkillDegreeChangedEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGearSkillDegreeChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        _controller.EventGearSkillDegreeChangedEvent(body);
    }
}

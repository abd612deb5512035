/*
 * Deserializes the pet participation event body from the EventBody parameter and passes it
 * unchanged to GameUIController.EventParticipatePet.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

/// <summary>
/// 길들인 펫의 액션(공격, 대기 등)이 반영되면, 서버에서 다른 유저들에게 해당 내용을 알려줌
/// TorawaTaskController->ParticipatePetEventHandler->GameUIController 순으로 흐름
/// </summary>
public class ParticipatePetEventHandler : PhotonEventHandler
{
    private GameUIController _controller;

    public ParticipatePetEventHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // Event handlers read the EventBody key rather than the Body key used by operation
        // responses; the value must be a byte array for the cast to succeed.
        var subCodeBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
        var eventBody = Body.DeserializeRaw<SEBParticipatePetEventBody>(subCodeBody);
        _controller.EventParticipatePet(eventBody);
    }
}

using ClientCommon;
using ExitGames.Client.Photon;

public class GuildBattlefieldStatueChangeEventHandler : PhotonEventHandler {
	public GuildBattlefieldStatueChangeEventHandler(TownController controller) : base(controller) { }

	public override byte Code { get { return 0; } }
	public override int? SubCode { get { return base.SubCode; } }
	/// <summary>
	/// The raw body under ParameterCode.EventBody is deserialized only when a TownController is present,
	/// so other controllers never parse the payload.
	/// </summary>
	public override void OnHandleEvent(EventData eventData) {

		TownController controller = base.Controller as TownController;
		if (controller != null)
		{
			// Deserializing the raw bytes assumes the EventBody parameter is present and is a byte
			// array; the cast throws otherwise.
			ClientCommon.ServerEventBody.SEBGuildBattlefieldStatueChangeEventBody eventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildBattlefieldStatueChangeEventBody>((byte[])eventData[(byte)ParameterCode.EventBody]);
			controller.ReceiveGuildBattlefieldStatueChange(eventBody);
		}
	}
}

/// <summary>
/// Reacts to the arena start event in a fixed order: it raises the shared arena play count, calls
/// ArenaController.ReceiveArenaStart, and then adds one to the daily-active progress for PVP
/// records, all only when the inherited Controller is an ArenaController.
/// </summary>
public class ArenaStartEventHandler : PhotonEventHandler
{
	public ArenaStartEventHandler(ArenaController controller) : base(controller)
	{ }

	public override byte Code { get { return 0; } }
	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
        ArenaController controller = this.Controller as ArenaController;
		if (controller != null)
		{
			var body =
				ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBArenaStartEventBody>(
					(byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			Config.instance.Arena.PlayCount++;
            
			controller.ReceiveArenaStart();

            // Find returns the first entry whose ObjectType is PVP_RECORD, and only that entry's
            // count goes up.
            var dailyActiveEntry = Config.instance.DailyActiveEntryList.Find(fa => fa.ObjectType == (byte)DailyActiveObjectType.PVP_RECORD);
            dailyActiveEntry.CurrentObjectCount++;
		}
	}
}

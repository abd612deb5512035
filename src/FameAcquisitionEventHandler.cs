using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Forwards fame gain events to the in-game controller once the body has been decoded.
/// </summary>
public class FameAcquisitionEventHandler : PhotonEventHandler
{
	public FameAcquisitionEventHandler(InGameController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return (byte)PhotonEventCode.FameAcquisition;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = base.Controller as InGameController;
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBFameAcquisitionEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.Body]);

			controller.ReceiveFameAcquisition(body);
		}
	}
}

/*
 * Handles the mount FP auto recovery server event. It decodes the body from the EventBody
 * parameter and passes it to GameUIController.EventMountFPAutoRecovery. SubCode just returns the
 * base value.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class MountFPAutoRecoveryEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public MountFPAutoRecoveryEventHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	/// <summary>
	/// Events have no return code, so the body is decoded on every call, with no log line first.
	/// </summary>
	public override void OnHandleEvent(EventData eventData)
	{
		ClientCommon.ServerEventBody.SEBMountFPAutoRecoveryEventBody sEBMountFPAutoRecoveryEventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBMountFPAutoRecoveryEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		_controller.EventMountFPAutoRecovery(sEBMountFPAutoRecoveryEventBody);
	}
}

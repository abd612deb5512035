/*
 * Handles the lucky bag acquired server event. It decodes the body from the EventBody parameter
 * and passes it to GameUIController.ReceiveLuckyBagAcquired. SubCode just returns the base value.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LuckyBagAcquiredEventHandler : PhotonEventHandler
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

	public LuckyBagAcquiredEventHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	/// <summary>
	/// Events have no return code to check, so the body is decoded on every call and nothing is
	/// logged first.
	/// </summary>
	public override void OnHandleEvent(EventData eventData)
	{
		ClientCommon.ServerEventBody.SEBLuckyBagAcquiredEventBody luckyBagAcquiredEventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBLuckyBagAcquiredEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		_controller.ReceiveLuckyBagAcquired(luckyBagAcquiredEventBody);
	}
}

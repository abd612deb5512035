/*
 * Turns each chat server event into a Chat object and passes it to GameUIController.EventChat. The
 * chat type, sender and target IDs and nicknames, message text and item list are taken from the
 * event body.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ChatEventHandler : PhotonEventHandler
{
	private GameUIController _controller;

	public ChatEventHandler(GameUIController controller) : base(null)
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

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		Debug.Log("ChatEventHandler::OnHandleEvent : " + eventData.Code);
		ClientCommon.ServerEventBody.SEBChatEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBChatEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
		// The continent boss handlers feed system chat lines into the same EventChat call by
		// building Chat objects themselves.
		_controller.EventChat(new Chat()
		{
			ChatType = body.chatType,
			SenderAccountHeroId = body.senderAccountHeroId,
			SenderNicName = body.senderNicName,
			Message = body.message,
			TargetAccountHeroId = body.targetAccountHeroId,
			TargetNicName = body.targetNicName,
            ChatItemList = body.chatItemList
        });
	}
}

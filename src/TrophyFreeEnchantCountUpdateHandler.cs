/*
 * Updates the selected character's achievement and fame trophy enchant totals from a server event.
 * This happens only when the event's account hero id matches the selected character. Events for
 * other heroes, or a handler built with no controller, change nothing.
 */
using UnityEngine;

using ClientCommon;

/// <summary>
/// 업적 또는 명예의 트로피 개수 업데이트
/// </summary>
public class TrophyFreeEnchantCountUpdateHandler : PhotonEventHandler
{
	GameUIController _controller;

	public TrophyFreeEnchantCountUpdateHandler( GameUIController controller )
		: base( null )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent( ExitGames.Client.Photon.EventData eventData )
	{
		Debug.Log( "SEBTrophyFreeEnchantCountUpdateEventBody::OnHandleEvent : " + eventData.Code );

		// The controller itself is not called here; this null check only gates whether the event
		// is read at all.
		if( this._controller != null )
		{
			byte[] EventBodyRaw = (byte[])eventData.Parameters[ (byte)ParameterCode.EventBody ];
			var EventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTrophyEnchantCountUpdate>( EventBodyRaw );

			if(EventBody.accountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
			{
				Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy = EventBody.achieveTrophyEnchantCount;
				Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy = EventBody.fameTrophyEnchantCount;
			}
		}
	}
}

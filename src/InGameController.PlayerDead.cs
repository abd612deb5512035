/*
 * Handles a hero-hit server event that reports a hero's death, taking one path when the dead hero
 * is the local player and another for other heroes. For the local player it opens the dead popup
 * with the killer's name, clears HP and riding state in Config and on the in-scene player, and
 * marks the player object dead. For another hero it dismounts it, plays the death animation and
 * marks it dead. In arena, battlefield and tournament locations, a kill by a player raises the
 * killer's kill streak, resets the victim's, and announces every tenth kill.
 */
using System;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RTLService;

public partial class InGameController : ViewController {
	public delegate void PlayerKillUser();

	public delegate void UpdateMonsterCountEvent (int nMonsterCount);



	public void PlayerDeadProcess( ClientCommon.ServerEventBody.SEBHeroHitEventBody body ){

		// An untracked hero can't be updated, but if it is the local player the dead popup still
		// opens, with an empty killer name.
		if ( !HeroManager.ContainsKey( body.accountHeroId ) ){
			if (body.accountHeroId == PlayerId) {
				_view.gameUI.OpenDeadPopup (string.Empty);
			}
			return;
		}


		if ( body.accountHeroId == PlayerId ){
			string strKillerName = string.Empty;
			// A player killer's name comes straight from PDHeroKiller; a monster killer's name
			// comes from MonsterManager by instance id and stays empty if that monster isn't
			// tracked.
			if ( body.killer.type == (int)EKiller.Player ){
				PDHeroKiller killerHero = body.killer as ClientCommon.PacketData.PDHeroKiller;

				strKillerName = killerHero.name;
			} else {
				PDMonsterKiller killerMonster = body.killer as ClientCommon.PacketData.PDMonsterKiller;
				if ( killerMonster != null && MonsterManager.ContainsKey( killerMonster.instanceId ) ){
					strKillerName = MonsterManager[killerMonster.instanceId].MobData.Name;
				}
			}
			// RTL.Convert with NumberFormat.Keep prepares the name for right-to-left display
			// before the popup shows it.
			_view.gameUI.OpenDeadPopup( RTL.Convert(strKillerName, RTL.NumberFormat.Keep, false) );

			CPlayerObject act = HeroManager[body.accountHeroId];
			// HP and riding are cleared in the Config character and its account-hero data, then
			// the in-scene player dismounts and the ride button and HP display are refreshed to
			// match.
			Config.instance.SelectedPlayCharacter.Hp = 0;
			Config.instance.SelectedPlayCharacter.HpBar = 0;
			Config.instance.SelectedPlayCharacter.IsRiding = false;
            Config.instance.SelectedPlayCharacter.MyAccountHero.UpdateRiding( false );
			FindPlayer().AccountHeroData.UpdateRiding( false );
			FindPlayer().EndRidePet();
			_view.gameUI.UpdateRidePetButton( false );
			_view.gameUI.SetHP();

			if ( body.killer.type == (int)EKiller.Player ){
				ClientCommon.PacketData.PDHeroKiller killerHero = body.killer as ClientCommon.PacketData.PDHeroKiller;


				strKillerName = RTL.Convert( killerHero.name, RTL.NumberFormat.Keep, false );

				// Streaks are counted only when the local character's location is Arena,
				// TeamBattleField, GuildBattleField or a tournament arena.
				if( Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField ||
					Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField ){
					CPlayerObject killHero = HeroManager[killerHero.accountHeroId];
					if( killHero ){
						killHero.ContinuousKillCount++;
						Debug.Log ("DeadProcess 1 " + killerHero.accountHeroId + " " + killHero.ContinuousKillCount + " " + body.accountHeroId + " " + act.ContinuousKillCount);
						// Example: a streak going from 9 to 10 gives 10 % 10 == 0, so the system
						// message with MessageId 39 is formatted with the converted killer name
						// and 10; at 11 nothing shows until 20.
						if( killHero.ContinuousKillCount % 10 == 0 ){
							SystemMessage system = Config.instance.SystemMessageList.Find( id => id.MessageId == 39 );
							if( system != null )
								_view.gameUI.EventSystemMessage( string.Format(system.Description, RTL.Convert( killerHero.name, RTL.NumberFormat.Keep, false ), killHero.ContinuousKillCount) );
						}
					}
					// The victim's streak restarts at zero once it dies.
					act.ContinuousKillCount = 0;
				}
				else if( Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal ){
					CPlayerObject killHero = HeroManager[killerHero.accountHeroId];
					if( killHero ){
						killHero.ContinuousKillCount++;
						Debug.Log ("DeadProcess 1 " + killerHero.accountHeroId + " " + killHero.ContinuousKillCount + " " + body.accountHeroId + " " + act.ContinuousKillCount);
						if( killHero.ContinuousKillCount % 10 == 0 ){
							SystemMessage system = Config.instance.SystemMessageList.Find( id => id.MessageId == 39 );
							if( system != null )
								_view.gameUI.EventSystemMessage( string.Format(system.Description, RTL.Convert( killerHero.name, RTL.NumberFormat.Keep, false ), killHero.ContinuousKillCount) );
						}
					}
					act.ContinuousKillCount = 0;
				}
			}

			act.PlayDeadSound();

			// The dead flag is set on the hero object and its PlayerControl, and the GameObject
			// tag becomes "Dead".
			act.Dead = true;
			act.RemoveEffect();

			act.tag = "Dead";
			act.GetComponent<PlayerControl>().Dead = true;
		}else{
			// For another hero there is no popup or Config change; the Animator's "dead" bool
			// plays the death state and SleepCollect is called.
			CPlayerObject act = HeroManager[body.accountHeroId];
			act.EndRidePet();
			act.PlayDeadSound();

			act.Dead = true;
			act.RemoveEffect();
			act.GetComponent<Animator>().SetBool("dead",true);
			act.tag = "Dead";
			act.SleepCollect();

			if ( body.killer.type == (int)EKiller.Player ){
				ClientCommon.PacketData.PDHeroKiller killerHero = body.killer as ClientCommon.PacketData.PDHeroKiller;

				if( Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Arena || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TeamBattleField ||
					Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildBattleField ){
					CPlayerObject killHero = HeroManager[killerHero.accountHeroId];
					killHero.ContinuousKillCount++;
					Debug.Log ("DeadProcess 2 " + killerHero.accountHeroId + " " + killHero.ContinuousKillCount + " " + body.accountHeroId + " " + act.ContinuousKillCount);
					if( killHero.ContinuousKillCount % 10 == 0 ){
						SystemMessage system = Config.instance.SystemMessageList.Find( id => id.MessageId == 39 );
						if( system != null )
							_view.gameUI.EventSystemMessage( string.Format(system.Description, RTL.Convert( killerHero.name, RTL.NumberFormat.Keep, false ), killHero.ContinuousKillCount) );
					}
					act.ContinuousKillCount = 0;
				}
				else if( Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaTrial || Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.TournamentArenaFinal ){
					CPlayerObject killHero = HeroManager[killerHero.accountHeroId];
					killHero.ContinuousKillCount++;
					Debug.Log ("DeadProcess 2 " + killerHero.accountHeroId + " " + killHero.ContinuousKillCount + " " + body.accountHeroId + " " + act.ContinuousKillCount);
					if( killHero.ContinuousKillCount % 10 == 0 ){
						SystemMessage system = Config.instance.SystemMessageList.Find( id => id.MessageId == 39 );
						if( system != null )
							_view.gameUI.EventSystemMessage( string.Format(system.Description, RTL.Convert( killerHero.name, RTL.NumberFormat.Keep, false ), killHero.ContinuousKillCount) );
					}
					act.ContinuousKillCount = 0;
				}

				// OnPlayerKillUser fires only when the local player made the kill and a handler is
				// attached.
				if ( ( (ClientCommon.PacketData.PDHeroKiller)body.killer ).accountHeroId == PlayerId && OnPlayerKillUser != null ){
					Debug.Log ("플레이어 킬");
					OnPlayerKillUser.Invoke ();
				}
			}
		}
	}




	/// <summary>
	/// True when ItemManager holds at least one entry.
	/// </summary>
	public bool IsExistDropItem() {
		return ItemManager.Count > 0;
	}

	#region 변신 카드
	/// <summary>
	/// Passes the changed hero id to the hero object stored under nAccountHeroId.
	/// </summary>
	public void AdvanceCharacterScale( int nAccountHeroId, int nChangedHeroId ){
		HeroManager[nAccountHeroId].AdvanceCharacterScale( nChangedHeroId );
	}
	#endregion
}

/*
 * Gives each client event a fixed short code, nineteen members numbered 1 through 19. The explicit
 * values, not the member order, are what a code carries, so renumbering a member changes its code.
 */
namespace ClientCommon
{
	// 클라이언트 이벤트 이름: OperationCode.ClientEvent 요청의 ParameterCode.EventSubCode 값 (응답 없음).
	public enum ClientEventName : short
	{
		Chat = 1,
		CounterAttackTraceTargetClear = 2,
		CursedDockNpcMove = 3,
		ExpDungeonAbandon = 4,
		ExpDungeonExit = 5,
		GoldDungeonAbandon = 6,
		GoldDungeonExit = 7,
		HeartBeat = 8,
		HeroHitEvent = 9,
		HeroMoveEnd = 10,
		HeroMoveStart = 11,
		MonsterMoveEvent = 12,
		OnClientHeroAttackHit = 13,
		OnClientHeroBeginAttack = 14,
		OnClientHeroBeginCast = 15,
		OnClientHeroBeginSkill = 16,
		OnClientHeroMove = 17,
		StoryDungeonAbandon = 18,
		StoryDungeonExit = 19,
	}
}

namespace ClientCommon
{
	// 몬스터 소유 형식 (SEBMonsterOwnershipChangeEventBody.ownerType)
	public enum MonsterOwnerType
	{
		None = 0,
		Controller = 1,
		Hero = 2,
	}
}

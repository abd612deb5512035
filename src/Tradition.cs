/*
 * Holds one tradition's stats, costs, training reward amounts and intervals, and slot counts, all
 * fixed at construction. It also holds a buff list that starts empty and that callers can fill or
 * replace. Two lookups filter that list by hero id, and by hero id together with attribute id.
 */
using System.Collections.Generic;

public class Tradition
{
	/// <summary>
	/// The eighteen scalar values are stored exactly as passed. TraditionBuffList starts as a new
	/// empty list, so both lookups work before any buffs are added.
	/// </summary>
	public Tradition(int nTradition, int nStatPoint, int nRequiredGold, int nRequiredMagicPowder, int nTrainingRewardExpInterval, int nTrainingRewardExp, int nStatPointResetUnOwnDia
	, int nMarbleStatLimit, int nMaxFP, int nTrainingRewardStarEssenseInterval, int nTrainingRewardStarEssense, int nTrainingRewardRestoreHpInterval
	, int nTrainingRewardRestoreHp, int nPetEquipSlotCount, int nArenaRewardExp, int nArenaRewardAchievePoint, int nGouthanMineMineralExp, int nBeadSocketCount)
	{
		TraditionId = nTradition;
		StatPoint = nStatPoint;
		RequiredGold = nRequiredGold;
		RequiredMagicPowder = nRequiredMagicPowder;
		TrainingRewardExpInterval = nTrainingRewardExpInterval;
		TrainingRewardExp = nTrainingRewardExp;
		StatPointResetUnOwnDia = nStatPointResetUnOwnDia;
		MarbleStatLimit = nMarbleStatLimit;
		MaxFP = nMaxFP;
		TrainingRewardStarEssenseInterval = nTrainingRewardStarEssenseInterval;
		TrainingRewardStarEssense = nTrainingRewardStarEssense;
		TrainingRewardRestoreHpInterval = nTrainingRewardRestoreHpInterval;
		TrainingRewardRestoreHp = nTrainingRewardRestoreHp;
		PetEquipSlotCount = nPetEquipSlotCount;
		ArenaRewardExp = nArenaRewardExp;
		ArenaRewardAchievePoint = nArenaRewardAchievePoint;
		GouthanMineMineralExp = nGouthanMineMineralExp;
		BeadSocketCount = nBeadSocketCount;
		TraditionBuffList = new List<TraditionBuff>();
	}

	public int TraditionId { get; private set; }

	public int StatPoint { get; private set; }

	public int RequiredGold { get; private set; }

	public int RequiredMagicPowder { get; private set; }

	public int TrainingRewardExpInterval { get; private set; }

	public int TrainingRewardExp { get; private set; }

	public int StatPointResetUnOwnDia { get; private set; }

	public int MarbleStatLimit { get; private set; }

	public int MaxFP { get; private set; }

	public int TrainingRewardStarEssenseInterval { get; private set; }

	public int TrainingRewardStarEssense { get; private set; }

	public int TrainingRewardRestoreHpInterval { get; private set; }

	public int TrainingRewardRestoreHp { get; private set;}

	public int PetEquipSlotCount { get; private set; }

	public int ArenaRewardExp { get; private set; }

	public int ArenaRewardAchievePoint { get; private set; }

	public int GouthanMineMineralExp { get; private set; }

	public int BeadSocketCount { get; private set; }

	public List<TraditionBuff> TraditionBuffList { get; set; }

	/// <summary>
	/// FindAll builds a new list of every buff whose HeroId matches. It returns an empty list, not
	/// null, when none match, and changes to the result do not affect TraditionBuffList.
	/// </summary>
	public List<TraditionBuff> GetTraditionListByHeroId(int nHeroId)
	{
		return TraditionBuffList.FindAll(a => a.HeroId == nHeroId);
	}

	/// <summary>
	/// Takes the first buff matching both hero and attribute, so any later duplicate is ignored,
	/// and returns 0 when nothing matches. For example, with buffs (hero 1, attr 5, 2.5),
	/// GetBuffValue(1, 5) gives 2.5 and GetBuffValue(1, 6) gives 0.
	/// </summary>
	public float GetBuffValue(int nHeroId, int nAttr)
	{
		TraditionBuff buff = TraditionBuffList.Find(a => a.HeroId == nHeroId && a.AttrId == nAttr);
		if (buff != null)
		{
			return buff.Value;
		}
		return 0;
	}
}

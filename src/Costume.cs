/*
 * Describes a costume and its levels. The display name and description are resolved from
 * Config.instance.Dic by their keys, and the costume type is found in
 * Config.instance.CostumeTypeList by Type. The dictionary and the type list must therefore be
 * loaded before any Costume is created. CostumeLevelList starts empty, and outside code fills it
 * before GetMaxLevel means anything.
 */
using System.Collections.Generic;

public class Costume
{
	public Costume(int nCostumeId
		                 , int nType
		                 , string sName
		                 , string sNameKey
		                 , string sDescription
		                 , string sDescriptionKey
		                 , int nHeroId)
	{
		CostumeId					= nCostumeId;
		Type						= nType;
		Name						= sName;
		NameKey						= sNameKey;
		// Overwrites the sName value just assigned with the dictionary text for NameKey;
		// Description is overwritten the same way two lines below.
		Name						= Config.instance.Dic[NameKey];
		Description					= sDescription;
		DescriptionKey				= sDescriptionKey;
		Description					= Config.instance.Dic[sDescriptionKey];
		HeroId						= nHeroId;
		// Find returns null when no entry has a matching Type, so CostumeType can be null.
		CostumeType					= Config.instance.CostumeTypeList.Find(a => a.Type == nType);
		CostumeLevelList			= new List<CostumeLevel>();		
	}
	
	#region Property
	public int CostumeId {get; private set;}
	public int Type {get; private set;}
	public string Name {get; private set;}
	public string NameKey {get; private set;}
	public string Description {get; private set;}
	public string DescriptionKey {get; private set;}
	public int HeroId {get; private set;}	
	public CostumeType CostumeType {get; private set;}
	public List<CostumeLevel> CostumeLevelList {get; private set;}
	#endregion Property
	
	#region Method
	/// <summary>
	/// Scans every level and keeps the largest; for levels 1, 3, 2 it returns 3, and it returns -1
	/// when the list is empty.
	/// </summary>
	public int GetMaxLevel()
	{
		int nMaxLevel					= -1;
		for(int i = 0; i < CostumeLevelList.Count; i++)
		{
			if(nMaxLevel < CostumeLevelList[i].Level)
			{
				nMaxLevel				= CostumeLevelList[i].Level;
			}
		}
		
		return nMaxLevel;
	}	
	#endregion Method	
}

/*
 * Holds one level of a costume, with its material and disassemble item counts and a list of
 * attribute values that starts empty and is filled by outside code.
 */
using System.Collections.Generic;

public class CostumeLevel
{
	public CostumeLevel(int nCostumeId
		                      , int nLevel
		                      , int nMaterialItemCount
		                      , int nDisassembleItemCount)
	{
		CostumeId					= nCostumeId;
		Level						= nLevel;
		MaterialItemCount			= nMaterialItemCount;
		DisassembleItemCount		= nDisassembleItemCount;
		CostumeLevelAttrList		= new List<CostumeLevelAttr>();
	}	
	
	#region Property
	public int CostumeId {get; private set;}
	public int Level {get; private set;}
	public int MaterialItemCount {get; private set;}
	public int DisassembleItemCount {get; private set;}
	public List<CostumeLevelAttr> CostumeLevelAttrList {get; private set;}
	#endregion Property
	
	#region Method
	/// <summary>
	/// Returns the value of the first attribute whose AttrId matches; an attribute missing from the
	/// list counts as 0f instead of failing, so callers can add values for every attribute id.
	/// </summary>
	public float GetAttributeValue(int nAttrId)
	{
		CostumeLevelAttr oCostumeLevelAttr 		= CostumeLevelAttrList.Find(a => a.AttrId == nAttrId);
		if(oCostumeLevelAttr == null)
		{
			return 0f;
		}

		return oCostumeLevelAttr.Value;
	}	
	#endregion Method
}

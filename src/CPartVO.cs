/*
 * Holds one part's slot number, gear id and enchant level as given to the constructor; only the
 * enchant level can change afterwards.
 */
using UnityEngine;

public class CPartVO
{
	public int SlotNo { get { return m_nSlotNo; } }
	public int GearId { get { return m_nGearId; } }
	public int EnchantLevel
	{
		get
		{
			return m_nEnchantLevel;
		}
		set
		{
			m_nEnchantLevel = value;
		}
	}
	
	private int m_nSlotNo = 0;
	private int m_nGearId = 0;
	private int m_nEnchantLevel = 0;
	
	public CPartVO(int nSlotNo, int nGearId, int nEnchantLevel)
	{
		m_nSlotNo = nSlotNo;
		m_nGearId = nGearId;
		m_nEnchantLevel = nEnchantLevel;
	}
}

/*
 * A monster object variant that keeps abnormal states only as entries in the inherited list, keyed
 * by instance id. Damage comes straight off the attached mob's HP whenever a mob is set.
 */
using ClientCommon.PacketData;
using System.Collections.Generic;
using UnityEngine;


	public class CTradeShipObject : CMonsterObject
	{
		public CTradeShipObject() : base()
		{
		}

		// Use this for initialization
		void Start()
		{
            base.Start();
		}
		public override void AddAbnormalState(AbnormalState abnormalState, long lnAbnormalStateInstanceId, int nSkillLevel, int nSkillId, int attackerid = 0)
		{
			AbnormalStateInstance abnormalStateData = new AbnormalStateInstance();
			abnormalStateData.abnormalStateInstance = abnormalState;
			abnormalStateData.AbnormalStateInstanceId = lnAbnormalStateInstanceId;
			m_listAbnormalState.Add(abnormalStateData);
		}
		/// <summary>
		/// Removes the first entry with a matching id. An unknown id leaves the list unchanged.
		/// </summary>
		public override void RemoveAbnormalState(long lnAbnormalStateInstanceId, object body = null)
		{
			AbnormalStateInstance abnormalStateInstance = m_listAbnormalState.Find(a => a.AbnormalStateInstanceId == lnAbnormalStateInstanceId);

			if (abnormalStateInstance != null)
			{

				m_listAbnormalState.Remove(abnormalStateInstance);
			}

		}
		public override void AddDamage(int nDmg, int nCharIdx = 0, int nWeaponIdx = 0)
		{
			if (m_mob != null)
				m_mob.Hp -= nDmg;
		}

}

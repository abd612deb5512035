namespace WebCommon
{
	/// <summary>
	/// Skill settings made of int type codes, float geometry and timing, and effect and sound names
	/// stored as strings.
	/// </summary>
	public class WPDMonsterSkill
	{
		public int monsterSkillId;
		public string description;
		public float range;
		public float castRange;
		public float coolTime;
		public int skillType;
		public int anchorType;
		public int areaType;
		public int hitTarget;
		public float radius;
		/// <summary>
		/// angle is an int, while radius, width and height around it are floats.
		/// </summary>
		public int angle;
		public float width;
		public float height;
		public float factor;
		public float duration;
		public int hitCount;
		public float hitDelay;
		public string projectileEffect;
		public float projectileRange;
		public float projectileSpeed;
		public string castEffect;
		public string skillEffect;
		public string hitEffect;
		/// <summary>
		/// hitEffectHeight is an int, although the other size values here are floats.
		/// </summary>
		public int hitEffectHeight;
		public string castSound;
		public string hitSound;
		public float areaDistance;
	}
}

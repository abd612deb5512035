using UnityEngine;

public class BeadLevel 
{
	/// <summary>
	/// sName is stored and then overwritten by the dictionary lookup on NameKey, so the passed name
	/// is never kept.
	/// </summary>
	public BeadLevel (int nBeadId, string sName, string sNameKey, int nBeadRankId, int nLevel, int nExp, int nGrade, 
                      int nRequiredExp, int nAttrId, float fValue)
	{
		BeadId = nBeadId;
		Name = sName;
		NameKey = sNameKey;
        // Throws KeyNotFoundException if NameKey is missing from Config.instance.Dic, and a null
        // key throws ArgumentNullException.
        Name = Config.instance.Dic[NameKey];
		BeadRankId = nBeadRankId;
		Level = nLevel;
		Exp = nExp;
		this.Grade = nGrade;
		RequiredExp = nRequiredExp;
		AttrId = nAttrId;
		Value = fValue;
	}

    /// <summary>
    /// 보석 id
    /// </summary>
    public int BeadId
    {
        get;
        private set;
    }

    /// <summary>
    /// 보석이름
    /// </summary>
    public string Name
    {
        get;
        private set;
    }

	public string NameKey
	{
		get;
		private set;
	}

    /// <summary>
    /// 보석 종류 id
    /// </summary>
    public int BeadRankId
    {
        get;
        private set;
    }

    /// <summary>
    /// 보석레벨
    /// </summary>
    public int Level
    {
        get;
        private set;
    }

    /// <summary>
    /// 보석 경험치
    /// </summary>
    public int Exp
    {
        get;
        private set;
    }

    /// <summary>
    /// 레밸이 갱신될수있는 최대 등급
    /// </summary>
    public int Grade
    {
        get;
        private set;
    }

    /// <summary>
    /// 보석 다음레벨에 필요한 경험치
    /// </summary>
    public int RequiredExp
    {
        get;
        private set;
    }

    /// <summary>
    /// AttrId
    /// </summary>
    public int AttrId
    {
        get;
        private set;
    }

    /// <summary>
    /// 값
    /// </summary>
    public float Value
    {
        get;
        private set;
    }

	/// <summary>
	/// Battle power this bead level adds, rounded down; certain attribute ids contribute nothing.
	/// </summary>
	public float BattlePower
	{
		get
		{
		    // These five attribute ids always yield 0, whatever Value holds.
		    if (AttrId == 19 || AttrId == 17 || AttrId == 18 || AttrId == 29 || AttrId == 30 )
            {
                return 0;
            }
			
            // WeightingFactor is in ten-thousandths: Value 250 with factor 4000 gives floor(250 *
            // 0.4) = 100. Find returns null when no attribute matches AttrId, which throws here.
            return Mathf.Floor (Value * (Config.instance.AttrList.Find (a => a.AttrId == AttrId).WeightingFactor / 10000f));
		}
	}
}

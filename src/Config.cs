using System;
using System.Collections.Generic;

/// <summary>
/// The client's shared state: game data, client texts, login and account settings.
/// </summary>
public partial class Config
{
    public static Config instance = new Config();

    /// <summary>
    /// 클라이언트 텍스트 (키 -> 문구)
    /// </summary>
    public Dictionary<string, string> Dic = new Dictionary<string, string>();

    /// <summary>
    /// 보낸 후 응답을 기다리는 명령 코드
    /// </summary>
    public List<int> ListSendedCommands = new List<int>();

    /// <summary>
    /// 마지막 처리 결과
    /// </summary>
    public ReturnValue LastestReturnValue { get; set; }
    public string LastestErrorMessage { get; set; }

    /// <summary>
    /// 속성 이름
    /// </summary>
    public string GetAttrName(int nAttrId)
    {
        return AttrList.Find(a => a.AttrId == nAttrId).Name;
    }

    /// <summary>
    /// 속성 값 표시. 증폭/감소/반사 속성은 1 = 0.01% 단위의 백분율로 표시한다.
    /// </summary>
    public string FormatAttributeValue(int nAttrId, float fValue)
    {
        switch ((Attribute)nAttrId)
        {
            case Attribute.PhysicalOffenseAmp:
            case Attribute.MagicalOffenseAmp:
            case Attribute.PhysicalDefenseAmp:
            case Attribute.MagicalDefenseAmp:
            case Attribute.HpAmp:
            case Attribute.MpAmp:
            case Attribute.DamageReduction:
            case Attribute.DamageReflex:
                return (fValue / 100f).ToString("0.##") + "%";
            default:
                return fValue.ToString("0.##");
        }
    }

    /// <summary>
    /// 전직 영웅의 기본 영웅 ID. 기본 영웅은 자기 ID를 돌려준다.
    /// </summary>
    public int GetParentHeroId(int nHeroId)
    {
        DefaultCharacter character = DefaultCharacterList.Find(a => a.CharacterId == nHeroId);
        return character != null && character.ParentHeroId > 0 ? character.ParentHeroId : nHeroId;
    }

    public string GetGradeName(int nGrade)
    {
        return GradeList.Find(a => a.GradeId == nGrade).Name;
    }

    /// <summary>
    /// PK 포인트가 도달한 가장 높은 카오틱 단계
    /// </summary>
    public ChaoticStep GetChaoticStep(int nPkPoint)
    {
        ChaoticStep step = null;
        foreach (ChaoticStep s in ChaoticStepList)
        {
            if (s.RequiredPkPoint <= nPkPoint && (step == null || s.RequiredPkPoint > step.RequiredPkPoint))
                step = s;
        }
        return step;
    }

    /// <summary>
    /// 아이템 타입의 오늘 사용 횟수를 더하고 남은 횟수를 돌려준다.
    /// </summary>
    public int AddItemTypeUseCount(DateTime date, int nItemType, int nCount)
    {
        ItemType itemType = ItemTypeList.Find(a => a.ItemTypeId == nItemType);
        if (itemType.CurDate != date.Date)
        {
            itemType.CurDate = date.Date;
            itemType.UseCount = 0;
        }
        itemType.UseCount += nCount;
        return itemType.DailyUseMaxCount - itemType.UseCount;
    }

    /// <summary>
    /// 아이템 타입의 오늘 남은 사용 횟수
    /// </summary>
    public int GetItemTypeRemainCount(int nItemType)
    {
        ItemType itemType = ItemTypeList.Find(a => a.ItemTypeId == nItemType);
        if (itemType.CurDate != GameConfig.GetCurrentServerTime().Date)
            return itemType.DailyUseMaxCount;
        return itemType.DailyUseMaxCount - itemType.UseCount;
    }

    /// <summary>
    /// 날짜가 바뀌면 일일 던전 입장 횟수를 0으로 되돌린다.
    /// </summary>
    public void ResetDungeonCounts()
    {
        GoldDungeonList.ForEach(a => a.SetGoldDungeonPlayCount(0));
        ExpDungeonList.ForEach(a => a.PlayCount = 0);
        TradeShip.SetTradeShipPlayCount(0);
        CursedDock.SetCursedDockPlayCount(0);
        AnkouTomb.SetAnkouTombPlayCount(0);
    }

    /// <summary>
    /// 결제 스토어 종류 (InAppProductPrice.StoreType)
    /// </summary>
    public int GetStoreType()
    {
        switch (PlatformID)
        {
            case EnPlatformID.ANDROID: return 1;
            case EnPlatformID.IOS: return 2;
            case EnPlatformID.ONESTORE: return 3;
            case EnPlatformID.TW_MYCARD: return 4;
            default: return 5;
        }
    }

    public EnServiceCode ConvertServiceCode(int nServiceCode)
    {
        return (EnServiceCode)nServiceCode;
    }

    /// <summary>
    /// 압축된 base64 문자열을 푼다 (웹 서버가 WebPacketDataZip으로 묶어 보낸다).
    /// </summary>
    public string UnZipFromBase64(string sBase64)
    {
        return WebCommon.WebPacketDataZip.UnZipFromBase64(sBase64);
    }
}

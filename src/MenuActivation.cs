/// <summary>
/// Links a menu activation number to a main quest the selected character must be past, with icon,
/// types and localized texts; IsMenuActivated is recomputed on each read, not stored.
/// </summary>
public class MenuActivation
{
    /// <summary>
    /// Fixed ActivationNo values that callers use to find specific records by number.
    /// </summary>
    public const int kDailyQuestActivationNo = 15;
    public const int kSupressQuestActivationNo = 16;
    public const int kFlyingActivationNo = 32;
    public const int kPetRidingActivationNo = 35;

    /// <summary>
    /// 메뉴 활성화 번호 (ActivationNo)
    /// </summary>
    public static class MenuActivationEnum
    {
        public const int Costume = 36;
        public const int Title = 37;
    }

    public MenuActivation(int nActivationNo, int nRequiredMainQuestId, int nIconId, int nMenuType, string sDescription, string sDescriptionKey, int nDisplayType, string sTitle, string sTitleKey)
    {
        ActivationNo = nActivationNo;
        RequiredMainQuestId = nRequiredMainQuestId;
        IconId = nIconId;
        MenuType = nMenuType;
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        // As with Title below, the dictionary text for the key replaces the raw value assigned
        // just before.
        Description = Config.instance.Dic[sDescriptionKey];
        DisplayType = nDisplayType;
        Title = sTitle;
        TitleKey = sTitleKey;
        Title = Config.instance.Dic[sTitleKey];
    }
    public int ActivationNo { get; private set; }
    public int RequiredMainQuestId { get; private set; }
    public int IconId { get; private set; }
    public int MenuType { get; private set; }
    public string Description { get; private set; }
    public string DescriptionKey { get; private set; }
    public int DisplayType { get; private set; }
    public string Title { get; private set; }
    public string TitleKey { get; private set; }

    public bool IsMenuActivated 
    {
        get
        {
            // The comparison is strict: with RequiredMainQuestId 10, a character on quest 10 sees
            // the menu locked, and one on quest 11 sees it open.
            return RequiredMainQuestId < Config.instance.SelectedPlayCharacter.MainQuestId;
        }
    }
}

/*
 * Describes one help entry, with its type, image, unlock requirements and display limits. Title
 * and Description are resolved to localized text at construction.
 */
using System;

public class HelpEntry
{
    public HelpEntry(int nEntryId, int nType, int nRequiredHeroLevel, int nRequiredMainQuestId, string sImageName, string sTitle, string sTitleKey, string sDescription, string sDescriptionKey, int nDisplayLimitHeroLevel, int nDisplayLimitMainQuestId)
    {
        EntryId = nEntryId;
        Type = nType;
        RequiredHeroLevel = nRequiredHeroLevel;
        RequiredMainQuestId = nRequiredMainQuestId;
        ImageName = sImageName;
        Title = sTitle;
        TitleKey = sTitleKey;
        // sTitle is overwritten at once, so the stored Title always comes from TitleKey.
        Title = Config.instance.Dic[TitleKey];
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        // Likewise, the localized lookup by DescriptionKey replaces sDescription.
        Description = Config.instance.Dic[DescriptionKey];
        // Display limits are stored apart from the Required values and are not combined with them
        // here.
        DisplayLimitHeroLevel = nDisplayLimitHeroLevel;
        DisplayLimitMainQuestId = nDisplayLimitMainQuestId;
    }

    public int EntryId { get; private set; }
    public int Type { get; private set; }
    public int RequiredHeroLevel { get; private set; }
    public int RequiredMainQuestId { get; private set; }
    public string ImageName { get; private set; }
    public string Title { get; private set; }
    public string TitleKey { get; private set; }    
    public string Description { get; private set; }
    public string DescriptionKey { get; private set; }
    public int DisplayLimitHeroLevel { get; private set; }
    public int DisplayLimitMainQuestId { get; private set; }
}

/// <summary>
/// 공용 상수와 채팅/색/아이템 구분 값.
/// </summary>
public static class Constants
{
    /// <summary>
    /// 채팅창에 남기는 최대 줄 수
    /// </summary>
    public const int CHAT_MAX_LINE = 50;

    /// <summary>
    /// 장비 옵션 최대 개수
    /// </summary>
    public const int EQUIP_OPT_COUNT = 4;

    // 인벤토리 슬롯에 든 것
    public const int INVENTORYSLOT_ITEM_NULL = 0;
    /// <summary>
    /// Slot content codes count up from the null code 0; gear and consumable use the same numbers,
    /// 1 and 2, as Config.SlotItemType and eChatItemType's GEAR and ITEM.
    /// </summary>
    public const int INVENTORYSLOT_ITEM_GEAR = 1;
    public const int INVENTORYSLOT_ITEM_CONSUMABLE = 2;

    /// <summary>
    /// Each group is a static class of int constants, not an enum, so a value needs no cast and the
    /// compiler does not check that an int belongs to the group.
    /// </summary>
    public static class eChattingType
    {
        /// <summary>
        /// ALL is 0, and the specific chat channels take 1 through 7.
        /// </summary>
        public const int ALL = 0;
        public const int NORMAL = 1;
        public const int PARTY = 2;
        public const int FELLOWSHIP = 3;
        public const int WHISPER = 4;
        public const int SYSTEM = 5;
        public const int FELLOWSHIPNOTICE = 6;
        public const int ITEM = 7;
    }

    public static class eChatItemType
    {
        public const int GEAR = 1;
        public const int ITEM = 2;
        public const int FRAME = 3;
    }

    public static class eColorType
    {
        /// <summary>
        /// Colour codes run consecutively from 0 to 9.
        /// </summary>
        public const int NORMAL = 0;
        public const int WARNING = 1;
        public const int GOLD = 2;
        public const int GOLD_WARNING = 3;
        public const int MAGIC = 4;
        public const int LUCK = 5;
        public const int HORNET = 6;
        public const int CIDNEO = 7;
        public const int GEM = 8;
        public const int EMERALD = 9;
    }

    public static class eItemType
    {
        public const int EQUIP = 1;
    }

    public static class eCatetoryClassification
    {
        public const int WEAPON = 1;
    }

    public static class ePopupJoinParty
    {
        public const int JOIN_DUNGEON_MATCHIG = 0;
    }

    public static class eSndType
    {
        /// <summary>
        /// Sound codes also start at 0.
        /// </summary>
        public const int BUTTON = 0;
        public const int TOGGLE = 1;
    }
}

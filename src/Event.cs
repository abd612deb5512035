/// <summary>
/// 이벤트 목록의 한 항목 (정렬 순서와 이름 키). 엔진의 Event와 다른 게임 자체의 타입이다.
/// </summary>
public class Event
{
    public Event(int eventId, int sortNo, string eventNameKey)
    {
        EventId = eventId;
        SortNo = sortNo;
        EventNameKey = eventNameKey;
    }

    public int EventId { get; set; }
    public string EventNameKey { get; set; }
    public int SortNo { get; set; }
}

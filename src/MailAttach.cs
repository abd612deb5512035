/// <summary>
/// Pairs an attached CItem with an item type and count for a mail; all three are set once in the
/// constructor.
/// </summary>
public class MailAttach
{
    public MailAttach(int _itemType, CItem _attachItem, int _Count)
    {
        this.ItemType = _itemType;
        this.AttachItem = _attachItem;
        this.Count = _Count;
    }
    public int ItemType { get; private set; }
    public CItem AttachItem { get; private set; }
    public int Count { get; private set; }
}

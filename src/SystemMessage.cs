/// <summary>
/// A system message whose Description is looked up in Config.instance.Dic with sDescriptionKey.
/// MessageId, DescriptionKey and ApplyType are stored exactly as passed.
/// </summary>
public class SystemMessage
{
	public SystemMessage(int nMessageId, string sDescription, string sDescriptionKey, int nApplyType)
    {
        MessageId = nMessageId;
        DescriptionKey = sDescriptionKey;
        Description = Config.instance.Dic[sDescriptionKey];
        ApplyType = nApplyType;
    }
    public int MessageId { get; private set; }
    public string Description { get; private set; }
    public string DescriptionKey { get; private set; }
    public int ApplyType { get; private set; }
}

using LitJson;

/// <summary>
/// 스토어 결제 요청. 네이티브 계층이 결제 결과를 result로 돌려준다 (0 = 결제 완료).
/// </summary>
public class StoreKitPurchaseNACommand : NativeApiCommand
{
	private string m_sProductKey;
	private string m_sLogId;

	public StoreKitPurchaseNACommand() : base("StoreKitPurchase")
	{
	}

	public string ProductKey
	{
		get { return m_sProductKey; }
		set { m_sProductKey = value; }
	}

	public string LogId
	{
		get { return m_sLogId; }
		set { m_sLogId = value; }
	}

	protected override JsonData MakeRequestContent()
	{
		JsonData data	= base.MakeRequestContent();
		data["productKey"]	= m_sProductKey;
		data["logId"]	= m_sLogId;
		return data;
	}
}

/*
 * Native API command named StoreKitInit that adds a publicKey field to the base request JSON and
 * routes its reply to StoreKitInitNAResponse.
 */
using LitJson;

public class StoreKitInitNACommand : NativeApiCommand
{
	/// <summary>
	/// Starts null and stays null unless PublicKey is set before the request is built.
	/// </summary>
	private string m_sPublicKey;


	public StoreKitInitNACommand() : base("StoreKitInit")
	{
	}

	
	public string PublicKey
	{
		get { return m_sPublicKey; }
		set { m_sPublicKey = value; }
	}

	
	protected override NativeApiResponse CreateResponse()
	{
		return new StoreKitInitNAResponse();
	}
	
	protected override JsonData MakeRequestContent()
	{
		JsonData data		= base.MakeRequestContent();
		data["publicKey"]	= m_sPublicKey;
				

        return data;
	}

}

/*
 * Pairs a URL and version number with an AssetBundle field that starts null.
 */
using UnityEngine;

public class AssetBundleRef
{
	public AssetBundle assetBundle = null;
	public int version = 0;
	public string url;
	public bool bDownd = false;

	public AssetBundleRef (string strUrlIn, int intVersionIn)
	{
		url = strUrlIn;
		version = intVersionIn;
	}
};

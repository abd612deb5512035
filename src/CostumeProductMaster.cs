/*
 * Pairs a costume product master id with an image file name.
 */
using UnityEngine;

public class CostumeProductMaster
{
	public CostumeProductMaster(int masterId, string imgFileName)
	{
		MasterId = masterId;
		ImgFileName = imgFileName;
	}
	
	#region Property
	public int MasterId {get; private set;}	
	public string ImgFileName { get; private set; }
	#endregion Property
}

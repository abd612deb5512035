/*
 * Static colour lookups for UI text. Numeric colour types and item grades map to Color32 values,
 * rich-text color tags or bare hex strings, and HaxColorToColor32 maps a fixed set of hex codes
 * back to Color32. Each method keeps its own switch, so a colour added to one table does not
 * appear in the others.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class ColorUtility : MonoBehaviour
{
	private static Dictionary<string, int> gog = null;

	/// <summary>
	/// The regex #\w+ takes the first '#' followed by letters, digits or underscores, so
	/// "&lt;color=#FF0000FF&gt;Hi" yields #FF0000FF, which is red. The case match is exact and
	/// case-sensitive: lowercase or six-digit codes, or no match at all, return default(Color32),
	/// which is transparent black (0, 0, 0, 0).
	/// </summary>
	public static Color32 HaxColorToColor32(string sHaxColor)
	{
		Color32 color32 = new Color32();

		string pattern = @"#\w+";
		Match match = Regex.Match(sHaxColor, pattern);
		
		switch (match.Value)
		{
		case "#FFFFFFFF":
			color32 = new Color32(255, 255, 255, 255);
			break;
		case "#DBA771FF":
			color32 = new Color32(219, 167, 113, 255);
			break;
		case "#FFD52CFF":
			color32 = new Color32(255, 213, 44, 255);
			break;
		case "#74E521FF":
			color32 = new Color32(116, 229, 33, 255);
			break;
		case "#FC29FFFF":
			color32 = new Color32(252, 41, 255, 255);
			break;
		case "#FF0000FF":
			color32 = new Color32(255, 0, 0, 255);
			break;
		case "#10D5FFFF":
			color32 = new Color32(16, 213, 255, 255);
			break;
		case "#FF7200FF":
			color32 = new Color32(255, 114, 0, 255);
			break;
		case "#FF64B8FF":
			color32 = new Color32(255, 100, 184, 255);
			break;
		default:
			break;
		}

		return color32;
	}

	public static Color32 GetColor32(int nColorType)
	{
		// Types not listed, such as 2 or 11, come back as opaque white.
		Color32 color32 = new Color32(255, 255, 255, 255);

		switch(nColorType)
		{
		case 1:	// white
			color32 = new Color32(255, 255, 255, 255);
			break;
		case 4:	// brown
			color32 = new Color32(219, 167, 113, 255);
			break;
		case 5:	// orange
			color32 = new Color32(255, 213, 44, 255);
			break;
		case 6:	// green
			color32 = new Color32(116, 229, 33, 255);
			break;
		case 7:	// pink
			color32 = new Color32(252, 41, 255, 255);
			break;
		case 8:	// red
			color32 = new Color32(255, 0, 0, 255);
			break;
		case 9:	// blue
			color32 = new Color32(16, 213, 255, 255);
			break;
		case 10:	// orange red
			color32 = new Color32(255, 114, 0, 255);
			break;
		case 17:	// hot pink
			color32 = new Color32(255, 100, 184, 255);
			break;
		case 18:	// cyan
			color32 = new Color32(0, 255, 191, 255);
			break;
		}

		return color32;
	}

	public static string CoverColorToString(int nColorType, string sContents)
	{
		// Types not listed here return an empty string, including 7 and 18 that GetColor32
		// handles, so the contents are dropped rather than shown uncoloured.
		string sOutString = string.Empty;

		switch (nColorType)
		{
		case 1:	// white
			sOutString = "<color=#FFFFFFFF>" + sContents + "</color>";
			break;
		case 4:	// brown
			sOutString = "<color=#DBA771FF>" + sContents + "</color>";
			break;
		case 5:	// orange
			sOutString = "<color=#FFD52CFF>" + sContents + "</color>";
			break;
		case 6:	// green
			sOutString = "<color=#74E521FF>" + sContents + "</color>";
			break;
		case 8:	// red
			sOutString = "<color=#FF0000FF>" + sContents + "</color>";
			break;
		case 9:	// blue
			sOutString = "<color=#10D5FFFF>" + sContents + "</color>";
			break;
		case 10:	// orange red
			sOutString = "<color=#FF7200FF>" + sContents + "</color>";
			break;
		case 17:	// hot pink
			sOutString = "<color=#FF64B8FF>" + sContents + "</color>";
			break;
		default:
			break;
		}

		return sOutString;
	}

	public static string CoverColorToStringByGrade(int nGrade, string sContents)
	{
		// Only grades 1–4 are handled; any other grade returns an empty string and drops the
		// contents.
		string sOutString = string.Empty;
		
		switch (nGrade)
		{
		case 1:	// 일반
			sOutString = "<color=#FFFFFFFF>" + sContents + "</color>";
			break;
		case 2:	// 고급
			sOutString = "<color=#74E521FF>" + sContents + "</color>";
			break;
		case 3:	// 희귀
			sOutString = "<color=#10D5FFFF>" + sContents + "</color>";
			break;
		case 4:	// 전설
			sOutString = "<color=#FC29FFFF>" + sContents + "</color>";
			break;
		default:
			break;
		}

		return sOutString;
	}

	public static string GetHaxColor(int nColorType)
	{
		// Returns bare RRGGBBAA text without '#' for four types only; any other type returns an
		// empty string.
		string sOutString = string.Empty;

		switch (nColorType)
		{
		case 4:	// brown
			sOutString = "DBA771FF";
			break;
		case 6:	// green
			sOutString = "74E521FF";
			break;
		case 8:	// red
			sOutString = "FF0000FF";
			break;
		case 9:	// blue
			sOutString = "10D5E1FF";
			break;
		default:
			break;
		}

		return sOutString;
	}

	public static Color32 GetGradeColor32(int nGrade)
	{
		// Uses the same four grade colours as CoverColorToStringByGrade, but unknown grades fall
		// back to white.
		Color32 color32 = new Color32(255, 255, 255, 255);
		
		switch (nGrade)
		{
			case 1:
				color32 = new Color32(255, 255, 255, 255);
				break;
			case 2:
				color32 = new Color32(116, 229, 33, 255);
				break;
			case 3:
				color32 = new Color32(16, 213, 255, 255);
				break;
			case 4:
				color32 = new Color32(252, 41, 255, 255);
				break;
		}
		
		return color32;
	}
}

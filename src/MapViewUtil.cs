/*
 * Converts between world positions and pixel positions on a scene's map image, and builds the
 * icons placed on that map. GetMapOffset picks the map's pixel offset for a scene, either from a
 * fixed table or from a marker object in the scene. The ToMapPosition overloads apply that offset,
 * and ToWorldPosition reverses the Vector3 overload. Icon prefabs are loaded from the "gui_map"
 * bundle the first time each type is asked for. They are then kept in static fields shared by
 * every caller, and AddIcon places a fresh copy under a parent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public static class MapViewUtil
{
    /// <summary>
    /// Chooses which prefab InstantiateIcon loads and copies; each value has its own cached prefab
    /// field and bundle asset name.
    /// </summary>
    public enum IconType
    {
        Default,
        Player,
        Npc,
        Portal,
        AirPortal,
        Path,
        PartyMember,
    }

    public static readonly Color MonsterIconColor1 = new Color32(255, 176, 5, 255);
    public static readonly Color MonsterIconColor2 = new Color32(255, 0, 0, 255);

    /// <summary>
    /// Prefab caches filled lazily by InstantiateIcon; each stays null until its icon type is first
    /// requested, and after that every later call reuses it.
    /// </summary>
    private static RectTransform MapIconPrefab;
    private static RectTransform PlayerIconPrefab;
    private static RectTransform NpcIconPrefab;
    private static RectTransform PortalIconPrefab;
    private static RectTransform AirPortalIconPrefab;
    private static RectTransform PathIconPrefab;
    private static RectTransform PartyMemberIconPrefab;

	/// <summary>
	/// Map offsets in world units, multiplied by the pixel-per-unit factor in GetMapOffset. Index 0
	/// is only reached for the exact scene name "Town", and indexes 1 up to Length-1 are reached
	/// for region scenes by the number after the first underscore.
	/// </summary>
	private static readonly Vector2[] m_continentOffsets = new Vector2[]{
		new Vector2(8,10),		//Town
		new Vector2(290,290),		//Region1
		new Vector2(244,244),		//Region2
		new Vector2(225,193),		//Region3
		new Vector2(240,240),		//Region4
		new Vector2(250,233),		//Region5
		new Vector2(250,248),		//Region6
		new Vector2(83,-2),		//Region7
        new Vector2(9, 10),        //Region8
        new Vector2(310, 250),    // Region9
        new Vector2(358, 283)    // Region10
	};

	/// <summary>
	/// Returns the pixel offset subtracted from scaled world positions. For example, "Region_3"
	/// with fPixelPerUnit 4 parses 3 and returns (225,193)*4 = (900,772). A region number of 0, one
	/// that fails to parse (TryParse leaves 0), or one past the table all fall through to
	/// Vector2.zero.
	/// </summary>
	public static Vector2 GetMapOffset(string sSceneName, float fPixelPerUnit)
	{
		string[] sceneNameToken = sSceneName.Split('_');
		int continentId = 0;
		if(sSceneName.Contains("Region"))//if continent scence
		{
			Int32.TryParse(sceneNameToken[1], out continentId);
			if(continentId>0 && continentId<m_continentOffsets.Length)
				return m_continentOffsets[continentId]*fPixelPerUnit;
		}
		else if(sSceneName.Equals("Town"))
		{
			return m_continentOffsets[0]*fPixelPerUnit;
		}
		else
		{
			// Scenes outside the table take their offset from a scene object named
			// "MapImage_Offset". Its transform position is a Vector3, so the x/z overload is used
			// with no offset and scale 1, giving (x*ppu, z*ppu); without that object the offset is
			// zero.
			GameObject offsetObject = GameObject.Find("MapImage_Offset");
			if(offsetObject!=null)
			{
				return ToMapPosition(offsetObject.transform.position, Vector2.zero, 1f, fPixelPerUnit);
			}
		}
		
		return Vector2.zero;
	}

	/// <summary>
	/// Loads the sprite named "MapImage_" plus the scene name from the "gui_map" bundle, then
	/// resizes the Image to the sprite's pixel size so map positions in pixels line up with the
	/// picture.
	/// </summary>
	public static void LoadMapImageSprite(Image imageComponent, string sSceneName)
	{
        imageComponent.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_map", "MapImage_" + sSceneName);
        imageComponent.SetNativeSize();
	}

	/// <summary>
	/// Scales world units to pixels, shifts by the map offset, then applies the correction scale.
	/// For example, (10,20) with ppu 4, offset (32,40) and scale 1 gives (40-32, 80-40) = (8,40).
	/// </summary>
	public static Vector2 ToMapPosition(Vector2 originalPosition, Vector2 mapOffset, float fCorrectionScale = 1f, float fPixelPerUnit=4)
    {
        return (originalPosition * fPixelPerUnit - mapOffset) * fCorrectionScale;
    }
	
	/// <summary>
	/// Same mapping for 3D positions: world x becomes map x and world z becomes map y, while height
	/// (y) is ignored.
	/// </summary>
	public static Vector2 ToMapPosition(Vector3 originalPosition, Vector2 mapOffset, float fCorrectionScale = 1f, float fPixelPerUnit = 4)
    {
        return new Vector2((originalPosition.x*fPixelPerUnit - mapOffset.x)*fCorrectionScale, (originalPosition.z*fPixelPerUnit - mapOffset.y)*fCorrectionScale);
    }
	
	/// <summary>
	/// Inverse of the Vector3 ToMapPosition, with the dropped height supplied as fHeight. Map
	/// (8,40) with offset (32,40), scale 1 and ppu 4 gives ((8+32)/4, h, (40+40)/4) = (10, h, 20).
	/// fCorrectionScale and fPixelPerUnit are divisors here, so both must be non-zero.
	/// </summary>
	public static Vector3 ToWorldPosition(Vector2 mapPosition, Vector2 mapOffset, float fHeight, float fCorrectionScale = 1f, float fPixelPerUnit = 4)
	{
		return new Vector3((mapPosition.x/fCorrectionScale + mapOffset.x)/fPixelPerUnit, fHeight , (mapPosition.y/fCorrectionScale + mapOffset.y)/fPixelPerUnit);
	}
	

    /// <summary>
    /// Loads the matching prefab into its static cache on first use, then returns a new instance of
    /// it; a type with no case leaves the result null.
    /// </summary>
    private static RectTransform InstantiateIcon(IconType type)
    {
        RectTransform result = null;
        switch (type)
        {
            case IconType.Default:
                if (MapViewUtil.MapIconPrefab == null)
                    MapViewUtil.MapIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "MapIcon").GetComponent<RectTransform>();
                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.MapIconPrefab);

                break;

            case IconType.Player:
                if (MapViewUtil.PlayerIconPrefab == null)
                    MapViewUtil.PlayerIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "PlayerIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.PlayerIconPrefab);
                break;

            case IconType.Npc:
                if (MapViewUtil.NpcIconPrefab == null)
                    MapViewUtil.NpcIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "NpcIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.NpcIconPrefab);
                break;

            case IconType.Portal:
                if (MapViewUtil.PortalIconPrefab == null)
                    MapViewUtil.PortalIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "PortalIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.PortalIconPrefab);
                break;

            case IconType.AirPortal:
                if (MapViewUtil.AirPortalIconPrefab == null)
                    MapViewUtil.AirPortalIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "PortalAirIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.AirPortalIconPrefab);
                break;

            case IconType.Path:
                if (MapViewUtil.PathIconPrefab == null)
                    MapViewUtil.PathIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "PathIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.PathIconPrefab);
                break;
            case IconType.PartyMember:
                if (MapViewUtil.PartyMemberIconPrefab == null)
                    MapViewUtil.PartyMemberIconPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_map", "PartyMemberIcon").GetComponent<RectTransform>();

                result = MonoBehaviour.Instantiate<RectTransform>(MapViewUtil.PartyMemberIconPrefab);
                break;
        }

        return result;
    }

    /// <summary>
    /// Parents a new icon and resets its local position. Its local scale is set to the inverse of
    /// the parent's x scale, so a parent scaled by 2 gives the icon 0.5 and it keeps its prefab
    /// size on screen. Only the parent's x scale is read.
    /// </summary>
    public static RectTransform AddIcon(IconType type, Transform parent)
    {
        RectTransform instance = MapViewUtil.InstantiateIcon(type);
		instance.SetParent(parent);
        instance.localPosition = Vector3.zero;
        instance.localScale = Vector3.one / parent.localScale.x;
        instance.localRotation = new Quaternion();

        return instance;
    }

    /// <summary>
    /// Builds the icon through the plain AddIcon, then colours it through the Gradient component on
    /// its child named "Icon".
    /// </summary>
    public static RectTransform AddIcon(IconType type, Transform parent, Color32 startColor, Color32 endColor)
    {
        RectTransform instance = MapViewUtil.AddIcon(type, parent);

        Gradient gradient = instance.Find("Icon").GetComponent<Gradient>();
        gradient.StartColor = startColor;
        gradient.EndColor = endColor;

        return instance;
    }
   
}

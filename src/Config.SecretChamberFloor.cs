/*
 * Describes one floor of the secret chamber: its scene, its start point and radius, its MonsterId
 * and its localized name. It also has a portal list that starts empty.
 */
using System.Collections.Generic;

public class SecretChamberFloor
{
    public SecretChamberFloor(int nFloor, string sName, string sNameKey, string sSceneName, float fStartXPosition
        , float fStartYPosition, float fStartZPosition, float fStartRadius, int nMonsterId)
	{
        Floor = nFloor;
		Name = sName;
        NameKey = sNameKey;

        // The passed sName is replaced by the text that Config.instance.Dic holds for NameKey.
        Name = Config.instance.Dic[NameKey];

        SceneName = sSceneName;

        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        StartRadius = fStartRadius;

        MonsterId = nMonsterId;

        // Created empty, so portals must be added after construction.
        SecretChamberFloorPortalList = new List<SecretChamberFloorPortal>();
	}
    public int Floor { get; private set; }
	public string Name { get; private set; }
    public string NameKey { get; private set; }
	public string SceneName { get; private set; }
	public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }
    public float StartRadius { get; private set; }
	public int MonsterId { get; private set; }

    public List<SecretChamberFloorPortal> SecretChamberFloorPortalList { get; private set; }
}

/*
 * Fills a reused popup with details for a gear piece, an item or a pet, each through its own
 * public entry method. Each method looks up static data in Config.instance, switches its panel on
 * and writes text and sprites into named child transforms. Awake must run first: it caches the
 * EquipmentInfo background, the option-row prefab and the selected character that the gear and
 * item methods read. The gear path builds a HeroGear from the GearInstance attribute list and
 * colors unmet requirements red. The pet path hides every child, fills PopupPetInfo and sums
 * weighted attributes into a battle point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupQuestEqmtControl : MonoBehaviour 
{
	/// <summary>
	/// Root of the gear and item panels, found once in Awake; both display methods look up their
	/// three sub-panels under it.
	/// </summary>
	private Transform			m_trnfBg;
	/// <summary>
	/// Prefab template that MakeTextOptRare clones for each rare or bless option row; it is loaded
	/// from the gui_equipments bundle.
	/// </summary>
	private Transform			m_trnfOptPref;
	/// <summary>
	/// Character used for the class and level checks, taken from
	/// Config.instance.SelectedPlayCharacter when Awake runs.
	/// </summary>
	private Character			m_character;
	
	/// <summary>
	/// Gear id as four digits, kept so the equipment sprite name can be built from it, e.g. id 12
	/// gives "0012" and sprite "eqmt_0012".
	/// </summary>
	private string				m_gearId;
	/// <summary>
	/// Display name, prefixed with the A24_TXT_050 text and a space when the built HeroGear reports
	/// IsBlessed.
	/// </summary>
	private string				m_gearName;

	/// <summary>
	/// Caches lookups shared by the display methods, so it must run before any of them is called.
	/// </summary>
	void Awake()
	{
		m_trnfBg = this.transform.Find( "EquipmentInfo" );
		m_trnfOptPref = Config.instance.LoadBundleAsset<GameObject>( "gui_equipments", "TextOpt" ).transform;
		
		m_character = Config.instance.SelectedPlayCharacter;
	}
	
	/// <summary>
	/// Shows the equipment panels, hides the item panel, then fills the name, tier, battle power,
	/// sprites, options, attributes and requirements for one gear instance. Several rows are
	/// switched on or off on every call, so a second call on the reused popup does not inherit
	/// visibility from the first.
	/// </summary>
	public void DisplayHeroGearInfo( int gearId, GearInstance gearIns )
	{
		// "0000" pads with zeros to four digits; a longer id keeps all of its digits.
		m_gearId = gearId.ToString( "0000" );
		
		// Converts the instance's attribute list into a HeroGear so that derived values such as
		// IsBlessed, Tier, GradeName and the Required* stats can be read from it.
		HeroGear heroGear = SetHeroGear( gearId, gearIns );
		Gear gear = Config.instance.GearList.Find (a => a.GearId == gearId);
		
		if( heroGear.IsBlessed ) 
		{
			m_gearName = Config.instance.Dic[ "A24_TXT_050" ] + " " + gear.Name;
		}
		else {
			m_gearName = gear.Name;
		}
		
		Transform trnfImageEquipmentOptions = m_trnfBg.Find( "ImageEquipmentOptions" );
		Transform trnfImageEquipmentInfo = m_trnfBg.Find( "ImageEquipmentInfo" );
		Transform trnfImageItemInfo = m_trnfBg.Find( "ImageItemInfo" );
		Transform trnfItem = trnfImageEquipmentInfo.Find( "Item" );
		
		trnfImageEquipmentOptions.gameObject.SetActive( true );
		trnfImageEquipmentInfo.gameObject.SetActive( true );
		trnfImageItemInfo.gameObject.SetActive( false );
		
		trnfImageEquipmentInfo.Find( "ItemName" ).GetComponent<Text>().text = m_gearName;
		
		if( gear != null ) 
		{
			if( gear.IsUltimateGear ) 
			{
				// Ultimate gear formats only the color and grade name; other gear adds the tier
				// between them in the A03_TXT_051 format.
				trnfItem.Find( "TextTier" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_448" ], heroGear.ItemColor, heroGear.GradeName );
			}
			else {
				trnfItem.Find( "TextTier" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_051" ], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName );
			}
		}
		
		trnfItem.Find( "TextBattlePower" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_181" ];
		// Battle power is formatted with thousands separators, e.g. 12345 becomes "12,345" and 0
		// stays "0".
		trnfItem.Find( "TextBattlePower/Text" ).GetComponent<Text>().text = SetHeroGear( gearId, gearIns ).BattlePoint.ToString( "#,##0" );
		
		trnfItem.Find( "ImageEquipment" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_equipments", "eqmt_" + this.m_gearId );
		// The frame sprite is chosen by grade padded to two digits, e.g. grade 3 loads "grd_03".
		trnfItem.Find( "ImageFrame" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_equipments", "grd_" + gearIns.Grade.ToString( "00" ) );
		
		// For ultimate gear the option header also shows the normal enchant rate, formatted
		// through A03_TXT_496.
		if( heroGear.Gear.IsUltimateGear ) 
		{
			trnfImageEquipmentInfo.Find( "TextOption" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_056" ] + " " + string.Format( Config.instance.Dic[ "A03_TXT_496" ], heroGear.GetUltimateNormalEnchantRate() );
		}
		else {
			trnfImageEquipmentInfo.Find( "TextOption" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_056" ];
		}
		
		// Opt
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionRare" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_109" ];
		// The elemental line shows the current level against the MaxElementalLevel of the
		// GearTierList entry that matches the gear's tier.
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_138" ], heroGear.ElementalLevel, Config.instance.GearTierList.Find( tier => tier.Tier == heroGear.Tier ).MaxElementalLevel );
		// The piercing header is formatted with 0 as its first value and the instance's socket
		// count as its second.
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_144" ], 0, gearIns.SocketCount );
		
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionRare/TextNo" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_178" ];
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr/TextNo" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_179" ];
		
		// Reset step: the rare section's TextNo placeholder is shown and the bless section is
		// hidden. The attribute loop below hides the placeholder again when it finds a type 2
		// attribute and shows the bless section when it finds a type 3 attribute.
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionRare/TextNo" ).gameObject.SetActive( true );
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionBless" ).gameObject.SetActive( false );
		
		// An Elemental of 0 shows the TextNo placeholder instead of the element icon. Any other
		// value loads the sprite "elem_" plus the id and shows the elemental level in the
		// A03_TXT_207 format.
		if( gearIns.Elemental == 0 ) 
		{
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr/Image" ).gameObject.SetActive( false );
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr/TextNo" ).gameObject.SetActive( true );
		}
		else {
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr/Image" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_equipments", "elem_" + gearIns.Elemental );
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionAttr/Image/TextAttr/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_207" ], gearIns.ElementalLevel.ToString( "#,##0" ) );
		}
		
		// Each socket slot i from 0 to SocketCount - 1 activates the child TextP{i} with the same
		// label, the "socket_0" sprite and blank text. With no sockets, the piercing row and the
		// ImageSplit3 divider are hidden.
		if( gearIns.SocketCount > 0 ) 
		{
			for( int i=0;i<gearIns.SocketCount;i++ )
			{
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing/TextP" + i ).gameObject.SetActive( true );
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing/TextP" + i ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_208" ];
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing/TextP" + i ).Find( "Image" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_equipments", "socket_0" );
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing/TextP" + i ).Find( "Text" ).GetComponent<Text>().text = string.Empty;
			}
		}
		else {
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/ImageSplit3" ).gameObject.SetActive( false );
			trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionPiercing" ).gameObject.SetActive( false );
		}
		
		// The ImageBelong marker follows the instance's Owned flag.
		if( gearIns.Owned ) 
		{
			trnfItem.Find( "ImageBelong" ).gameObject.SetActive( true );
		}
		else {
			trnfItem.Find( "ImageBelong" ).gameObject.SetActive( false );
		}
		
		// Common
		trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/ImageSplit4" ).gameObject.SetActive( false );
		
		// Attr
		for( int i=0;i<gearIns.GearInstanceAttrList.Count;i++ ) 
		{	
			// Type 1 attributes fill TextOpt{i+1}, where i is the position in the whole list
			// rather than among type 1 entries. For a list [type 2, type 1], the type 1 entry
			// fills TextOpt2.
			if( gearIns.GearInstanceAttrList[ i ].Type == 1 )
			{
				trnfImageEquipmentInfo.Find( "TextOption/TextOpt" + (i + 1) ).gameObject.SetActive( true );
				trnfImageEquipmentInfo.Find( "TextOption/TextOpt" + (i + 1) ).GetComponent<Text>().text = Config.instance.AttrList.Find( a => a.AttrId == gearIns.GearInstanceAttrList[ i ].AttrId ).Name;
				trnfImageEquipmentInfo.Find( "TextOption/TextOpt" + (i + 1) + "/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_207" ], gearIns.GearInstanceAttrList[ i ].Value );
			}
			else if( gearIns.GearInstanceAttrList[ i ].Type == 2 ) 
			{
				// At least one type 2 attribute exists, so the placeholder text is hidden. Each
				// such attribute then gets its own cloned row under TextOptionRare.
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionRare/TextNo" ).gameObject.SetActive( false );
				
				string sAttrText = Config.instance.AttrList.Find( a => a.AttrId == gearIns.GearInstanceAttrList[ i ].AttrId ).Name;
				
				MakeTextOptRare( trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionRare" ), sAttrText, gearIns.GearInstanceAttrList[ i ].Value, "FFFFFF", "FFFFFF" );
			}
			else if( gearIns.GearInstanceAttrList[ i ].Type == 3 ) 
			{
				// Each type 3 attribute adds a cloned row under TextOptionBless and makes that
				// section and its divider visible.
				string sAttrText = Config.instance.AttrList.Find( a => a.AttrId == gearIns.GearInstanceAttrList[ i ].AttrId ).Name;
				
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/ImageSplit4" ).gameObject.SetActive( true );
				trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionBless" ).gameObject.SetActive( true );
				MakeTextOptRare( trnfImageEquipmentOptions.Find( "Scroll View/Viewport/Content/TextOptionBless" ), sAttrText, gearIns.GearInstanceAttrList[ i ].Value, "FFFFFF", "FFFFFF" );
			}
		}
		
		// Gear types below 200 show the hand, image and type-name rows, with the two-hand or
		// one-hand text chosen by TwoHand; all other types hide those three rows.
		if( gear.GearType < 200 ) 
		{
			trnfItem.Find( "TextHand" ).gameObject.SetActive( true );
			trnfItem.Find( "Image" ).gameObject.SetActive( true );
			trnfItem.Find( "TextWeapon" ).gameObject.SetActive( true );
			
			if( gear.TwoHand ) {
				trnfItem.Find( "TextHand" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_206" ];
			}
			else {
				trnfItem.Find( "TextHand" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_205" ];
			}
			trnfItem.Find( "TextWeapon" ).GetComponent<Text>().text = gear.GearTypeName;	
		}
		else 
		{
			trnfItem.Find( "TextHand" ).gameObject.SetActive( false );
			trnfItem.Find( "Image" ).gameObject.SetActive( false );
			trnfItem.Find( "TextWeapon" ).gameObject.SetActive( false );
		}
		
		// Red hex color passed to the A03_TXT_211 format for requirements the character does not
		// meet.
		string sColor = "FF0000";
		
		Transform trnfTextOptionCnd = trnfImageEquipmentInfo.Find( "TextOptionCnd" );
		
		trnfTextOptionCnd.GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_279" ];
		
		// The class requirement is met when the gear's CharacterId is 0 or matches the character.
		// Ultimate gear compares against the character's own CharacterId; other gear compares
		// against its ParentHeroId.
		if( 
			gear.CharacterId == 0 || 
			( gear.IsUltimateGear ? gear.CharacterId == m_character.CharacterId : gear.CharacterId == m_character.ParentHeroId ) 
		) 
		{
			trnfTextOptionCnd.Find( "TextJob" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_057" ];
			trnfTextOptionCnd.Find( "TextJob/Text" ).GetComponent<Text>().text = gear.CharacterName;
		}
		else 
		{
			trnfTextOptionCnd.Find( "TextJob" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, Config.instance.Dic[ "A03_TXT_057" ] );
			trnfTextOptionCnd.Find( "TextJob/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, gear.CharacterName );
		}
		
		// The level requirement is met when RequiredHeroLevel is at most TotalLevel. For example,
		// 30 against 30 is shown plain, while 31 against 30 is shown red.
		if( gear.RequiredHeroLevel <= m_character.TotalLevel ) 
		{
			trnfTextOptionCnd.Find( "TextLvl" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_058" ];
			trnfTextOptionCnd.Find( "TextLvl/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_059" ], gear.RequiredHeroLevel );
		}
		else
		{
			trnfTextOptionCnd.Find( "TextLvl" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, Config.instance.Dic[ "A03_TXT_058" ] );
			trnfTextOptionCnd.Find( "TextLvl/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, string.Format( Config.instance.Dic[ "A03_TXT_059" ], gear.RequiredHeroLevel ) );
		}
		
		// Both stat rows start hidden; only the stat requirements above zero switch a row on.
		trnfTextOptionCnd.Find( "TextStat1" ).gameObject.SetActive( false );
		trnfTextOptionCnd.Find( "TextStat2" ).gameObject.SetActive( false );
		
		// Counts filled stat rows so that the first positive requirement goes to TextStat1 and
		// later ones go to TextStat2. The checks run in the order strength, agility, intelligence,
		// stamina; with only agility and stamina required, agility fills TextStat1 and stamina
		// fills TextStat2.
		int iStatIndex = 0;
		
		if( heroGear.RequiredStrength > 0 ) 
		{
			string sConditionColor = "FFFFFF";
			
			// Compares against the character currently selected in Config.instance, not the cached
			// m_character. The row turns red only when the requirement is strictly greater than
			// the stat.
			if( heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength ) {
				sConditionColor = "FF0000";
			}
			
			if( iStatIndex == 0 ) 
			{
				trnfTextOptionCnd.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 1 ) );
				trnfTextOptionCnd.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredStrength );
				trnfTextOptionCnd.Find( "TextStat1" ).gameObject.SetActive( true );
			}
			else 
			{
				trnfTextOptionCnd.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 1 ) );
				trnfTextOptionCnd.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredStrength );
				trnfTextOptionCnd.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			
			iStatIndex++;
		}
		
		if( heroGear.RequiredAgility > 0 ) 
		{			
			string sConditionColor = "FFFFFF";
			
			if( heroGear.RequiredAgility> Config.instance.SelectedPlayCharacter.CharacterAgility ) {
				sConditionColor = "FF0000";
			}
			
			if( iStatIndex == 0 ) 
			{
				trnfTextOptionCnd.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 2 ) );
				trnfTextOptionCnd.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredAgility );
				trnfTextOptionCnd.Find( "TextStat1" ).gameObject.SetActive( true );
			}
			else 
			{
				trnfTextOptionCnd.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 2 ) );
				trnfTextOptionCnd.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredAgility );
				trnfTextOptionCnd.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			
			iStatIndex++;
		}
		
		if( heroGear.RequiredIntelligence > 0 ) 
		{
			string sConditionColor = "FFFFFF";
			
			if( heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence ) {
				sConditionColor = "FF0000";
			}
			
			if( iStatIndex == 0 ) 
			{
				trnfTextOptionCnd.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 3 ) );
				trnfTextOptionCnd.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredIntelligence );
				trnfTextOptionCnd.Find( "TextStat1" ).gameObject.SetActive( true );
			}
			else
			{
				trnfTextOptionCnd.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 3 ) );
				trnfTextOptionCnd.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredIntelligence );
				trnfTextOptionCnd.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			
			iStatIndex++;
		}
		
		if( heroGear.RequiredStamina > 0 ) 
		{
			string sConditionColor = "FFFFFF";
			
			if( heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina ) {
				sConditionColor = "FF0000";
			}
			
			if( iStatIndex == 0 ) 
			{
				trnfTextOptionCnd.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 4 ) );
				trnfTextOptionCnd.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredStamina );
				trnfTextOptionCnd.Find( "TextStat1" ).gameObject.SetActive( true );
			}
			else 
			{
				trnfTextOptionCnd.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_278" ], sConditionColor, Config.instance.GetAttrName( 4 ) );
				trnfTextOptionCnd.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sConditionColor, heroGear.RequiredStamina );
				trnfTextOptionCnd.Find( "TextStat2" ).gameObject.SetActive( true );
			}
		}
	}
	
	/// <summary>
	/// Shows only the item panel, then fills the item's name, icon, grade frame, count, level
	/// requirement, type and description.
	/// </summary>
	public void DisplayHeroItemInfo(int itemId, int itemCount)
	{
		Item item = Config.instance.ItemList.Find (a => a.ItemId == itemId);
		
		Transform trnfImageEquipmentOptions = m_trnfBg.Find("ImageEquipmentOptions");
		Transform trnfImageEquipmentInfo = m_trnfBg.Find("ImageEquipmentInfo");
		Transform trnfImageItemInfo = m_trnfBg.Find("ImageItemInfo");
		
		Transform trnfItem = trnfImageItemInfo.Find( "Item" );
		
		trnfImageEquipmentOptions.gameObject.SetActive( false );
		trnfImageEquipmentInfo.gameObject.SetActive( false );
		trnfImageItemInfo.gameObject.SetActive( true);

		trnfImageItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;

		// The icon name is "item_" plus the id padded to four digits, e.g. 7 gives "item_0007".
		trnfItem.Find( "ImageEquipment" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_items", "item_" + itemId.ToString("0000") );
		trnfItem.Find( "ImageFrame" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_equipments", "grd_" + Config.instance.ItemList.Find (a => a.ItemId == itemId).Grade.ToString( "00" ) );
		trnfItem.Find( "TextJob" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_185" ];
		trnfItem.Find( "TextJob/Text" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_213" ];
		
		// A count of zero or less hides the count label.
		if( itemCount > 0 ) 
		{
			trnfItem.Find( "TextCount" ).gameObject.SetActive( true );
			trnfItem.Find( "TextCount" ).GetComponent<Text>().text = itemCount.ToString();
		}
		else {
			trnfItem.Find("TextCount").gameObject.SetActive(false);
		}
		
		// CsRequiredHeroLevel can be null, and the level line turns red only when it has a value
		// above TotalLevel. With null, the else branch formats the null argument, which
		// string.Format renders as an empty string.
		if( item.CsRequiredHeroLevel != null && m_character.TotalLevel < item.CsRequiredHeroLevel ) 
		{
			string sColor = "FF0000";
			
			trnfItem.Find( "TextLvl" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, Config.instance.Dic[ "A03_TXT_186" ] );
			trnfItem.Find( "TextLvl/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor, string.Format( Config.instance.Dic[ "A03_TXT_059" ], item.CsRequiredHeroLevel ) );
		}
		else 
		{
			trnfItem.Find( "TextLvl" ).GetComponent<Text>().text = Config.instance.Dic[ "A03_TXT_186" ];
			trnfItem.Find( "TextLvl/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_059" ], item.CsRequiredHeroLevel );
		}
		
		trnfItem.Find( "TextType" ).GetComponent<Text>().text = item.ItemTypeName;

		// Text
		trnfImageItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
	}
	
	/// <summary>
	/// Hides every direct child of this transform, fills PopupPetInfo from the pet's static data,
	/// its level entry and its instance attributes, and finally shows PopupPetInfo.
	/// </summary>
	public void DIsplayHeroPetInfo(int petId, PetInstance petIns)
	{
		for( int i=0;i<this.transform.childCount;i++ ) {
			this.transform.GetChild( i ).gameObject.SetActive( false );
		}

		Transform trnfBasicOption = this.transform.Find( "PopupPetInfo/BasicOption" );
		Transform trnfAdditionalOption = this.transform.Find( "PopupPetInfo/AdditionalOption" );

		Pet pet = Config.instance.PetList.Find (pl=>pl.PetId == petId);
		// Picks the PetLevel entry whose Level equals the instance's level; the basic stats and
		// the price come from this entry.
		PetLevel petLevel = pet.PetLevelList.Find (pl=>pl.Level == petIns.Level);

		List<int> attributeIdList = new List<int>();
		Dictionary<int, float> attributeValueList = new Dictionary<int, float>();

		int nTextIdx = 0;

		trnfBasicOption.Find("Sections/PetSection/TextBP").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_020"];
		trnfBasicOption.Find("Sections/QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_022"];
		trnfBasicOption.Find("Sections/QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_023"];
		trnfBasicOption.Find("Sections/QualificationSection/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_024"];
		trnfBasicOption.Find("Sections/QualificationSection/TextJob/TextValue").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
		trnfBasicOption.Find("Sections/OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_025"];
		trnfBasicOption.Find("Sections/PriceSection/TextPrice").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_027"];
		trnfAdditionalOption.Find("RaritySection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A31_TXT_036"];

		trnfBasicOption.Find("TextName").GetComponent<Text>().text = pet.Name;
		trnfBasicOption.Find("Sections/PetSection/Slot/ImagePet").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + pet.PetId);
		trnfBasicOption.Find("Sections/PetSection/Slot/ImagePet").gameObject.SetActive(true);
		// The frame sprite is one grade above the phase id, padded to two digits, e.g. PhaseId 2
		// loads "grd_03".
		trnfBasicOption.Find("Sections/PetSection/Slot/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (pet.PetPhase.PhaseId + 1).ToString("D2"));
		trnfBasicOption.Find("Sections/PetSection/Slot/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_014"], petIns.Level);
		trnfBasicOption.Find("Sections/PetSection/TextBP/TextValue").GetComponent<Text>().text = 
			GetPetBattlePoint(pet.PetLevelList.Find(pl=>pl.Level == petIns.Level), petIns.PetInstanceAttrList).ToString("#,###,##0");
		trnfBasicOption.Find("Sections/PetSection/TextGrade").GetComponent<Text>().text = string.Format(Config.instance.Dic["A31_TXT_021"], pet.PhaseId);
		trnfBasicOption.Find("Sections/QualificationSection/TextLevel/TextValue").GetComponent<Text>().text 
			= pet.RequiredHeroLevel.ToString();

		// BasicOption
		nTextIdx = 0;
		// Maps each attribute id to the matching PetLevel field, so GetAttrName can label each
		// value by the same id.
		attributeValueList.Clear();

		attributeValueList.Add(7, petLevel.PhysicalOffense);
		attributeValueList.Add(8, petLevel.MagicalOffense);
		attributeValueList.Add(9, petLevel.PhysicalDefense);
		attributeValueList.Add(10, petLevel.MagicalDefense);
		attributeValueList.Add(11, petLevel.Accuracy);
		attributeValueList.Add(5, petLevel.MaxHp);
		attributeValueList.Add(16, petLevel.MoveSpeed);

		// Fixes the display order of the basic rows, because the dictionary is only used for
		// lookups.
		attributeIdList.Clear();
		attributeIdList.Add(7);
		attributeIdList.Add(8);
		attributeIdList.Add(9);
		attributeIdList.Add(10);
		attributeIdList.Add(11);
		attributeIdList.Add(5);
		attributeIdList.Add(16);

		Transform trnfOptions = trnfBasicOption.Find("Sections/OptionSection");

		// All option rows are hidden first, so rows beyond the number filled stay hidden.
		for (int i = 0; i < trnfOptions.childCount; ++i)
		{
			trnfOptions.GetChild(i).gameObject.SetActive(false);
		}

		// Values of zero or less are skipped, and nTextIdx advances only for shown rows, so rows
		// fill TextOption0, TextOption1 and so on without gaps. For example, with MagicalOffense
		// at 0, PhysicalDefense takes TextOption1.
		for(int i=0; i<attributeIdList.Count; i++)
		{
			if(attributeValueList[attributeIdList[i]] <= 0)
				continue;

			trnfOptions.Find("TextOption" + nTextIdx + "/TextValue").GetComponent<Text>().text = attributeValueList[attributeIdList[i]].ToString("#,###,##0");
			trnfOptions.Find("TextOption" + nTextIdx).GetComponent<Text>().text = Config.instance.GetAttrName(attributeIdList[i]);
			trnfOptions.Find("TextOption" + nTextIdx).gameObject.SetActive(true);
			nTextIdx += 1;
		}
		// Looks up the same level entry again by petLevel.Level and shows its DisassembleHeart
		// value.
		trnfBasicOption.Find("Sections/PriceSection/TextPrice/TextValue").GetComponent<Text>().text = 
			pet.PetLevelList.Find(a=>a.Level == petLevel.Level).DisassembleHeart.ToString("#,###,##0");


		// AdditionalOption
		nTextIdx = 0;

		// Candidate additional attributes in display order; the loop below drops those the
		// instance lacks.
		attributeIdList.Clear();
		attributeIdList.Add(27);
		attributeIdList.Add(23);
		attributeIdList.Add(26);
		attributeIdList.Add(19);
		attributeIdList.Add(12);
		attributeIdList.Add(25);

		Transform trnfRareOptions = trnfAdditionalOption.Find("RaritySection");

		for (int i = 0; i < trnfRareOptions.childCount; ++i)
		{
			trnfRareOptions.GetChild(i).gameObject.SetActive(false);
		}

		attributeValueList.Clear();

		// Keeps attributeIdList and attributeValueList in step: present ids get a value, and
		// absent ids are removed with i stepped back so the next id is not skipped. With [27, 23,
		// 26] and 23 missing, 23 is removed at i = 1, i returns to 0, and the next pass checks 26
		// at index 1.
		for(int i=0; i<attributeIdList.Count; i++)
		{
			if(petIns.PetInstanceAttrList.Find(pi => pi.AttrId == attributeIdList[i]) != null) {
				attributeValueList.Add(attributeIdList[i], petIns.PetInstanceAttrList.Find(pi => pi.AttrId == attributeIdList[i]).Value);
			}
			else {
				attributeIdList.RemoveAt(i);
				i--;
			}
		}

		// After filtering, both collections have the same count and order, so index i in
		// attributeIdList keys the dictionary. Non-positive values are skipped without using up a
		// row index.
		for(int i=0; i<attributeValueList.Count; i++)
		{
			if(attributeValueList[attributeIdList[i]] <= 0)
				continue;

			trnfRareOptions.Find("TextOption" + nTextIdx + "/TextValue").GetComponent<Text>().text = attributeValueList[attributeIdList[i]].ToString("#,###,##0");
			trnfRareOptions.Find("TextOption" + nTextIdx).GetComponent<Text>().text = Config.instance.GetAttrName(attributeIdList[i]);
			trnfRareOptions.Find("TextOption" + nTextIdx).gameObject.SetActive(true);
			nTextIdx += 1;
		}
		
		this.transform.Find("PopupPetInfo").gameObject.SetActive(true);
	}

	/// <summary>
	/// Clones the option-row prefab under the given parent and resets its position, offsets, scale
	/// and rotation so it sits at the parent's origin. It then writes the label and the value in
	/// color. Zero and positive values use sColor1 and the A03_TXT_209 format. Negative values use
	/// sColor2, the A03_TXT_210 format and the absolute value, so -15 is shown as "15".
	/// </summary>
	private void MakeTextOptRare( Transform trnfParant, string sText, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF" )
	{
		Transform trnfOption = GameObject.Instantiate<Transform>( m_trnfOptPref, trnfParant.position, Quaternion.identity );	
		RectTransform rectTransform = trnfOption.GetComponent<RectTransform>();
		
		rectTransform.SetParent( trnfParant );
		rectTransform.anchoredPosition3D = new Vector3( 0.0f, 0.0f, 0.0f );
		rectTransform.offsetMax = new Vector2( 0.0f, 1.0f );
		rectTransform.offsetMin = new Vector2( 0.0f, 1.0f );
		rectTransform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		rectTransform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
		
		if( nValue >= 0.0f ) 
		{
			trnfOption.GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor1, sText );
			trnfOption.Find( "Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_209" ], sColor1, nValue.ToString("#,##0") );
		}
		else
		{
			trnfOption.GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_211" ], sColor2, sText );
			trnfOption.Find( "Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic[ "A03_TXT_210" ], sColor2, Mathf.Abs( nValue ).ToString("#,##0") );
		}
	}

	// Func
	public string ItemColor( int tier )
	{
		// Maps tiers 1 to 5 to hex color strings; any other tier returns an empty string.
		switch( tier ) 
		{
		case 1:
			return "FFFFFF";
		case 2:
			return "74E521";
		case 3:
			return "10D5FF";
		case 4:
			return "FC29FF";
		case 5:
			return "FF7200";
		default:
			return string.Empty;
		}
	}
	
	public string ItemGradeString( int grade ) 
	{
		// Maps grades 1 to 5 to text entries from Config.instance.Dic; any other grade returns an
		// empty string.
		switch( grade ) 
		{
		case 1:
			return Config.instance.Dic[ "A03_TXT_034" ];
		case 2:
			return Config.instance.Dic[ "A03_TXT_035" ];
		case 3:
			return Config.instance.Dic[ "A03_TXT_036" ];
		case 4:
			return Config.instance.Dic[ "A03_TXT_037" ];
		case 5:
			return Config.instance.Dic[ "A03_TXT_038" ];
		default:
			return string.Empty;
		}
	}
	
	// CS
	private HeroGear SetHeroGear( int gearId, GearInstance heroGear )
	{
		// Only instance data is copied here. Type 1 attributes fill the plain stat fields, type 2
		// fill the Opt fields, and type 3 fill the Bless fields, each read by attribute id through
		// SetAttrValue. Identified is always true and the account id is empty.
		HeroGear gear = new HeroGear()
		{
			AccountHeroGearId = string.Empty,
			GearId = gearId,
			Grade = heroGear.Grade,
			Owned = heroGear.Owned,
			Identified = true,
			EnchantLevel = heroGear.EnchantLevel,
			ElementalId = heroGear.Elemental,
			ElementalLevel = heroGear.ElementalLevel,
			SocketCount = heroGear.SocketCount,
			Strength = SetAttrValue( 1, 1, heroGear ),
			Agility = SetAttrValue( 1, 2, heroGear ),	
			Stamina = SetAttrValue( 1, 4, heroGear ),
			Intelligence = SetAttrValue( 1, 3, heroGear ),
			MaxHp = SetAttrValue( 1, 5, heroGear ),
			MaxMp = SetAttrValue( 1, 6, heroGear ),
			PhysicalOffense = SetAttrValue( 1, 7, heroGear ),
			MagicalOffense = SetAttrValue( 1, 8, heroGear ),
			PhysicalDefense = SetAttrValue( 1, 9, heroGear ),
			MagicalDefense = SetAttrValue( 1, 10, heroGear ),
			Accuracy = SetAttrValue( 1, 11, heroGear  ),
			Dodge = SetAttrValue( 1, 12, heroGear  ),
			Critical = SetAttrValue( 1, 13, heroGear  ),
			Block = SetAttrValue( 1, 14, heroGear  ),
			AttackSpeed = SetAttrValue( 1, 15, heroGear  ),
			MoveSpeed = SetAttrValue( 1, 16, heroGear  ),
			PhysicalOffenseAmp = SetAttrValue( 1, 17, heroGear  ),
			MagicalOffenseAmp = SetAttrValue( 1, 18, heroGear  ),
			HpAmp = SetAttrValue( 1, 19, heroGear  ),
			PhysicalDefenseAmp = SetAttrValue(1, 29, heroGear),
			MagicalDefenseAmp = SetAttrValue(1, 30, heroGear),		
			OptStrength = SetAttrValue( 2, 1, heroGear ),
			OptAgility = SetAttrValue( 2, 2, heroGear ),	
			OptIntelligence = SetAttrValue( 2, 3, heroGear ),
			OptStamina = SetAttrValue( 2, 4, heroGear ),
			OptMaxHp = SetAttrValue( 2, 5, heroGear ),
			OptMaxMp = SetAttrValue( 2, 6, heroGear ),
			OptPhysicalOffense = SetAttrValue( 2, 7, heroGear ),
			OptMagicalOffense = SetAttrValue( 2, 8, heroGear ),
			OptPhysicalDefense = SetAttrValue( 2, 9, heroGear ),
			OptMagicalDefense = SetAttrValue( 2, 10, heroGear ),
			OptAccuracy = SetAttrValue( 2, 11, heroGear ),
			OptDodge = SetAttrValue( 2, 12, heroGear ),
			OptCritical = SetAttrValue( 2, 13, heroGear ),
			OptBlock = SetAttrValue( 2, 14, heroGear ),
			OptAttackSpeed = SetAttrValue( 2, 15, heroGear ),
			OptMoveSpeed = SetAttrValue( 2, 16, heroGear ),
			OptPhysicalOffenseAmp = SetAttrValue( 2, 17, heroGear  ),
			OptMagicalOffenseAmp = SetAttrValue( 2, 18, heroGear  ),
			OptHpAmp = SetAttrValue( 2, 19, heroGear  ),
			OptMpAmp = SetAttrValue( 2, 20, heroGear  ),
			OptHpPerSecond = SetAttrValue( 2, 21, heroGear  ),
			OptMpPerSecond = SetAttrValue( 2, 22, heroGear  ),
			OptHpPerHit = SetAttrValue( 2, 23, heroGear  ),
			OptMpPerHit = SetAttrValue( 2, 24, heroGear  ),
			OptAddDamage = SetAttrValue( 2, 25, heroGear  ),
			OptDamageReduction = SetAttrValue( 2, 26, heroGear  ),
			OptDamageReflex = SetAttrValue( 2, 27, heroGear  ),
			OptAllStat = SetAttrValue( 2, 28, heroGear  ),
			OptPhysicalDefenseAmp = SetAttrValue(2, 29, heroGear),
			OptMagicalDefenseAmp = SetAttrValue(2, 30, heroGear),
			BlessStrength = SetAttrValue( 3, 1, heroGear ),
			BlessAgility = SetAttrValue( 3, 2, heroGear ),	
			BlessIntelligence = SetAttrValue( 3, 3, heroGear ),
			BlessStamina = SetAttrValue( 3, 4 , heroGear ),
			BlessCritical = SetAttrValue( 3, 13, heroGear  ),
			AttrEnchantLevel = 0  
		};
		
		return gear;
	}
	
	/// <summary>
	/// Returns the first attribute that matches both type and id, cast to int, which truncates
	/// toward zero: 12.7 gives 12 and -3.9 gives -3. A missing attribute, or a value of exactly 0,
	/// gives 0.
	/// </summary>
	private int SetAttrValue( int type, int attrId, GearInstance heroGear )
	{
		GearInstanceAttr attrValue = heroGear.GearInstanceAttrList.Find( a => a.Type == type && a.AttrId == attrId );
		
		if( attrValue == null ) {
			return 0;
		}
		if( attrValue.Value == 0.0f ) {
			return 0;
		}
		
		return (int)attrValue.Value;
	}

	/// <summary>
	/// Adds up weighted contributions, flooring each term separately. Two terms of 1.6 therefore
	/// add 2, not 3.
	/// </summary>
	public int GetPetBattlePoint(PetLevel petLevel, List<PetInstanceAttr> petInstanceAttr)
	{
		int petBattlePoint = 0;
		List<int> attributeIdList = new List<int>();

		attributeIdList.Clear();
		attributeIdList.Add(12);
		attributeIdList.Add(27);
		attributeIdList.Add(23);
		attributeIdList.Add(25);
		attributeIdList.Add(26);

		// Keeps only the ids the instance has, removing absent ones and stepping i back so the
		// next id is still checked. Each kept id adds floor(value × weighting factor).
		for(int i=0; i<attributeIdList.Count; i++)
		{
			if(petInstanceAttr.Find(pi => pi.AttrId == attributeIdList[i]) == null)
			{
				attributeIdList.RemoveAt(i);
				i--;
			}
			else {
				petBattlePoint += (int)Mathf.Floor(petInstanceAttr.Find (pi => pi.AttrId == attributeIdList[i]).Value 
				                                   * GetAttrWeightingFactor(attributeIdList[i]));
			}
		}

		// Without attribute 19, max HP is weighted as it is. With attribute 19, HP is first scaled
		// by 1 plus its value: MaxHp 1000 with value 0.2 becomes 1200 before weighting.
		if(petInstanceAttr.Find(pi => pi.AttrId == 19) == null)
		{
			petBattlePoint += (int)Mathf.Floor(petLevel.MaxHp * GetAttrWeightingFactor(5));
		}
		else {
			petBattlePoint += (int)Mathf.Floor((petLevel.MaxHp * (1 + petInstanceAttr.Find (pi => pi.AttrId == 19).Value)) 
			                                   * GetAttrWeightingFactor(5));
		}

		// The remaining level stats are each weighted by their own attribute ids and floored
		// before being added.
		petBattlePoint += (int)Mathf.Floor(petLevel.Accuracy * GetAttrWeightingFactor(11));
		petBattlePoint += (int)Mathf.Floor(petLevel.PhysicalOffense * GetAttrWeightingFactor(7));
		petBattlePoint += (int)Mathf.Floor(petLevel.MagicalOffense * GetAttrWeightingFactor(8));
		petBattlePoint += (int)Mathf.Floor(petLevel.PhysicalDefense * GetAttrWeightingFactor(9));
		petBattlePoint += (int)Mathf.Floor(petLevel.MagicalDefense * GetAttrWeightingFactor(10));

		return petBattlePoint;
	}

	/// <summary>
	/// Converts the integer WeightingFactor of the matching attribute to a fraction by dividing by
	/// 10000, e.g. 2500 gives 0.25.
	/// </summary>
	float GetAttrWeightingFactor(int nAttrId) {
		return (float)Config.instance.AttrList.Find(a=>a.AttrId == nAttrId).WeightingFactor / 10000.0f;
	}
}

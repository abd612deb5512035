/*
 * Fills and opens the gear detail popup under m_trnfRefinery for one HeroGear, reading static
 * tables from Config.instance and the selected character's stats. OpenGearPopup works top to
 * bottom: the right-hand info panel (icon, tier, requirements, base options, disassembly) first,
 * then the scrolling option list (comparison with the worn item, rare, attribute enchant, rune,
 * bless, ultimate and gem rows). Each section is shown or hidden on every call, so nothing from a
 * gear shown earlier stays visible. Last come the button handlers, which depend on bPreview, and
 * then the popup is activated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

using LitJson;

using UnityEngine.UI;


using UnityEngine.Events;

using System.Linq;

public partial class PopupMakingControl : MonoBehaviour
{
	/// <summary>
	/// Rebuilds every section of the popup from heroGear. With bPreview true the apply and shortcut
	/// buttons are hidden and the popup only displays data. The close button's listener is always
	/// rewired, whatever bPreview is.
	/// </summary>
	void OpenGearPopup (HeroGear heroGear, bool bPreview)
	{
		// Runs before any field is written, so whatever it sets up on the info popup is in place
		// when the sections below fill it.
		CreateInfoPopupEvent ();

		// m_SelectGear is set as soon as the popup opens. m_selectedGear, assigned in the button
		// handlers further down, changes only when the player acts.
		m_SelectGear = heroGear;

		// Scrolling list that holds the option sections; hierarchy paths must match these strings
		// exactly, or Find returns null and the later calls throw.
		Transform trnfContentsVertical = m_trnfRefinery.Find ("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		
		// Right-hand panel with the name, icon, requirement, base option and disassembly sections.
		Transform trnfRightDisplay = m_trnfRefinery.Find ("PopupInfo/ImageEquipmentInfo");
		
		// nIndex is reused as a slot counter by several sections and is reset before each one.
		int nIndex = 1;
		// One dictionary is cleared and refilled for each stat group (base, comparison, rare,
		// bless), so one loop shape can skip zero values everywhere.
		Dictionary<Attribute, float> dicValue = new Dictionary<Attribute, float> ();

		trnfRightDisplay.Find ("ItemName").GetComponent<Text> ().text = heroGear.ItemName;

		trnfRightDisplay.Find ("ItemName").GetComponent<Text> ().text = heroGear.ItemName;

		Transform trnfSection = trnfRightDisplay.Find ("Sections/ItemSection");

		// Frame sprite names use a two-digit grade, so grade 3 loads "grd_03" from the
		// gui_equipments bundle.
		trnfSection.Find ("Item/ImageFrame").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "grd_" +  heroGear.Grade.ToString ("D2"));

		// The equipment icon is chosen by GearId.
		trnfSection.Find ("Item/ImageEquipment").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "eqmt_" + heroGear.GearId.ToString () );


		// The option overlay uses the same two-digit grade naming as the frame, and appears only
		// on blessed gear.
		if (GetIsBlessed (heroGear)) {
			trnfSection.Find ("Item/ImageOption").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "opt_" + heroGear.Grade.ToString ("D2"));
			trnfSection.Find ("Item/ImageOption").gameObject.SetActive (true);
		}
		else {
			trnfSection.Find ("Item/ImageOption").gameObject.SetActive (false);
		}
        
		trnfSection.Find ("Item/ImageEquipment").gameObject.SetActive (true);
		// The ownership marker follows heroGear.Owned.
		trnfSection.Find ("Item/ImageBelong").gameObject.SetActive (heroGear.Owned);

		trnfSection.Find ("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();

		// Finds the static Gear entry for this id. When none is found, TextTier keeps whatever
		// text it already had.
		Gear gear = Config.instance.GearList.Find ( id => id.GearId == heroGear.GearId );
		if (gear != null) {
			// Ultimate gear formats its tier line without the Tier number. Other gear passes
			// color, Tier and grade name.
			if(gear.IsUltimateGear){
				trnfSection.Find ("TextTier").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			} else {
				trnfSection.Find ("TextTier").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}

		// Integer division groups type codes by hundreds, so GearType 105 gives 1 and shows the
		// hand and type-name rows, while 205 gives 2 and hides them.
		if (heroGear.GearType / 100 == 1) {
			trnfSection.Find ("TextHand").GetComponent<Text> ().text = heroGear.TwoHand ? Config.instance.Dic ["A03_TXT_206"] : Config.instance.Dic ["A03_TXT_205"];
			trnfSection.Find ("TextWeapon").GetComponent<Text> ().text = heroGear.GearTypeName;
			trnfSection.Find ("TextHand").gameObject.SetActive (true);
			trnfSection.Find ("TextWeapon").gameObject.SetActive (true);
			trnfSection.Find ("Image").gameObject.SetActive (true);
		} else {
			trnfSection.Find ("TextHand").gameObject.SetActive (false);
			trnfSection.Find ("TextWeapon").gameObject.SetActive (false);
			trnfSection.Find ("Image").gameObject.SetActive (false);
		}

		trnfSection = trnfRightDisplay.Find ("Sections/QualificationSection");

		// The job label is colored by whether the gear fits the character type; 1 and 8 are passed
		// straight to GetColor32.
		if (heroGear.CheckCharacterType) {
			trnfSection.Find ("TextJob").GetComponent<Text> ().color = GetColor32 (1);
			trnfSection.Find ("TextJob/Text").GetComponent<Text> ().color = GetColor32 (1);
		} else {
			trnfSection.Find ("TextJob").GetComponent<Text> ().color = GetColor32 (8);
			trnfSection.Find ("TextJob/Text").GetComponent<Text> ().color = GetColor32 (8);
		}
        
		trnfSection.Find ("TextJob/Text").GetComponent<Text> ().text = heroGear.CharacterName;
        
		// The level row is colored by comparing the required level with the selected character's
		// TotalLevel. The level text itself does not change.
		if(heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
		{
			trnfSection.Find ("TextLvl").GetComponent<Text> ().color = GetColor32(8);
			trnfSection.Find ("TextLvl/Text").GetComponent<Text> ().color = GetColor32(8);
		}else{
			trnfSection.Find ("TextLvl").GetComponent<Text> ().color = GetColor32(1);
			trnfSection.Find ("TextLvl/Text").GetComponent<Text> ().color = GetColor32(1);
		}

		trnfSection.Find ("TextLvl/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

        
		// Requirement rows: nIndex counts how many stat requirements have been written so far.
		// Both slots are hidden first, so unused ones stay hidden.
		nIndex = 0;
		trnfSection.Find ("TextStat1").gameObject.SetActive (false);
		trnfSection.Find ("TextStat2").gameObject.SetActive (false);
        
		// Each requirement is shown only when above zero. Its color string turns to FF0000 when
		// the character's own stat is lower. For example, required 50 with character strength 40
		// is shown in FF0000.
		if (heroGear.RequiredStrength > 0) {
			string strColor = "FFFFFF";

			if(heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
				strColor = "FF0000";

			// The first requirement shown goes to TextStat1. Any later one goes to TextStat2, so
			// with more than two requirements the last one written into TextStat2 is the one that
			// stays.
			if (nIndex == 0) {
				trnfSection.Find ("TextStat1").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Strength));				
				trnfSection.Find ("TextStat1/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredStrength);
				trnfSection.Find ("TextStat1").gameObject.SetActive (true);
			} else {
				trnfSection.Find ("TextStat2").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Strength));		
				trnfSection.Find ("TextStat2/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredStrength);				
				trnfSection.Find ("TextStat2").gameObject.SetActive (true);
			}
            
			nIndex++;
		}
        
		// Agility follows the same rule as strength, and the slot depends on whether strength was
		// already shown.
		if (heroGear.RequiredAgility > 0) {
			string strColor = "FFFFFF";

			if(heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
				strColor = "FF0000";

			if (nIndex == 0) {
													
				trnfSection.Find ("TextStat1").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Agility));									
				trnfSection.Find ("TextStat1/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredAgility);									
				trnfSection.Find ("TextStat1").gameObject.SetActive (true);				
			} else {

				trnfSection.Find ("TextStat2").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Agility));									
				trnfSection.Find ("TextStat2/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredAgility);							
				trnfSection.Find ("TextStat2").gameObject.SetActive (true);
			}
            
			nIndex++;
		}
        
		// Intelligence follows the same slot and color rule.
		if (heroGear.RequiredIntelligence > 0) {
			string strColor = "FFFFFF";

			if(heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
				strColor = "FF0000";

			if (nIndex == 0) {

				trnfSection.Find ("TextStat1").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Intelligence ));												

				trnfSection.Find ("TextStat1/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredIntelligence);
				trnfSection.Find ("TextStat1").gameObject.SetActive (true);				
			} else {

				trnfSection.Find ("TextStat2").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Intelligence ));												

				trnfSection.Find ("TextStat2/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredIntelligence);				
				trnfSection.Find ("TextStat2").gameObject.SetActive (true);
			}			
            
			nIndex++;
		}
        
		// Stamina is checked last and writes into TextStat1 or TextStat2 by the same nIndex test;
		// nothing reads nIndex after it in this section.
		if (heroGear.RequiredStamina > 0) {
			string strColor = "FFFFFF";
			if(heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
				strColor = "FF0000";

			if (nIndex == 0) {
                
				trnfSection.Find ("TextStat1").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Stamina));																

				trnfSection.Find ("TextStat1/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredStamina);				
				trnfSection.Find ("TextStat1").gameObject.SetActive (true);				
			} else {


				trnfSection.Find ("TextStat2").GetComponent<Text> ().text = string.Format ( Config.instance.Dic ["A03_TXT_278"], strColor, Config.instance.GetAttrName ((int)Attribute.Stamina));						

				trnfSection.Find ("TextStat2/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_211"], strColor, heroGear.RequiredStamina);				
				trnfSection.Find ("TextStat2").gameObject.SetActive (true);
			}
		}


		// Base option section: up to three positive base stats, written to TextOpt1 through
		// TextOpt3.
		trnfSection = trnfRightDisplay.Find ("Sections/OptionSection");

		// Slot names start at 1, so nIndex starts at 1 here.
		nIndex = 1;
        
		dicValue.Clear ();
		dicValue.Add(Attribute.Strength,  heroGear.Strength);
		dicValue.Add(Attribute.Agility,  heroGear.Agility);
		dicValue.Add(Attribute.Intelligence,  heroGear.Intelligence);
		dicValue.Add(Attribute.Stamina,  heroGear.Stamina);
		dicValue.Add(Attribute.MaxHp,  heroGear.MaxHp);
		dicValue.Add(Attribute.MaxMp,  heroGear.MaxMp);
		dicValue.Add(Attribute.PhysicalOffense,  heroGear.PhysicalOffense);
		dicValue.Add(Attribute.MagicalOffense,  heroGear.MagicalOffense);
		dicValue.Add(Attribute.PhysicalDefense,  heroGear.PhysicalDefense);
		dicValue.Add(Attribute.MagicalDefense,  heroGear.MagicalDefense);
		dicValue.Add(Attribute.Accuracy,  heroGear.Accuracy);
		dicValue.Add(Attribute.Dodge,  heroGear.Dodge);
		dicValue.Add(Attribute.Critical,  heroGear.Critical);
		dicValue.Add(Attribute.Block,  heroGear.Block);
		dicValue.Add(Attribute.AttackSpeed,  heroGear.AttackSpeed);
		dicValue.Add(Attribute.MoveSpeed,  heroGear.MoveSpeed);
		dicValue.Add(Attribute.PhysicalOffenseAmp,  heroGear.PhysicalOffenseAmp);
		dicValue.Add(Attribute.MagicalOffenseAmp,  heroGear.MagicalOffenseAmp);
		dicValue.Add(Attribute.PhysicalDefenseAmp,  heroGear.PhysicalDefenseAmp);
		dicValue.Add(Attribute.MagicalDefenseAmp,  heroGear.MagicalDefenseAmp);
		dicValue.Add(Attribute.HpAmp,  heroGear.HpAmp);

		// Hides TextOpt1 to TextOpt3 first, so only rows filled below are visible.
		for (int j = 1; j < 4; j++) {
			trnfSection.Find ("TextOpt" + j).gameObject.SetActive (false);
		}		
        
		// Zero or negative stats are skipped. After the third row is filled nIndex reaches 4 and
		// the loop stops, so no more than three rows are used. Which three depends on the
		// dictionary's enumeration order.
		foreach (KeyValuePair<Attribute,float> item in dicValue) {
            
			if (item.Value > 0) {
				AssembleInfoOpt (trnfSection.Find ("TextOpt" + nIndex), (int)item.Key, item.Value);
				trnfSection.Find ("TextOpt" + nIndex).gameObject.SetActive (true);
				nIndex++;
				if (nIndex >= 4)
					break;
			}
		}


		// For ultimate gear the option heading also shows the value from
		// GetUltimateNormalEnchantRate, formatted into a second localized string.
		if (heroGear.Gear.IsUltimateGear) {
			trnfSection.Find ("TextOption").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_056"] + " " + string.Format (Config.instance.Dic ["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate ());
        } else {
			trnfSection.Find ("TextOption").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_056"];
        }
        
		trnfSection = trnfRightDisplay.Find ("Sections/DisassembleSection");
        
		// The disassembly reward uses a grouped format, so 1234567 shows as "1,234,567" and 0
		// still shows as "0".
		trnfSection.Find ("TextDisassemble/Text").GetComponent<Text> ().text = heroGear.MagicPowderCount.ToString ("#,###,##0");

		// The currently worn item is the one in the character's equipped list whose SlotId matches
		// this gear's EquippedSlotId. If there is none, wearGear stays null and the comparison
		// section is hidden.
		HeroGear wearGear = null;
		if(Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find (equipped => equipped.SlotId == heroGear.EquippedSlotId ) != null){

			wearGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find (equipped => equipped.SlotId == heroGear.EquippedSlotId ).HeroGear;

		}

		// Each entry is this gear's total minus the worn gear's total. A positive difference means
		// the shown gear is higher.
		if(wearGear != null){
			dicValue.Clear ();
			dicValue.Add(Attribute.Strength, heroGear.TotalStrength - wearGear.TotalStrength);
			dicValue.Add(Attribute.Agility, heroGear.TotalAgility - wearGear.TotalAgility);
			dicValue.Add(Attribute.Intelligence, heroGear.TotalIntelligence - wearGear.TotalIntelligence);
			dicValue.Add(Attribute.Stamina, heroGear.TotalStamina - wearGear.TotalStamina);
			dicValue.Add(Attribute.MaxHp, heroGear.TotalMaxHp - wearGear.TotalMaxHp);
			dicValue.Add(Attribute.MaxMp, heroGear.TotalMaxMp - wearGear.TotalMaxMp);
			dicValue.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - wearGear.TotalPhysicalOffense);
			dicValue.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - wearGear.TotalMagicalOffense);
			dicValue.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - wearGear.TotalPhysicalDefense);
			dicValue.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - wearGear.TotalMagicalDefense);
			dicValue.Add(Attribute.Accuracy, heroGear.TotalAccuracy - wearGear.TotalAccuracy);
			dicValue.Add(Attribute.Dodge, heroGear.TotalDodge - wearGear.TotalDodge);
			dicValue.Add(Attribute.Critical, heroGear.TotalCritical - wearGear.TotalCritical);
			dicValue.Add(Attribute.Block, heroGear.TotalBlock - wearGear.TotalBlock);
			dicValue.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - wearGear.TotalAttackSpeed);
			dicValue.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - wearGear.TotalMoveSpeed);
			// Amp totals are multiplied by 10000 before display, so a difference of 0.015 is
			// passed on as 150.
			dicValue.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - wearGear.TotalPhysicalOffenseAmp) * 10000);
			dicValue.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - wearGear.TotalMagicalOffenseAmp) * 10000);
			dicValue.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - wearGear.TotalHpAmp) * 10000);
			dicValue.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - wearGear.TotalMpAmp) * 10000);
			dicValue.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - wearGear.TotalHpPerSecond);
			dicValue.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - wearGear.TotalMpPerSecond);
			dicValue.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - wearGear.TotalHpPerHit);
			dicValue.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - wearGear.TotalMpPerHit);
			dicValue.Add(Attribute.AddDamage, heroGear.TotalAddDamage - wearGear.TotalAddDamage);
			dicValue.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - wearGear.TotalDamageReduction);
			dicValue.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - wearGear.TotalOptDamageReflex);
			dicValue.Add(Attribute.AllStat, heroGear.TotalAllStat - wearGear.TotalAllStat);

			// Zero differences are skipped. Positive and negative differences are passed to
			// CreateInfoOpt with 6 and 8, so gains and losses go through separately.
			foreach (KeyValuePair<Attribute,float> item in dicValue) {
				if (item.Value > 0) {
					CreateInfoOpt (trnfContentsVertical.Find ("TextOptionChange"), (int)item.Key, item.Value, 6);
				} else if (item.Value < 0) {
					CreateInfoOpt (trnfContentsVertical.Find ("TextOptionChange"), (int)item.Key, item.Value, 8);
				}
			}
			trnfContentsVertical.Find ("TextOptionChange").gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit1").gameObject.SetActive (true);
		}
		else{
			trnfContentsVertical.Find ("TextOptionChange").gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit1").gameObject.SetActive (false);
		}

		// Rare options are filled only for grades above 1. At grade 1 the section just shows its
		// TextNo row.
		if (heroGear.Grade > 1) {

			nIndex = 0;

			dicValue.Clear ();
			dicValue.Add(Attribute.Strength, heroGear.OptStrength );
			dicValue.Add(Attribute.Agility, heroGear.OptAgility );
			dicValue.Add(Attribute.Intelligence, heroGear.OptIntelligence );
			dicValue.Add(Attribute.Stamina, heroGear.OptStamina );
			dicValue.Add(Attribute.MaxHp, heroGear.OptMaxHp );
			dicValue.Add(Attribute.MaxMp, heroGear.OptMaxMp );
			dicValue.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense );
			dicValue.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense );
			dicValue.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense );
			dicValue.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense );
			dicValue.Add(Attribute.Accuracy, heroGear.OptAccuracy );
			dicValue.Add(Attribute.Dodge, heroGear.OptDodge );
			dicValue.Add(Attribute.Critical, heroGear.OptCritical );
			dicValue.Add(Attribute.Block, heroGear.OptBlock );
			dicValue.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed );
			dicValue.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed );
			dicValue.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp );
			dicValue.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp );
			dicValue.Add(Attribute.HpAmp, heroGear.OptHpAmp );
			dicValue.Add(Attribute.MpAmp, heroGear.OptMpAmp );
			dicValue.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond );
			dicValue.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond );
			dicValue.Add(Attribute.HpPerHit, heroGear.OptHpPerHit );
			dicValue.Add(Attribute.MpPerHit, heroGear.OptMpPerHit );
			dicValue.Add(Attribute.AddDamage, heroGear.OptAddDamage );
			dicValue.Add(Attribute.DamageReduction, heroGear.OptDamageReduction );
			dicValue.Add(Attribute.DamageReflex, heroGear.OptDamageReflex );
			dicValue.Add(Attribute.AllStat, heroGear.OptAllStat );

			// nIndex counts the positive rare options so that TextNo can be shown when there are
			// none.
			foreach (KeyValuePair<Attribute,float> item in dicValue) {
				if (item.Value > 0) {
					CreateInfoOpt(trnfContentsVertical.Find("TextOptionRare"), (int)item.Key, item.Value);
					nIndex++;
				}
			}			
            
			// TextNo is hidden when at least one rare option was written and shown otherwise.
			if (nIndex > 0)
				trnfContentsVertical.Find ("TextOptionRare/TextNo").gameObject.SetActive (false);
            
			else
				trnfContentsVertical.Find ("TextOptionRare/TextNo").gameObject.SetActive (true);
            
		} else {
			trnfContentsVertical.Find ("TextOptionRare/TextNo").gameObject.SetActive (true);
		}


        
        
		// Attribute enchant section: its visibility, and that of ImageSplit2, follows
		// attrEnchantEnabled.
		trnfSection = trnfContentsVertical.Find ("TextOptionAttr");
        
		if (heroGear.attrEnchantEnabled) {

			// The grade table entry supplies the maximum enchant level shown next to the current
			// AttrEnchantLevel.
			Grade grade = Config.instance.GradeList.Find (a => a.GradeId == heroGear.Grade);
			int MaxGearAttrEnchantLevel = grade.MaxGearAttrEnchantLevel;

			trnfSection.GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_138"], heroGear.AttrEnchantLevel, MaxGearAttrEnchantLevel );
            
			trnfSection.Find ("TextNo/Text").GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_179"];
			trnfSection.gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit2").gameObject.SetActive (true);
            
			// At level 0 only the TextNo row is visible and both attribute rows are hidden.
			if (heroGear.AttrEnchantLevel == 0) {
				trnfSection.Find ("TextNo").gameObject.SetActive (true);               
				for (int i = 0; i < 2; i++) {
					trnfSection.Find ("TextAttr" + i).gameObject.SetActive (false);
				}
			} else {
				trnfSection.Find ("TextNo").gameObject.SetActive (false);
                
				// At most two enchant attributes are shown, in TextAttr0 and TextAttr1. Rows past
				// the list length are hidden.
				List<GearAttrEnchantLevelAttr> listAttr = heroGear.GetGearAttrEnchantLevelAttrList ();
                
				for (int i = 0; i < 2; i++) {
					if (i < listAttr.Count) {
						Transform trnfText = trnfSection.Find ("TextAttr" + i);
						trnfText.gameObject.SetActive (true);
                        
						trnfText.GetComponent<Text> ().text = Config.instance.GetAttrName (listAttr [i].AttrId);
						// The element icon comes from the gear type's enchant material id modulo
						// 100. For example, 40103 % 100 gives 3 and loads "elem_3".
						trnfText.Find ("Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "elem_" + (Config.instance.GearTypeList.Find (a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100));
						trnfText.Find ("Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_207"], Config.instance.FormatAttributeValue (listAttr [i].AttrId, listAttr [i].Value));
                        
					} else {
						trnfSection.Find ("TextAttr" + i).gameObject.SetActive (false);
					}
				}
			}
		} else {
			trnfSection.gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit2").gameObject.SetActive (false);
		}
        
        
		// Rune section: shown only when both the hero gear and its grade allow rune enchanting.
		trnfSection = trnfContentsVertical.Find ("TextOptionPiercing");

		// grade1 is kept because the same rune condition is checked again when the piercing button
		// is wired.
		Grade grade1 = Config.instance.GradeList.Find (a => a.GradeId == heroGear.Grade);

		if (heroGear.RuneEnchantEnabled && grade1.RuneEnchantEnabled) {
			trnfSection.gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit3").gameObject.SetActive (true);

			trnfSection.GetComponent<Text> ().text = Config.instance.Dic ["A03_TXT_401"];            

			// The rune slots come from the gear type's rune table, not from the runes already on
			// the hero gear, so empty slots are listed too.
			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll (a => a.GearType == heroGear.GearType);

			trnfContentsVertical.Find ("ImageSplit3").gameObject.SetActive (true);
			trnfSection.gameObject.SetActive (true);

			// Hides TextP rows from the slot count upward until a name no longer exists. With 2
			// runes, TextP2, TextP3 and so on are hidden.
			for (int i = listRune.Count; trnfSection.Find ("TextP" + i) != null; i++) {
				trnfSection.Find ("TextP" + i).gameObject.SetActive (false);
			}

			// Each TextP row for i below the slot count must exist in the hierarchy, because the
			// row is used without a null check.
			for (int i = 0; i < listRune.Count; i++) {				
				
				Transform trnfText = trnfSection.Find ("TextP" + i);
				trnfText.gameObject.SetActive (true);

				// A rune the gear already has shows its own attribute and value, and its icon uses
				// the rune's material id modulo 100.
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find (a => a.RuneId == listRune [i].RuneId);

				if (heroGearRune != null) {

					trnfText.GetComponent<Text> ().text = Config.instance.GetAttrName (heroGearRune.AttrId);

					GearRune gearRune1 = Config.instance.GearRuneList.Find (a => a.RuneId == heroGearRune.RuneId);
					trnfText.Find ("Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "socket_" + (gearRune1.MaterialItemId % 100));
					trnfText.Find ("Text").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (heroGearRune.AttrId, heroGearRune.Value);

					// The max value row comes from the setting that matches gear id, grade and
					// rune id. When no setting matches, or its MaxValue is zero or less, the
					// A05_TXT_236 text is shown instead.
					GearRuneEnchantSetting grModel = Config.instance.GearRuneEnchantSettingList.Find (a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId );

					if (grModel != null) {					
						trnfText.Find ("TextMax").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_398"], Config.instance.FormatAttributeValue (heroGearRune.AttrId, grModel.MaxValue));							
						if(grModel.MaxValue <= 0f){
							trnfText.Find ("TextMax").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_236"];
						}							
					} else {					
						trnfText.Find ("TextMax").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_236"];
					}

				} else {

					// A slot with no rune yet shows the table rune's attribute and icon with a
					// value of "0", and uses the same max-value rule.
					GearRune gearRune1 = Config.instance.GearRuneList.Find (a => a.RuneId == listRune [i].RuneId);

					trnfText.GetComponent<Text> ().text = Config.instance.GetAttrName (gearRune1.AttrId);

					trnfText.Find ("Image").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_equipments", "socket_" + (gearRune1.MaterialItemId % 100));
					trnfText.Find ("Text").GetComponent<Text> ().text = "0";

					GearRuneEnchantSetting grModel = Config.instance.GearRuneEnchantSettingList.Find (a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId );

					if (grModel != null) {					
						trnfText.Find ("TextMax").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_398"], Config.instance.FormatAttributeValue (gearRune1.AttrId, grModel.MaxValue));
						if(grModel.MaxValue <= 0f){
							trnfText.Find ("TextMax").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_236"];
						}
					} else {					
						trnfText.Find ("TextMax").GetComponent<Text> ().text = Config.instance.Dic ["A05_TXT_236"];
					}
				}
			}
            
		} else {
			trnfSection.gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit3").gameObject.SetActive (false);
		}


		// The bless stats (four base stats and critical) are collected even for unblessed gear,
		// but are used only when GetIsBlessed is true.
		dicValue.Clear ();
		dicValue.Add(Attribute.Strength, heroGear.BlessStrength );
		dicValue.Add(Attribute.Agility, heroGear.BlessAgility );
		dicValue.Add(Attribute.Intelligence, heroGear.BlessIntelligence );
		dicValue.Add(Attribute.Stamina, heroGear.BlessStamina );
		dicValue.Add(Attribute.Critical, heroGear.BlessCritical );



		// Each positive bless stat is passed to AssembleInfoOpt on the same TextBless target.
		if (GetIsBlessed (heroGear)) {			
			
			foreach (KeyValuePair<Attribute,float> item in dicValue) {
				if (item.Value > 0) {
					AssembleInfoOpt (trnfContentsVertical.Find ("TextOptionBless/TextBless"), (int)item.Key, item.Value);
				}							
			}
			trnfContentsVertical.Find ("TextOptionBless").gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit4").gameObject.SetActive (true);
		} else {
			trnfContentsVertical.Find ("TextOptionBless").gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit4").gameObject.SetActive (false);
		}

        


		// Ultimate option section: shows awake-level attributes of Type 4 for this gear at its
		// current AwakeningLevel.
		Transform trnfUltimate = trnfContentsVertical.Find("TextOptionUltimate");

		// Listeners are cleared before adding, so opening the popup again does not stack duplicate
		// handlers on the button.
		trnfUltimate.Find ("Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
		
		trnfUltimate.Find ("Button").GetComponent<Button> ().onClick.AddListener (() => {
			OnGoUltimateRefinery(22);	
		});

		List<UltimateAwakeLevelAttr> listUltimate = Config.instance.UltimateAwakeLevelAttrList.FindAll (
			                                            level => level.GearId == heroGear.GearId &&
			                                            level.AwakeLevel == heroGear.AwakeningLevel &&
			                                            level.Type == 4);
		                                    
		// Hidden for non-ultimate gear or when no Type 4 entries exist at this awakening level.
		if (!heroGear.Gear.IsUltimateGear || listUltimate==null || listUltimate.Count == 0) {
			trnfUltimate.gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit5").gameObject.SetActive (false);
		} else {
			trnfUltimate.gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit5").gameObject.SetActive (true);
			// The button is hidden here and turned back on after all children are reset below. The
			// final state is visible.
			trnfUltimate.Find ("Button").gameObject.SetActive (false);

			if (heroGear.AwakeningLevel > 0) {			
				// Above awakening level 0 a level prefix is put before the section title; at level
				// 0 only the title is shown.
				trnfUltimate.GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A03_TXT_449"],	heroGear.AwakeningLevel) + Config.instance.Dic ["A03_TXT_450"];
			}else {				
				trnfUltimate.GetComponent<Text> ().text=  Config.instance.Dic ["A03_TXT_450"];
			}

			// Sorting by ascending AttrId keeps rows in a fixed order whatever order the table
			// returned.
			listUltimate.Sort (
				delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if (a.AttrId > b.AttrId) return 1;
				else if (a.AttrId < b.AttrId) return -1;
				return 0;
				}
			);

			// All children, the button included, are hidden first, so rows from an earlier gear
			// with more entries are not left visible.
			for (int i = 0; i < trnfUltimate.childCount; i++) {
				trnfUltimate.GetChild (i).gameObject.SetActive (false);
			}
			trnfUltimate.Find ("Button").gameObject.SetActive (true);
			// Entries map to child positions, so the i-th sorted attribute is written into child i
			// of the section. Child order in the hierarchy decides which object gets each row.
			for (int i = 0; i < listUltimate.Count; i++) {
				Transform trnfT = trnfUltimate.GetChild (i);
				if (trnfT == null) {
					continue;
				}
				trnfT.gameObject.SetActive (true);
				trnfT.GetComponent<Text> ().text =  Config.instance.GetAttrName (listUltimate [i].AttrId);
				trnfT.Find ("Text").GetComponent<Text> ().text = Config.instance.GetAttrName (listUltimate [i].AttrId);
				// The current value comes from GetUltimateOption, and the max from the table row's
				// AttrMaxValue.
				trnfT.Find ("Text").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (listUltimate [i].AttrId, heroGear.GetUltimateOption(listUltimate [i].AttrId));
				trnfT.Find ("TextMax").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_398"], Config.instance.FormatAttributeValue (listUltimate [i].AttrId, listUltimate [i].AttrMaxValue));
			}
		}

		//젬 옵션
		Transform trnfJemol = trnfContentsVertical.Find("TextOptionGem");

		trnfJemol.Find ("Button").GetComponent<Button> ().onClick.RemoveAllListeners ();

		// The gem button passes 23, while the ultimate button passes 22.
		trnfJemol.Find ("Button").GetComponent<Button> ().onClick.AddListener (() => {
			OnGoUltimateRefinery(23);	
		});

		// Gem options use Type 5 entries for the same gear id and awakening level and reuse the
		// listUltimate variable.
		listUltimate = Config.instance.UltimateAwakeLevelAttrList.FindAll (
			level => level.GearId == heroGear.GearId &&
			level.AwakeLevel == heroGear.AwakeningLevel &&
			level.Type == 5);

		// Hidden for non-ultimate gear or when there are no Type 5 entries, together with
		// ImageSplit6.
		if (!heroGear.Gear.IsUltimateGear || listUltimate==null || listUltimate.Count == 0) {
			trnfJemol.gameObject.SetActive (false);
			trnfContentsVertical.Find ("ImageSplit6").gameObject.SetActive (false);
		} else {
			trnfJemol.gameObject.SetActive (true);
			trnfContentsVertical.Find ("ImageSplit6").gameObject.SetActive (true);
			
			if (heroGear.AwakeningLevel > 0) {			
				trnfJemol.GetComponent<Text> ().text = string.Format(Config.instance.Dic ["A03_TXT_449"],	heroGear.AwakeningLevel) + Config.instance.Dic ["A03_TXT_451"];
			}else {				
				trnfJemol.GetComponent<Text> ().text=  Config.instance.Dic ["A03_TXT_451"];
			}

			// Gem rows are sorted by ascending AttrId, as the ultimate rows are.
			listUltimate.Sort (
				delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if (a.AttrId > b.AttrId) return 1;
				else if (a.AttrId < b.AttrId) return -1;
				return 0;
				}
			);
            
			// Gem rows are looked up by name as TextP0, TextP1, and so on. Rows past the current
			// gem count are hidden, so rows left over from an earlier gear do not show.
			for (int i = listUltimate.Count; trnfJemol.Find ("TextP" + i) != null; i++) {
				trnfJemol.Find ("TextP" + i).gameObject.SetActive (false);
			}
			for (int i = 0; i < listUltimate.Count; i++) {
				Transform trnfT = trnfJemol.Find ("TextP" + i);
				trnfT.gameObject.SetActive (true);
				trnfT.GetComponent<Text> ().text =  Config.instance.GetAttrName (listUltimate [i].AttrId);
				// The current gem value comes from GetGemOption. Each TextP row up to the entry
				// count must exist.
				trnfT.Find ("Text").GetComponent<Text> ().text = Config.instance.FormatAttributeValue (listUltimate [i].AttrId, heroGear.GetGemOption(listUltimate [i].AttrId));
				trnfT.Find ("TextMax").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A03_TXT_398"], Config.instance.FormatAttributeValue (listUltimate [i].AttrId, listUltimate [i].AttrMaxValue));
			}
		}




		// Buttons that act on the gear are wired only when not in preview mode.
		if (!bPreview) {
			trnfRightDisplay.Find ("Buttons/ButtonApply").GetComponent<Button> ().onClick.RemoveAllListeners ();
			// Applying stores the gear in m_selectedGear, then calls ActivateTabEvent, then closes
			// PopupInfo. The lambda captures heroGear, so the gear passed to this call is the one
			// applied.
			trnfRightDisplay.Find ("Buttons/ButtonApply").GetComponent<Button> ().onClick.AddListener (() => {				
				m_selectedGear = heroGear;
				ActivateTabEvent ();
				CloseGearPopup (m_trnfRefinery.Find ("PopupInfo"));	
			});		
			InsertSoundEvent(trnfRightDisplay.Find ("Buttons/ButtonApply") ,1);			
			trnfRightDisplay.Find ("Buttons/ButtonApply").gameObject.SetActive (true);

			// The rare-option shortcut is offered only below grade 5. It closes the popup, then
			// opens refinery detail 22 for this gear's AccountHeroGearId.
			if (heroGear.Grade < 5) {
				trnfContentsVertical.Find ("TextOptionRare/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
				trnfContentsVertical.Find ("TextOptionRare/Button").GetComponent<Button> ().onClick.AddListener (() => {
					CloseGearPopup (m_trnfRefinery.Find ("PopupInfo"));				
					ShortCutRefineryDetailEvent (22, heroGear.AccountHeroGearId);
				});	
				InsertSoundEvent(trnfContentsVertical.Find ("TextOptionRare/Button") ,1);
				trnfContentsVertical.Find ("TextOptionRare/Button").gameObject.SetActive (true);
			} else {
				trnfContentsVertical.Find ("TextOptionRare/Button").gameObject.SetActive (false);
			}

			// The attribute enchant shortcut appears only while AttrEnchantLevel is below the
			// gear's MaxGearAttrEnchantLevel, and opens refinery detail 12.
			if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel){
				trnfContentsVertical.Find ("TextOptionAttr/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
				trnfContentsVertical.Find ("TextOptionAttr/Button").GetComponent<Button> ().onClick.AddListener (() => {
					CloseGearPopup (m_trnfRefinery.Find ("PopupInfo"));				
					ShortCutRefineryDetailEvent (12, heroGear.AccountHeroGearId);
				});
				InsertSoundEvent(trnfContentsVertical.Find ("TextOptionAttr/Button"),1);
				trnfContentsVertical.Find ("TextOptionAttr/Button").gameObject.SetActive (true);
			} else {
				trnfContentsVertical.Find ("TextOptionAttr/Button").gameObject.SetActive (false);
			}
			// Uses the same condition as the rune section. Its handler sets m_selectedGear and
			// ShortCutMountRune(true) before ActivateTabEvent, then closes the popup.
			if (heroGear.RuneEnchantEnabled && grade1.RuneEnchantEnabled) {
				trnfContentsVertical.Find ("TextOptionPiercing/Button").GetComponent<Button> ().onClick.RemoveAllListeners ();
				trnfContentsVertical.Find ("TextOptionPiercing/Button").GetComponent<Button> ().onClick.AddListener (() => {
					m_selectedGear = heroGear;
					ShortCutMountRune (true);
					ActivateTabEvent ();	
					CloseGearPopup (m_trnfRefinery.Find ("PopupInfo"));				
				});
				InsertSoundEvent(trnfContentsVertical.Find ("TextOptionPiercing/Button") ,1);
				trnfContentsVertical.Find ("TextOptionPiercing/Button").gameObject.SetActive (true);
			} else {
				trnfContentsVertical.Find ("TextOptionPiercing/Button").gameObject.SetActive (false);
			}
		}
		else {
			// Preview mode hides the apply button and the three shortcut buttons, and leaves their
			// old listeners in place.
			trnfRightDisplay.Find ("Buttons/ButtonApply").gameObject.SetActive (false);
			trnfContentsVertical.Find ("TextOptionRare/Button").gameObject.SetActive (false);
			trnfContentsVertical.Find ("TextOptionAttr/Button").gameObject.SetActive (false);
			trnfContentsVertical.Find ("TextOptionPiercing/Button").gameObject.SetActive (false);
		}

		// The popup and both of its panels are activated only after all content has been filled.
		m_trnfRefinery.Find ("PopupInfo").gameObject.SetActive (true);
		m_trnfRefinery.Find ("PopupInfo/ImageEquipmentOptions").gameObject.SetActive (true);
		m_trnfRefinery.Find ("PopupInfo/ImageEquipmentInfo").gameObject.SetActive (true);

		// trnfRightDisplay's parent is PopupInfo, so the close button closes the same object the
		// other handlers close.
		trnfRightDisplay.Find ("ButtonClose").GetComponent<Button> ().onClick.RemoveAllListeners ();	
		trnfRightDisplay.Find ("ButtonClose").GetComponent<Button> ().onClick.AddListener (() => {
			CloseGearPopup (trnfRightDisplay.parent);
		});	
		InsertSoundEvent (trnfRightDisplay.Find ("ButtonClose"), 1); 
	}
}

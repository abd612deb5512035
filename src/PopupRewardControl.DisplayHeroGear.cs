/*
 * Fills a gear detail panel under m_trnfEqmtInfo with one HeroGear's name, power, tier,
 * requirements, base stats and a series of option sections. It does this by finding child
 * Transforms by path and writing their Text, Image sprite and active state. Static data comes from
 * Config.instance lists and its Dic text table. Requirement colours are judged against m_character
 * and Config.instance.SelectedPlayCharacter. When bInven is true, the gear is also compared stat
 * by stat with what the character has equipped in the same slot. Most sections reset or hide their
 * rows before filling them, so the panel can be reused across calls; the hierarchy must contain
 * every path looked up here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour {
	/// <summary>
	/// Nothing is returned: the result is the state of the Transforms under m_trnfEqmtInfo. bInven
	/// is forwarded to DisplayHeroGearImage and also decides whether the comparison with the
	/// equipped gear is built.
	/// </summary>
	private void DisplayHeroGear(HeroGear heroGear, bool bInven)
	{
		// DisplayPopupEquipmentInfo runs before any child of m_trnfEqmtInfo is looked up. The
		// lines after it switch the panel to the equipment layout by hiding ImageItemInfo and
		// showing the equipment and options images.
		this.DisplayPopupEquipmentInfo();
		Transform trnfEquipmentInfo = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform trnfItemInfo = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform trnfEquipmentOptions = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		trnfItemInfo.gameObject.SetActive(false);
		trnfEquipmentInfo.gameObject.SetActive(true);
		trnfEquipmentOptions.gameObject.SetActive(true);
		trnfEquipmentInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
		// The "#,##0" pattern groups thousands and drops decimals, so 1234567 shows as "1,234,567"
		// and 0 shows as "0".
		trnfEquipmentInfo.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");
		// The static Gear entry is matched by GearId only to pick the tier format. Ultimate gear
		// uses A03_TXT_448 with colour and grade; other gear uses A03_TXT_051 with colour, tier
		// and grade. If no entry matches, Find returns null and the tier text keeps whatever it
		// showed before.
		Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);
		if (gear != null)
		{
			if (gear.IsUltimateGear)
			{
				trnfEquipmentInfo.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnfEquipmentInfo.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}
		// GearType values below 200 turn on the hand, image and weapon rows, and pick A03_TXT_206
		// for TwoHand gear or A03_TXT_205 otherwise. For 200 and above all three rows are hidden.
		// The weapon row's text is only written at the very end of the method.
		if (heroGear.GearType < 200)
		{
			trnfEquipmentInfo.Find("Item/TextHand").gameObject.SetActive(true);
			trnfEquipmentInfo.Find("Item/Image").gameObject.SetActive(true);
			trnfEquipmentInfo.Find("Item/TextWeapon").gameObject.SetActive(true);
			if (heroGear.TwoHand)
			{
				trnfEquipmentInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
			}
			else
			{
				trnfEquipmentInfo.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
			}
		}
		else
		{
			trnfEquipmentInfo.Find("Item/TextHand").gameObject.SetActive(false);
			trnfEquipmentInfo.Find("Item/Image").gameObject.SetActive(false);
			trnfEquipmentInfo.Find("Item/TextWeapon").gameObject.SetActive(false);
		}
		// Both branches call DisplayHeroGearImage on the same Item node; they differ only in the
		// flag passed as the third argument.
		if (bInven)
		{
			this.DisplayHeroGearImage(trnfEquipmentInfo.Find("Item"), heroGear, true);
		}
		else
		{
			this.DisplayHeroGearImage(trnfEquipmentInfo.Find("Item"), heroGear, false);
		}
		// An unmet requirement wraps both the label and its value in the A03_TXT_211 format
		// together with colorUnmet. A met requirement writes the plain texts.
		string colorUnmet = "FF0000";
		Transform trnfOptionSection = trnfEquipmentInfo.Find("TextOptionCnd");
		if (heroGear.CheckCharacterType)
		{
			trnfOptionSection.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
			trnfOptionSection.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
		}
		else
		{
			trnfOptionSection.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorUnmet, Config.instance.Dic["A03_TXT_057"]);
			trnfOptionSection.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorUnmet, heroGear.CharacterName);
		}
		// The level requirement counts as met when RequiredHeroLevel is at most
		// m_character.TotalLevel, so a requirement of 30 against a level of 30 shows plain text.
		// The stat rows below compare against Config.instance.SelectedPlayCharacter instead of
		// m_character.
		if (heroGear.RequiredHeroLevel <= this.m_character.TotalLevel)
		{
			trnfOptionSection.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
			trnfOptionSection.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
		}
		else
		{
			trnfOptionSection.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorUnmet, Config.instance.Dic["A03_TXT_058"]);
			trnfOptionSection.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], colorUnmet, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
		}
		// Both stat requirement rows start hidden. Only positive requirements are shown, filling
		// TextStat1 first and then TextStat2. nStatRowCount counts the rows filled so far.
		trnfOptionSection.Find("TextStat1").gameObject.SetActive(false);
		trnfOptionSection.Find("TextStat2").gameObject.SetActive(false);
		int nStatRowCount = 0;
		// Each stat check uses the same pattern. The colour argument starts as FFFFFF and switches
		// to FF0000 only when the requirement is strictly greater than the character's value, so
		// required 50 against 50 keeps FFFFFF. Strength, agility, intelligence and stamina are
		// paired with attribute ids 1, 2, 3 and 4.
		if (heroGear.RequiredStrength > 0)
		{
			string arg = "FFFFFF";
			if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
			{
				arg = "FF0000";
			}
			// There are only two rows. Once one is filled, every later positive requirement writes
			// to TextStat2, so with three positive requirements the last one processed is what
			// TextStat2 ends up showing.
			if (nStatRowCount == 0)
			{
				trnfOptionSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
				trnfOptionSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
				trnfOptionSection.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
				trnfOptionSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
				trnfOptionSection.Find("TextStat2").gameObject.SetActive(true);
			}
			nStatRowCount++;
		}
		if (heroGear.RequiredAgility > 0)
		{
			string arg2 = "FFFFFF";
			if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
			{
				arg2 = "FF0000";
			}
			if (nStatRowCount == 0)
			{
				trnfOptionSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
				trnfOptionSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
				trnfOptionSection.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
				trnfOptionSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
				trnfOptionSection.Find("TextStat2").gameObject.SetActive(true);
			}
			nStatRowCount++;
		}
		if (heroGear.RequiredIntelligence > 0)
		{
			string arg3 = "FFFFFF";
			if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
			{
				arg3 = "FF0000";
			}
			if (nStatRowCount == 0)
			{
				trnfOptionSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
				trnfOptionSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
				trnfOptionSection.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
				trnfOptionSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
				trnfOptionSection.Find("TextStat2").gameObject.SetActive(true);
			}
			nStatRowCount++;
		}
		if (heroGear.RequiredStamina > 0)
		{
			string arg4 = "FFFFFF";
			if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
			{
				arg4 = "FF0000";
			}
			if (nStatRowCount == 0)
			{
				trnfOptionSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
				trnfOptionSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
				trnfOptionSection.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
				trnfOptionSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
				trnfOptionSection.Find("TextStat2").gameObject.SetActive(true);
			}
		}
		// The same local is reused to point at the TextOption section, which lists the gear's base
		// stats.
		trnfOptionSection = trnfEquipmentInfo.Find("TextOption");
		// Every TextOptN row from TextOpt1 up is reset before the base stats are placed. nOptRowNo is
		// the 1-based name suffix of the next free row.
		for (int i = 0; trnfOptionSection.Find("TextOpt" + (i + 1)) != null; i++)
		{
			trnfOptionSection.Find("TextOpt" + (i + 1)).gameObject.SetActive(false);
		}
		// Base stats are placed in a fixed order: strength, agility, stamina, intelligence, HP,
		// MP, offences, defences, accuracy, dodge, critical, block, speeds, then amps. Each
		// positive value takes the next row and zero or negative values take none. For Strength 12
		// and Critical 3, TextOpt1 gets attribute 1 and TextOpt2 gets attribute 13. The section
		// needs a row for every positive stat.
		int nOptRowNo = 1;
		if (heroGear.Strength > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(1);
			// The value label is the "Text" child of the current row, so the path is "TextOpt" +
			// number + "/Text", using nOptRowNo before the increment below.
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));
			nOptRowNo++;
		}
		if (heroGear.Agility > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(2);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
			nOptRowNo++;
		}
		if (heroGear.Stamina > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(4);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
			nOptRowNo++;
		}
		if (heroGear.Intelligence > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(3);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
			nOptRowNo++;
		}
		if (heroGear.MaxHp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(5);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));
			nOptRowNo++;
		}
		if (heroGear.MaxMp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(6);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));
			nOptRowNo++;
		}
		if (heroGear.PhysicalOffense > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(7);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));
			nOptRowNo++;
		}
		if (heroGear.MagicalOffense > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(8);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));
			nOptRowNo++;
		}
		if (heroGear.PhysicalDefense > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(9);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));
			nOptRowNo++;
		}
		if (heroGear.MagicalDefense > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(10);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));
			nOptRowNo++;
		}
		if (heroGear.Accuracy > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(11);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
			nOptRowNo++;
		}
		if (heroGear.Dodge > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(12);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
			nOptRowNo++;
		}
		if (heroGear.Critical > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(13);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
			nOptRowNo++;
		}
		if (heroGear.Block > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(14);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
			nOptRowNo++;
		}
		// The attack speed row follows the same pattern with attribute id 15. Its value is also
		// written to the Unity log through Debug.Log each time the row is shown.
		if (heroGear.AttackSpeed > 0f)
		{
			Debug.Log(heroGear.AttackSpeed);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(15);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));
			nOptRowNo++;
		}
		if (heroGear.MoveSpeed > 0f)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(16);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));
			nOptRowNo++;
		}
		if (heroGear.PhysicalOffenseAmp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(17);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));
			nOptRowNo++;
		}
		if (heroGear.MagicalOffenseAmp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(18);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));
			nOptRowNo++;
		}
		// Physical and magical defence amps use attribute ids 29 and 30 and are placed before
		// HpAmp (id 19), so the row order here does not follow id order.
		if (heroGear.PhysicalDefenseAmp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(29);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
			nOptRowNo++;
		}
		if (heroGear.MagicalDefenseAmp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(30);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
			nOptRowNo++;
		}
		if (heroGear.HpAmp > 0)
		{
			trnfOptionSection.Find("TextOpt" + nOptRowNo).gameObject.SetActive(true);
			trnfOptionSection.Find("TextOpt" + nOptRowNo).GetComponent<Text>().text = Config.instance.GetAttrName(19);
			trnfOptionSection.Find(string.Concat(new object[]
			{
				"TextOpt",
				nOptRowNo,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
			nOptRowNo++;
		}
		// For ultimate gear the section header appends a space and A03_TXT_496 filled with
		// GetUltimateNormalEnchantRate(). This reads heroGear.Gear directly rather than the Gear
		// entry found near the top.
		if (heroGear.Gear.IsUltimateGear)
		{
			trnfOptionSection.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
		}
		else
		{
			trnfOptionSection.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		}
		// MagicPowderCount uses the same "#,##0" grouping as the battle power, so 12345 shows as
		// "12,345".
		trnfEquipmentInfo.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,##0");
		// The comparison, attribute, piercing, bless, ultimate and gem sections sit under the same
		// scroll Content node. Each has an ImageSplit divider, numbered 1 to 6 in that order, that
		// is shown or hidden together with its section.
		Transform trnfOptionChange = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		trnfOptionChange.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
		// DestroyImmediate removes the child at once, so index 0 is the next remaining child on
		// each pass and the loop clears every child counted at the start. A deferred Destroy would
		// leave child 0 in place, and each pass would target the same object.
		int childCount = trnfOptionChange.childCount;
		for (int j = 0; j < childCount; j++)
		{
			UnityEngine.Object.DestroyImmediate(trnfOptionChange.GetChild(0).gameObject);
		}
		// The comparison rows are built only when bInven is true. When it is false, the section
		// stays empty after the clearing above and its active state is not changed here.
		if (bInven)
		{
			trnfOptionChange.gameObject.SetActive(true);
			int equippedSlotId = heroGear.EquippedSlotId;
			HeroGear equippedHeroGear = this.m_character.GetEquippedHeroGear(equippedSlotId);
			HeroGear equippedSubHeroGear = null;
			// For EquippedSlotId 2 or 4, the next slot (3 or 5) is also read. When the main slot
			// is empty, the gear in that next slot is used for the comparison instead. For any
			// other slot, an empty slot hides the comparison and the first divider.
			if (equippedSlotId == 2 || equippedSlotId == 4)
			{
				equippedSubHeroGear = this.m_character.GetEquippedHeroGear(equippedSlotId + 1);
				if (equippedHeroGear == null && equippedSubHeroGear != null)
				{
					equippedHeroGear = equippedSubHeroGear;
				}
			}
			if (equippedHeroGear == null)
			{
				trnfOptionChange.gameObject.SetActive(false);
				this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(false);
			}
			else
			{
				trnfOptionChange.gameObject.SetActive(true);
				this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(true);
				string colorPlus = "74E521";
				string colorMinus = "FF0000";
				// Each difference is the shown gear's total minus the equipped gear's total, so 30
				// against 25 gives 5 and 20 against 25 gives -5. A difference of exactly 0 adds
				// nothing. MakeTextOptRare receives the section, an attribute id, the difference
				// and the two colour strings.
				float statDiff = heroGear.TotalStrength - equippedHeroGear.TotalStrength;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 1, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalAgility - equippedHeroGear.TotalAgility;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 2, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalIntelligence - equippedHeroGear.TotalIntelligence;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 3, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalStamina - equippedHeroGear.TotalStamina;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 4, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMaxHp - equippedHeroGear.TotalMaxHp;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 5, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMaxMp - equippedHeroGear.TotalMaxMp;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 6, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalPhysicalOffense - equippedHeroGear.TotalPhysicalOffense;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 7, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMagicalOffense - equippedHeroGear.TotalMagicalOffense;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 8, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalPhysicalDefense - equippedHeroGear.TotalPhysicalDefense;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 9, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMagicalDefense - equippedHeroGear.TotalMagicalDefense;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 10, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalAccuracy - equippedHeroGear.TotalAccuracy;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 11, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalDodge - equippedHeroGear.TotalDodge;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 12, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalCritical - equippedHeroGear.TotalCritical;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 13, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalBlock - equippedHeroGear.TotalBlock;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 14, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalAttackSpeed - equippedHeroGear.TotalAttackSpeed;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 15, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMoveSpeed - equippedHeroGear.TotalMoveSpeed;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 16, statDiff, colorPlus, colorMinus);
				}
				// The amp totals are multiplied by 10000 after subtracting, unlike the other
				// totals, so a difference of 0.0015 is passed as 15.
				statDiff = (heroGear.TotalPhysicalOffenseAmp - equippedHeroGear.TotalPhysicalOffenseAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 17, statDiff, colorPlus, colorMinus);
				}
				statDiff = (heroGear.TotalMagicalOffenseAmp - equippedHeroGear.TotalMagicalOffenseAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 18, statDiff, colorPlus, colorMinus);
				}
				statDiff = (heroGear.TotalHpAmp - equippedHeroGear.TotalHpAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 19, statDiff, colorPlus, colorMinus);
				}
				statDiff = (heroGear.TotalMpAmp - equippedHeroGear.TotalMpAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 20, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalHpPerSecond - equippedHeroGear.TotalHpPerSecond;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 21, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMpPerSecond - equippedHeroGear.TotalMpPerSecond;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 22, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalHpPerHit - equippedHeroGear.TotalHpPerHit;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 23, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalMpPerHit - equippedHeroGear.TotalMpPerHit;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 24, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalAddDamage - equippedHeroGear.TotalAddDamage;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 25, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalDamageReduction - equippedHeroGear.TotalDamageReduction;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 26, statDiff, colorPlus, colorMinus);
				}
				statDiff = heroGear.TotalOptDamageReflex - equippedHeroGear.TotalOptDamageReflex;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 27, statDiff, colorPlus, colorMinus);
				}
				// TotalAllStat is subtracted before the cast, so the difference is computed in its
				// own type and converted to float once.
				statDiff = (float)(heroGear.TotalAllStat - equippedHeroGear.TotalAllStat);
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 28, statDiff, colorPlus, colorMinus);
				}
				statDiff = (heroGear.TotalPhysicalDefenseAmp - equippedHeroGear.TotalPhysicalDefenseAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 29, statDiff, colorPlus, colorMinus);
				}
				statDiff = (heroGear.TotalMagicalDefenseAmp - equippedHeroGear.TotalMagicalDefenseAmp) * 10000f;
				if (statDiff != 0f)
				{
					this.MakeTextOptRare(trnfOptionChange, 30, statDiff, colorPlus, colorMinus);
				}
			}
		}
		Transform trnfOptionRare = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		trnfOptionRare.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
		int childCount2 = trnfOptionRare.childCount;
		// Counting down from the last child to index 1 destroys every child except child 0. Going
		// backwards keeps the indices of the children still to be visited unchanged while each one
		// is removed.
		for (int k = childCount2 - 1; k > 0; k--)
		{
			Transform child = trnfOptionRare.GetChild(k);
			UnityEngine.Object.DestroyImmediate(child.gameObject);
		}
		// TextNo is hidden before any rare rows are added and is shown again at the end only if
		// none were added.
		trnfOptionRare.Find("TextNo").gameObject.SetActive(false);
		// Rare options pass FFFFFF for both colours, so the sign of a value does not change its
		// colour here. Most values are cast to float; attack speed, move speed and the amps are
		// passed without a cast.
		if (heroGear.OptStrength > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 1, (float)heroGear.OptStrength, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAgility > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 2, (float)heroGear.OptAgility, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptIntelligence > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 3, (float)heroGear.OptIntelligence, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptStamina > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 4, (float)heroGear.OptStamina, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMaxHp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 5, (float)heroGear.OptMaxHp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMaxMp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 6, (float)heroGear.OptMaxMp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalOffense > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 7, (float)heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalOffense > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 8, (float)heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalDefense > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 9, (float)heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalDefense > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 10, (float)heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAccuracy > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 11, (float)heroGear.OptAccuracy, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDodge > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 12, (float)heroGear.OptDodge, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptCritical > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 13, (float)heroGear.OptCritical, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptBlock > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 14, (float)heroGear.OptBlock, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAttackSpeed > 0f)
		{
			this.MakeTextOptRare(trnfOptionRare, 15, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMoveSpeed > 0f)
		{
			this.MakeTextOptRare(trnfOptionRare, 16, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalOffenseAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 17, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalOffenseAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 18, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 19, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 20, heroGear.OptMpAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpPerSecond > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 21, (float)heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpPerSecond > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 22, (float)heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpPerHit > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 23, (float)heroGear.OptHpPerHit, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpPerHit > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 24, (float)heroGear.OptMpPerHit, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAddDamage > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 25, (float)heroGear.OptAddDamage, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDamageReduction > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 26, (float)heroGear.OptDamageReduction, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDamageReflex > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 27, (float)heroGear.OptDamageReflex, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAllStat > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 28, (float)heroGear.OptAllStat, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalDefenseAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 29, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalDefenseAmp > 0)
		{
			this.MakeTextOptRare(trnfOptionRare, 30, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");
		}
		// The kept first child counts toward childCount. So the "none" line shows only when fewer
		// than two children exist after the rare rows were added.
		if (trnfOptionRare.childCount < 2)
		{
			trnfOptionRare.Find("TextNo").gameObject.SetActive(true);
		}
		Transform trnfOptionsContent = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		Transform trnfOptionAttr = trnfOptionsContent.Find("TextOptionAttr");
		// With attribute enchanting enabled, the header shows the current level and the maximum
		// taken from the Grade entry whose GradeId equals heroGear.Grade, for example 3 and 10
		// through A03_TXT_138. The second divider follows the section's visibility.
		if (heroGear.attrEnchantEnabled)
		{
			int maxGearAttrEnchantLevel = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
			trnfOptionAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxGearAttrEnchantLevel);
			trnfOptionAttr.gameObject.SetActive(true);
			trnfOptionsContent.Find("ImageSplit2").gameObject.SetActive(true);
			// At level 0 only TextNo is shown, and both TextAttr0 and TextAttr1 are hidden.
			if (heroGear.AttrEnchantLevel == 0)
			{
				trnfOptionAttr.Find("TextNo").gameObject.SetActive(true);
				for (int l = 0; l < 2; l++)
				{
					trnfOptionAttr.Find("TextAttr" + l).gameObject.SetActive(false);
				}
			}
			else
			{
				trnfOptionAttr.Find("TextNo").gameObject.SetActive(false);
				List<GearAttrEnchantLevelAttr> gearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
				// Up to two rows are filled, one per entry of GetGearAttrEnchantLevelAttrList(). A
				// one-entry list fills TextAttr0 and hides TextAttr1; entries past the second are
				// not shown.
				for (int l = 0; l < 2; l++)
				{
					if (l < gearAttrEnchantLevelAttrList.Count)
					{
						Transform trnfAttrRow = trnfOptionAttr.Find("TextAttr" + l);
						trnfAttrRow.gameObject.SetActive(true);
						trnfAttrRow.GetComponent<Text>().text = Config.instance.GetAttrName(gearAttrEnchantLevelAttrList[l].AttrId);
						// The icon name is "elem_" plus AttrEnchantMaterialItemId % 100 from the
						// matching GearType, so an id of 30512 gives "elem_12". Both rows use the
						// same icon because it depends only on the gear type.
						trnfAttrRow.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find((GearType a) => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
						trnfAttrRow.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(gearAttrEnchantLevelAttrList[l].AttrId, gearAttrEnchantLevelAttrList[l].Value));
					}
					else
					{
						trnfOptionAttr.Find("TextAttr" + l).gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			trnfOptionAttr.gameObject.SetActive(false);
			trnfOptionsContent.Find("ImageSplit2").gameObject.SetActive(false);
		}
		Transform trnfOptionPiercing = trnfOptionsContent.Find("TextOptionPiercing");
		// The piercing section needs both the hero gear's flag and the grade's flag. If either is
		// false, the section and the third divider are hidden.
		Grade grade = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade);
		if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
		{
			trnfOptionPiercing.gameObject.SetActive(true);
			trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfOptionPiercing.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
			// The slots for this gear type come from GearTypeRuneList in list order. Row TextP{i}
			// shows slot i whether or not the gear holds a rune there.
			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll((GearTypeRune a) => a.GearType == heroGear.GearType);
			trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(true);
			trnfOptionPiercing.gameObject.SetActive(true);
			// Rows from TextP{count} upward are hidden until a name is not found. With two slots,
			// TextP2, TextP3 and so on are hidden, and TextP0 and TextP1 are filled below. The
			// section needs a TextP row for each slot.
			for (int i = listRune.Count; trnfOptionPiercing.Find("TextP" + i) != null; i++)
			{
				trnfOptionPiercing.Find("TextP" + i).gameObject.SetActive(false);
			}
			for (int i = 0; i < listRune.Count; i++)
			{
				Transform trnfPiercingRow = trnfOptionPiercing.Find("TextP" + i);
				trnfPiercingRow.gameObject.SetActive(true);
				// A slot holding a rune shows that rune's own attribute and value. An empty slot
				// falls back to the static GearRune data for the slot's RuneId and shows "0" as
				// its value.
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find((HeroGearRune a) => a.RuneId == listRune[i].RuneId);
				if (heroGearRune != null)
				{
					trnfPiercingRow.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
					GearRune gearRune = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == heroGearRune.RuneId);
					// The socket icon is "socket_" plus MaterialItemId % 100, so 40207 gives
					// "socket_7".
					trnfPiercingRow.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					trnfPiercingRow.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);
					// The maximum comes from the setting matching gear id, grade and rune id. With
					// no setting, or with a MaxValue of 0 or less, TextMax shows A05_TXT_236
					// instead of the A03_TXT_398 format.
					GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
					if (gearRuneEnchantSetting != null)
					{
						trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
						if (gearRuneEnchantSetting.MaxValue <= 0f)
						{
							trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
				else
				{
					GearRune gearRune2 = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == listRune[i].RuneId);
					trnfPiercingRow.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune2.AttrId);
					trnfPiercingRow.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune2.MaterialItemId % 100);
					trnfPiercingRow.Find("Text").GetComponent<Text>().text = "0";
					GearRuneEnchantSetting gearRuneEnchantSetting2 = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
					if (gearRuneEnchantSetting2 != null)
					{
						trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune2.AttrId, gearRuneEnchantSetting2.MaxValue));
						if (gearRuneEnchantSetting2.MaxValue <= 0f)
						{
							trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfPiercingRow.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
			}
		}
		else
		{
			trnfOptionPiercing.gameObject.SetActive(false);
			trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(false);
		}
		Transform trnfOptionBless = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");
		trnfOptionBless.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
		// The bless section and its divider are hidden when the five bless values sum to 0.
		if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0)
		{
			trnfOptionBless.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(false);
		}
		else
		{
			trnfOptionBless.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(true);
			// There is one bless row, so only the first positive value is shown, checked in the
			// order strength, agility, stamina, intelligence, critical. A gear with BlessAgility 5
			// and BlessCritical 2 shows agility only.
			if (heroGear.BlessStrength > 0)
			{
				trnfOptionBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
				trnfOptionBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
			}
			else if (heroGear.BlessAgility > 0)
			{
				trnfOptionBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
				trnfOptionBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
			}
			else if (heroGear.BlessStamina > 0)
			{
				trnfOptionBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
				trnfOptionBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
			}
			else if (heroGear.BlessIntelligence > 0)
			{
				trnfOptionBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
				trnfOptionBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
			}
			else if (heroGear.BlessCritical > 0)
			{
				trnfOptionBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
				trnfOptionBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
			}
		}
		Transform trnfOptionUltimate = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionUltimate");
		// Only Type 4 entries for this gear id at exactly its current AwakeningLevel are used.
		// Non-ultimate gear or an empty result hides the section and the fifth divider.
		List<UltimateAwakeLevelAttr> list = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
		if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
		{
			trnfOptionUltimate.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(false);
		}
		else
		{
			trnfOptionUltimate.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(true);
			trnfOptionUltimate.Find("Button").gameObject.SetActive(false);
			// A positive AwakeningLevel puts A03_TXT_449, filled with that level, in front of the
			// A03_TXT_450 header; level 0 shows the header alone.
			if (heroGear.AwakeningLevel > 0)
			{
				trnfOptionUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
			}
			else
			{
				trnfOptionUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
			}
			// Sorting by AttrId ascending makes the rows appear in id order, so ids 17, 7, 13
			// become 7, 13, 17.
			list.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if (a.AttrId > b.AttrId)
				{
					return 1;
				}
				if (a.AttrId < b.AttrId)
				{
					return -1;
				}
				return 0;
			});
			// Every child is hidden first, then child i takes entry i. The section therefore needs
			// at least as many children as there are entries.
			for (int m = 0; m < trnfOptionUltimate.childCount; m++)
			{
				trnfOptionUltimate.GetChild(m).gameObject.SetActive(false);
			}
			for (int i = 0; i < list.Count; i++)
			{
				Transform child2 = trnfOptionUltimate.GetChild(i);
				if (child2 == null)
				{
					continue;
				}
				else
				{
					child2.gameObject.SetActive(true);
					child2.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
					child2.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
					// The value shows GetUltimateOption for the attribute, and TextMax shows the
					// entry's AttrMaxValue through the A03_TXT_398 format.
					child2.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetUltimateOption(list[i].AttrId));
					child2.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));
				}
			}
		}
		Transform trnfOptionGem = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionGem");
		// The gem section reuses the same list variable with Type 5 entries and the same hiding
		// rule, using the sixth divider and the A03_TXT_451 header.
		list = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
		if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
		{
			trnfOptionGem.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(false);
		}
		else
		{
			trnfOptionGem.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(true);
			trnfOptionGem.Find("Button").gameObject.SetActive(false);
			if (heroGear.AwakeningLevel > 0)
			{
				trnfOptionGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
			}
			else
			{
				trnfOptionGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
			}
			list.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
			{
				if (a.AttrId > b.AttrId)
				{
					return 1;
				}
				if (a.AttrId < b.AttrId)
				{
					return -1;
				}
				return 0;
			});
			// Gem entries are written to TextP{i} by name after sorting, and their values come
			// from GetGemOption rather than GetUltimateOption.
			for (int i = 0; i < list.Count; i++)
			{
				Transform trnfGemRow = trnfOptionGem.Find("TextP" + i);
				trnfGemRow.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
				trnfGemRow.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetGemOption(list[i].AttrId));
				trnfGemRow.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));
			}
		}
		// The weapon label gets GearTypeName last, including when that row was hidden for a
		// GearType of 200 or above.
		trnfEquipmentInfo.Find("Item/TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
	}
}

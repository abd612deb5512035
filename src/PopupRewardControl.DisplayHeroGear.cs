using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupRewardControl : MonoBehaviour {
	private void DisplayHeroGear(HeroGear heroGear, bool bInven)
	{
		// The popup container is shown first, so the lookups below find its children.
		this.DisplayPopupEquipmentInfo();
		Transform transform = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentInfo");
		Transform transform2 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageItemInfo");
		Transform transform3 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions");
		// The item-info panel is hidden and the equipment panels shown, because this popup layout
		// is shared with non-gear items.
		transform2.gameObject.SetActive(false);
		transform.gameObject.SetActive(true);
		transform3.gameObject.SetActive(true);
		transform.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
		transform.Find("Item/TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");
		// If no Gear config row matches, the tier text is left as it was from any earlier display.
		Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);
		if (gear != null)
		{
			// Ultimate gear uses a tier format without the tier number. Other gear includes
			// heroGear.Tier between the color and the grade name.
			if (gear.IsUltimateGear)
			{
				transform.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				transform.Find("Item/TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
			}
		}
		// Gear types below 200 take the weapon layout, with a hand label, an image and a
		// weapon-type text. All other types hide those three.
		if (heroGear.GearType < 200)
		{
			transform.Find("Item/TextHand").gameObject.SetActive(true);
			transform.Find("Item/Image").gameObject.SetActive(true);
			transform.Find("Item/TextWeapon").gameObject.SetActive(true);
			if (heroGear.TwoHand)
			{
				transform.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
			}
			else
			{
				transform.Find("Item/TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
			}
		}
		else
		{
			transform.Find("Item/TextHand").gameObject.SetActive(false);
			transform.Find("Item/Image").gameObject.SetActive(false);
			transform.Find("Item/TextWeapon").gameObject.SetActive(false);
		}
		// bInven is forwarded to the gear image display together with the same Item transform.
		if (bInven)
		{
			this.DisplayHeroGearImage(transform.Find("Item"), heroGear, true);
		}
		else
		{
			this.DisplayHeroGearImage(transform.Find("Item"), heroGear, false);
		}
		// Red is used for job and level requirements the current character does not meet. Met
		// requirements are shown with the plain format.
		string text = "FF0000";
		Transform transform4 = transform.Find("TextOptionCnd");
		if (heroGear.CheckCharacterType)
		{
			transform4.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
			transform4.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
		}
		else
		{
			transform4.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], text, Config.instance.Dic["A03_TXT_057"]);
			transform4.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], text, heroGear.CharacterName);
		}
		// The level requirement is met when RequiredHeroLevel is at or below the character's
		// TotalLevel.
		if (heroGear.RequiredHeroLevel <= this.m_character.TotalLevel)
		{
			transform4.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
			transform4.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
		}
		else
		{
			transform4.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], text, Config.instance.Dic["A03_TXT_058"]);
			transform4.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], text, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
		}
		// Both stat requirement rows start hidden. Only positive requirements are shown, filling
		// TextStat1 first and then TextStat2. num counts the rows filled so far.
		transform4.Find("TextStat1").gameObject.SetActive(false);
		transform4.Find("TextStat2").gameObject.SetActive(false);
		int num = 0;
		if (heroGear.RequiredStrength > 0)
		{
			string arg = "FFFFFF";
			// A requirement above the selected play character's stat turns that row red. Equal
			// counts as met.
			if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
			{
				arg = "FF0000";
			}
			if (num == 0)
			{
				transform4.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
				transform4.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
				transform4.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				transform4.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
				transform4.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
				transform4.Find("TextStat2").gameObject.SetActive(true);
			}
			num++;
		}
		if (heroGear.RequiredAgility > 0)
		{
			string arg2 = "FFFFFF";
			if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
			{
				arg2 = "FF0000";
			}
			if (num == 0)
			{
				transform4.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
				transform4.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
				transform4.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				transform4.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
				transform4.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
				transform4.Find("TextStat2").gameObject.SetActive(true);
			}
			num++;
		}
		if (heroGear.RequiredIntelligence > 0)
		{
			string arg3 = "FFFFFF";
			if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
			{
				arg3 = "FF0000";
			}
			if (num == 0)
			{
				transform4.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
				transform4.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
				transform4.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				transform4.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
				transform4.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
				transform4.Find("TextStat2").gameObject.SetActive(true);
			}
			num++;
		}
		if (heroGear.RequiredStamina > 0)
		{
			string arg4 = "FFFFFF";
			if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
			{
				arg4 = "FF0000";
			}
			if (num == 0)
			{
				transform4.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
				transform4.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
				transform4.Find("TextStat1").gameObject.SetActive(true);
			}
			else
			{
				transform4.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
				transform4.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
				transform4.Find("TextStat2").gameObject.SetActive(true);
			}
		}
		transform4 = transform.Find("TextOption");
		// Every TextOptN row from TextOpt1 up is reset before the base stats are placed. num2 is
		// the 1-based name suffix of the next free row.
		for (int i = 0; transform4.Find("TextOpt" + (i + 1)) != null; i++)
		{
			transform4.Find("TextOpt" + (i + 1)).gameObject.SetActive(false);
		}
		int num2 = 1;
		// Base stats are placed only when positive, in this fixed order, each taking the next
		// TextOpt row.
		if (heroGear.Strength > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(1);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));
			num2++;
		}
		if (heroGear.Agility > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(2);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
			num2++;
		}
		if (heroGear.Stamina > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(4);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
			num2++;
		}
		if (heroGear.Intelligence > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(3);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
			num2++;
		}
		if (heroGear.MaxHp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(5);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));
			num2++;
		}
		if (heroGear.MaxMp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(6);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));
			num2++;
		}
		if (heroGear.PhysicalOffense > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(7);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));
			num2++;
		}
		if (heroGear.MagicalOffense > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(8);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));
			num2++;
		}
		if (heroGear.PhysicalDefense > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(9);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));
			num2++;
		}
		if (heroGear.MagicalDefense > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(10);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));
			num2++;
		}
		if (heroGear.Accuracy > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(11);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
			num2++;
		}
		if (heroGear.Dodge > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(12);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
			num2++;
		}
		if (heroGear.Critical > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(13);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
			num2++;
		}
		if (heroGear.Block > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(14);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
			num2++;
		}
		if (heroGear.AttackSpeed > 0f)
		{
			Debug.Log(heroGear.AttackSpeed);
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(15);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));
			num2++;
		}
		if (heroGear.MoveSpeed > 0f)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(16);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));
			num2++;
		}
		if (heroGear.PhysicalOffenseAmp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(17);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));
			num2++;
		}
		if (heroGear.MagicalOffenseAmp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(18);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));
			num2++;
		}
		if (heroGear.PhysicalDefenseAmp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(29);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
			num2++;
		}
		if (heroGear.MagicalDefenseAmp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(30);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
			num2++;
		}
		if (heroGear.HpAmp > 0)
		{
			transform4.Find("TextOpt" + num2).gameObject.SetActive(true);
			transform4.Find("TextOpt" + num2).GetComponent<Text>().text = Config.instance.GetAttrName(19);
			transform4.Find(string.Concat(new object[]
			{
				"TextOpt",
				num2,
				"/Text"
			})).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
			num2++;
		}
		// For ultimate gear the base-option header has the normal enchant rate from
		// GetUltimateNormalEnchantRate appended after it.
		if (heroGear.Gear.IsUltimateGear)
		{
			transform4.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
		}
		else
		{
			transform4.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		}
		// This shows the gear's MagicPowderCount with thousands separators.
		transform.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,##0");
		Transform transform5 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
		transform5.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
		int childCount = transform5.childCount;
		// The child count is read once and child 0 is destroyed each pass. DestroyImmediate
		// detaches the child at once, so the rest shift down and index 0 always holds the next
		// one. Reading childCount inside the loop or walking up from index 0 would skip every
		// other entry.
		for (int j = 0; j < childCount; j++)
		{
			UnityEngine.Object.DestroyImmediate(transform5.GetChild(0).gameObject);
		}
		// The comparison against equipped gear is built only when bInven is true. Otherwise the
		// section's old rows are still cleared above.
		if (bInven)
		{
			transform5.gameObject.SetActive(true);
			int equippedSlotId = heroGear.EquippedSlotId;
			HeroGear equippedHeroGear = this.m_character.GetEquippedHeroGear(equippedSlotId);
			HeroGear equippedSubHeroGear = null;
			// Slots 2 and 4 each pair with the slot after them (3 and 5). If the main slot is
			// empty but its partner holds gear, the partner is used as the comparison target. That
			// way a two-slot pair still gets a comparison.
			if (equippedSlotId == 2 || equippedSlotId == 4)
			{
				equippedSubHeroGear = this.m_character.GetEquippedHeroGear(equippedSlotId + 1);
				if (equippedHeroGear == null && equippedSubHeroGear != null)
				{
					equippedHeroGear = equippedSubHeroGear;
				}
			}
			// With nothing equipped to compare against, the change section and its divider are
			// hidden instead of showing an empty header.
			if (equippedHeroGear == null)
			{
				transform5.gameObject.SetActive(false);
				this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(false);
			}
			else
			{
				transform5.gameObject.SetActive(true);
				this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit1").gameObject.SetActive(true);
				string colorPlus = "74E521";
				string colorMinus = "FF0000";
				float num3 = heroGear.TotalStrength - equippedHeroGear.TotalStrength;
				// A difference of exactly zero adds no row, so only stats that would change are
				// listed. Rows appear in the fixed attribute-id order used by these calls.
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 1, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalAgility - equippedHeroGear.TotalAgility;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 2, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalIntelligence - equippedHeroGear.TotalIntelligence;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 3, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalStamina - equippedHeroGear.TotalStamina;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 4, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMaxHp - equippedHeroGear.TotalMaxHp;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 5, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMaxMp - equippedHeroGear.TotalMaxMp;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 6, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalPhysicalOffense - equippedHeroGear.TotalPhysicalOffense;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 7, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMagicalOffense - equippedHeroGear.TotalMagicalOffense;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 8, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalPhysicalDefense - equippedHeroGear.TotalPhysicalDefense;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 9, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMagicalDefense - equippedHeroGear.TotalMagicalDefense;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 10, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalAccuracy - equippedHeroGear.TotalAccuracy;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 11, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalDodge - equippedHeroGear.TotalDodge;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 12, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalCritical - equippedHeroGear.TotalCritical;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 13, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalBlock - equippedHeroGear.TotalBlock;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 14, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalAttackSpeed - equippedHeroGear.TotalAttackSpeed;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 15, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMoveSpeed - equippedHeroGear.TotalMoveSpeed;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 16, num3, colorPlus, colorMinus);
				}
				// Amp totals are multiplied by 10000 before being passed on, while flat stats are
				// passed as they are. For example, 0.0125 - 0.0100 = 0.0025, which becomes 25. The
				// rare-option block below passes its amp values without this scaling.
				num3 = (heroGear.TotalPhysicalOffenseAmp - equippedHeroGear.TotalPhysicalOffenseAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 17, num3, colorPlus, colorMinus);
				}
				num3 = (heroGear.TotalMagicalOffenseAmp - equippedHeroGear.TotalMagicalOffenseAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 18, num3, colorPlus, colorMinus);
				}
				num3 = (heroGear.TotalHpAmp - equippedHeroGear.TotalHpAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 19, num3, colorPlus, colorMinus);
				}
				num3 = (heroGear.TotalMpAmp - equippedHeroGear.TotalMpAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 20, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalHpPerSecond - equippedHeroGear.TotalHpPerSecond;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 21, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMpPerSecond - equippedHeroGear.TotalMpPerSecond;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 22, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalHpPerHit - equippedHeroGear.TotalHpPerHit;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 23, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalMpPerHit - equippedHeroGear.TotalMpPerHit;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 24, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalAddDamage - equippedHeroGear.TotalAddDamage;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 25, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalDamageReduction - equippedHeroGear.TotalDamageReduction;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 26, num3, colorPlus, colorMinus);
				}
				num3 = heroGear.TotalOptDamageReflex - equippedHeroGear.TotalOptDamageReflex;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 27, num3, colorPlus, colorMinus);
				}
				// TotalAllStat is subtracted before the cast to float, so the difference is
				// computed in its own numeric type.
				num3 = (float)(heroGear.TotalAllStat - equippedHeroGear.TotalAllStat);
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 28, num3, colorPlus, colorMinus);
				}
				num3 = (heroGear.TotalPhysicalDefenseAmp - equippedHeroGear.TotalPhysicalDefenseAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 29, num3, colorPlus, colorMinus);
				}
				num3 = (heroGear.TotalMagicalDefenseAmp - equippedHeroGear.TotalMagicalDefenseAmp) * 10000f;
				if (num3 != 0f)
				{
					this.MakeTextOptRare(transform5, 30, num3, colorPlus, colorMinus);
				}
			}
		}
		Transform transform6 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		transform6.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
		int childCount2 = transform6.childCount;
		// This walks down from the last child and stops at index 1, so child 0 survives. It stays
		// as the section's fixed entry, while the rows built by earlier calls to MakeTextOptRare
		// are destroyed before new ones are added.
		for (int k = childCount2 - 1; k > 0; k--)
		{
			Transform child = transform6.GetChild(k);
			UnityEngine.Object.DestroyImmediate(child.gameObject);
		}
		// TextNo starts hidden and is turned back on at the end only when no rare rows were added.
		transform6.Find("TextNo").gameObject.SetActive(false);
		// Rare options are listed only when positive, in attribute-id order, in white for both
		// signs, because these are plain values and not differences.
		if (heroGear.OptStrength > 0)
		{
			this.MakeTextOptRare(transform6, 1, (float)heroGear.OptStrength, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAgility > 0)
		{
			this.MakeTextOptRare(transform6, 2, (float)heroGear.OptAgility, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptIntelligence > 0)
		{
			this.MakeTextOptRare(transform6, 3, (float)heroGear.OptIntelligence, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptStamina > 0)
		{
			this.MakeTextOptRare(transform6, 4, (float)heroGear.OptStamina, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMaxHp > 0)
		{
			this.MakeTextOptRare(transform6, 5, (float)heroGear.OptMaxHp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMaxMp > 0)
		{
			this.MakeTextOptRare(transform6, 6, (float)heroGear.OptMaxMp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalOffense > 0)
		{
			this.MakeTextOptRare(transform6, 7, (float)heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalOffense > 0)
		{
			this.MakeTextOptRare(transform6, 8, (float)heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalDefense > 0)
		{
			this.MakeTextOptRare(transform6, 9, (float)heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalDefense > 0)
		{
			this.MakeTextOptRare(transform6, 10, (float)heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAccuracy > 0)
		{
			this.MakeTextOptRare(transform6, 11, (float)heroGear.OptAccuracy, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDodge > 0)
		{
			this.MakeTextOptRare(transform6, 12, (float)heroGear.OptDodge, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptCritical > 0)
		{
			this.MakeTextOptRare(transform6, 13, (float)heroGear.OptCritical, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptBlock > 0)
		{
			this.MakeTextOptRare(transform6, 14, (float)heroGear.OptBlock, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAttackSpeed > 0f)
		{
			this.MakeTextOptRare(transform6, 15, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMoveSpeed > 0f)
		{
			this.MakeTextOptRare(transform6, 16, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalOffenseAmp > 0)
		{
			this.MakeTextOptRare(transform6, 17, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalOffenseAmp > 0)
		{
			this.MakeTextOptRare(transform6, 18, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpAmp > 0)
		{
			this.MakeTextOptRare(transform6, 19, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpAmp > 0)
		{
			this.MakeTextOptRare(transform6, 20, heroGear.OptMpAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpPerSecond > 0)
		{
			this.MakeTextOptRare(transform6, 21, (float)heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpPerSecond > 0)
		{
			this.MakeTextOptRare(transform6, 22, (float)heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptHpPerHit > 0)
		{
			this.MakeTextOptRare(transform6, 23, (float)heroGear.OptHpPerHit, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMpPerHit > 0)
		{
			this.MakeTextOptRare(transform6, 24, (float)heroGear.OptMpPerHit, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAddDamage > 0)
		{
			this.MakeTextOptRare(transform6, 25, (float)heroGear.OptAddDamage, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDamageReduction > 0)
		{
			this.MakeTextOptRare(transform6, 26, (float)heroGear.OptDamageReduction, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptDamageReflex > 0)
		{
			this.MakeTextOptRare(transform6, 27, (float)heroGear.OptDamageReflex, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptAllStat > 0)
		{
			this.MakeTextOptRare(transform6, 28, (float)heroGear.OptAllStat, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptPhysicalDefenseAmp > 0)
		{
			this.MakeTextOptRare(transform6, 29, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");
		}
		if (heroGear.OptMagicalDefenseAmp > 0)
		{
			this.MakeTextOptRare(transform6, 30, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");
		}
		// The kept first child counts toward childCount. So the "none" line shows only when fewer
		// than two children exist after the rare rows were added.
		if (transform6.childCount < 2)
		{
			transform6.Find("TextNo").gameObject.SetActive(true);
		}
		Transform transform7 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
		Transform transform8 = transform7.Find("TextOptionAttr");
		// The attribute enchant section shows current and max enchant level. The max comes from
		// the grade's MaxGearAttrEnchantLevel.
		if (heroGear.attrEnchantEnabled)
		{
			int maxGearAttrEnchantLevel = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
			transform8.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxGearAttrEnchantLevel);
			transform8.gameObject.SetActive(true);
			transform7.Find("ImageSplit2").gameObject.SetActive(true);
			// At enchant level 0 both attribute rows are hidden and the "none" text is shown.
			if (heroGear.AttrEnchantLevel == 0)
			{
				transform8.Find("TextNo").gameObject.SetActive(true);
				for (int l = 0; l < 2; l++)
				{
					transform8.Find("TextAttr" + l).gameObject.SetActive(false);
				}
			}
			else
			{
				transform8.Find("TextNo").gameObject.SetActive(false);
				List<GearAttrEnchantLevelAttr> gearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
				// Only two attribute rows exist (TextAttr0 and TextAttr1). Entries past the second
				// are not shown, and unused rows are hidden.
				for (int l = 0; l < 2; l++)
				{
					if (l < gearAttrEnchantLevelAttrList.Count)
					{
						Transform transform9 = transform8.Find("TextAttr" + l);
						transform9.gameObject.SetActive(true);
						transform9.GetComponent<Text>().text = Config.instance.GetAttrName(gearAttrEnchantLevelAttrList[l].AttrId);
						// The sprite name uses the last two decimal digits of the enchant material
						// item id. For example, 1234 % 100 gives "elem_34".
						transform9.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find((GearType a) => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
						transform9.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(gearAttrEnchantLevelAttrList[l].AttrId, gearAttrEnchantLevelAttrList[l].Value));
					}
					else
					{
						transform8.Find("TextAttr" + l).gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			transform8.gameObject.SetActive(false);
			transform7.Find("ImageSplit2").gameObject.SetActive(false);
		}
		Transform transform10 = transform7.Find("TextOptionPiercing");
		Grade grade = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade);
		// Sockets show only when both the gear and its grade allow rune enchanting.
		if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
		{
			transform10.gameObject.SetActive(true);
			transform7.Find("ImageSplit3").gameObject.SetActive(true);
			transform10.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll((GearTypeRune a) => a.GearType == heroGear.GearType);
			transform7.Find("ImageSplit3").gameObject.SetActive(true);
			transform10.gameObject.SetActive(true);
			for (int i = listRune.Count; transform10.Find("TextP" + i) != null; i++)
			{
				transform10.Find("TextP" + i).gameObject.SetActive(false);
			}
			// Socket rows come from the gear type's rune list, one TextP row per entry in list
			// order. The rune the hero actually has is matched to each socket by RuneId.
			for (int i = 0; i < listRune.Count; i++)
			{
				Transform transform11 = transform10.Find("TextP" + i);
				transform11.gameObject.SetActive(true);
				// Find runs right away inside this iteration, so reading listRune[i] in the lambda
				// sees the current i.
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find((HeroGearRune a) => a.RuneId == listRune[i].RuneId);
				if (heroGearRune != null)
				{
					transform11.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
					GearRune gearRune = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == heroGearRune.RuneId);
					// Socket icons use the same last-two-digits rule on the rune's material item
					// id, with the "socket_" prefix.
					transform11.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
					transform11.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);
					GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
					if (gearRuneEnchantSetting != null)
					{
						transform11.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
						// A configured max of zero or below replaces the formatted max with the
						// A05_TXT_236 text. The same text is used when no setting row exists for
						// this gear, grade and rune.
						if (gearRuneEnchantSetting.MaxValue <= 0f)
						{
							transform11.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						transform11.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
				else
				{
					GearRune gearRune2 = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == listRune[i].RuneId);
					transform11.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune2.AttrId);
					transform11.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune2.MaterialItemId % 100);
					transform11.Find("Text").GetComponent<Text>().text = "0";
					GearRuneEnchantSetting gearRuneEnchantSetting2 = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
					if (gearRuneEnchantSetting2 != null)
					{
						transform11.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune2.AttrId, gearRuneEnchantSetting2.MaxValue));
						if (gearRuneEnchantSetting2.MaxValue <= 0f)
						{
							transform11.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						transform11.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
			}
		}
		else
		{
			transform10.gameObject.SetActive(false);
			transform7.Find("ImageSplit3").gameObject.SetActive(false);
		}
		Transform transform12 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionBless");
		transform12.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
		// The section is hidden only when the five blessing values sum to zero.
		if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical == 0)
		{
			transform12.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(false);
		}
		else
		{
			transform12.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit4").gameObject.SetActive(true);
			// Only one blessing line exists. The first positive value in the order strength,
			// agility, stamina, intelligence, critical is shown, and any later ones are not.
			if (heroGear.BlessStrength > 0)
			{
				transform12.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
				transform12.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
			}
			else if (heroGear.BlessAgility > 0)
			{
				transform12.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
				transform12.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
			}
			else if (heroGear.BlessStamina > 0)
			{
				transform12.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
				transform12.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
			}
			else if (heroGear.BlessIntelligence > 0)
			{
				transform12.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
				transform12.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
			}
			else if (heroGear.BlessCritical > 0)
			{
				transform12.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
				transform12.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
			}
		}
		Transform transform13 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionUltimate");
		// Awakening options are the type 4 rows for this gear at its current awakening level. Gem
		// options below use type 5 rows with the same gear and level match.
		List<UltimateAwakeLevelAttr> list = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
		// Non-ultimate gear, or a level with no matching rows, hides the section and its divider.
		if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
		{
			transform13.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(false);
		}
		else
		{
			transform13.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit5").gameObject.SetActive(true);
			transform13.Find("Button").gameObject.SetActive(false);
			// From awakening level 1 on, the header has the level prefix. At level 0 only the
			// section title appears.
			if (heroGear.AwakeningLevel > 0)
			{
				transform13.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
			}
			else
			{
				transform13.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
			}
			// Rows are sorted by ascending AttrId, so the on-screen order does not depend on the
			// order of the config list.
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
			// Every child is hidden first, then only the first list.Count children are re-enabled.
			// Rows left over from a previous gear with more options stay hidden.
			for (int m = 0; m < transform13.childCount; m++)
			{
				transform13.GetChild(m).gameObject.SetActive(false);
			}
			for (int i = 0; i < list.Count; i++)
			{
				Transform child2 = transform13.GetChild(i);
				if (child2 == null)
				{
					continue;
				}
				else
				{
					child2.gameObject.SetActive(true);
					child2.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
					child2.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
					// This replaces the attribute name written just above with the gear's current
					// option value.
					child2.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetUltimateOption(list[i].AttrId));
					// The max comes from the awake-level row itself, not from a per-gear setting.
					child2.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));
				}
			}
		}
		Transform transform14 = this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionGem");
		list = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
		if (!heroGear.Gear.IsUltimateGear || list == null || list.Count == 0)
		{
			transform14.gameObject.SetActive(false);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(false);
		}
		else
		{
			transform14.gameObject.SetActive(true);
			this.m_trnfEqmtInfo.Find("EquipmentInfo/ImageEquipmentOptions/Scroll View/Viewport/Content/ImageSplit6").gameObject.SetActive(true);
			transform14.Find("Button").gameObject.SetActive(false);
			if (heroGear.AwakeningLevel > 0)
			{
				transform14.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
			}
			else
			{
				transform14.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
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
			for (int i = 0; i < list.Count; i++)
			{
				Transform transform15 = transform14.Find("TextP" + i);
				transform15.GetComponent<Text>().text = Config.instance.GetAttrName(list[i].AttrId);
				// Gem values are read through GetGemOption, matched by AttrId, against the same
				// kind of max as the awakening rows.
				transform15.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(list[i].AttrId, heroGear.GetGemOption(list[i].AttrId));
				transform15.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(list[i].AttrId, list[i].AttrMaxValue));
			}
		}
		// The weapon-type text is written last, whether or not the weapon row is active for this
		// gear type.
		transform.Find("Item/TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
	}
}

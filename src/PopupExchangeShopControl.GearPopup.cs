/*
 * Fills in and shows a detail popup for one HeroGear inside PopupExchangeShopControl, then wires
 * its close button. OpenGearPopup works section by section: the item header, requirement rows
 * checked against Config.instance.SelectedPlayCharacter, base stats, a stat comparison with
 * whatever the character wears in the same slot, then rare, element, rune, bless, ultimate and gem
 * option blocks. Names, maxima and sprites come from tables on Config.instance, and every label is
 * a format string fetched from Config.instance.Dic. One Dictionary<Attribute, float> is cleared
 * and refilled for each stat group, and one counter is reset before each row-numbering pass. The
 * PopupInfo panels are switched on only after every section has been written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WebCommon;

public partial class PopupExchangeShopControl : MonoBehaviour
	{
		/// <summary>
		/// The result is the state of the PopupInfo hierarchy; nothing is returned. Every lookup is
		/// a fixed child path, and Transform.Find returns null when a path is absent, so renaming
		/// or removing a child in the hierarchy makes the following GetComponent or gameObject
		/// access throw.
		/// </summary>
		private void OpenGearPopup(HeroGear heroGear)
		{
            // While m_bCreateInfoPopup is false, the popup is built and both the gear and item
            // strings are initialised before any Find below runs, because every lookup that
            // follows expects the PopupInfo children to exist.
            if(!m_bCreateInfoPopup)
            {
                CreateInfoPopup();
                InitGearPopupString();
                InitItemPopupString();
            }

			Transform trnfPopupInfo = base.transform.Find("PopupInfo");
			// trnfOptionsContent is the scrolling list that holds the comparison, rare, element,
			// rune, bless, ultimate and gem blocks. trnfEquipmentInfo holds the header,
			// requirement, base option and disassemble sections.
			Transform trnfOptionsContent = base.transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
			Transform trnfEquipmentInfo = base.transform.Find("PopupInfo/ImageEquipmentInfo");
			// num and dic are scratch state shared by every section below. num is reassigned
			// before each counting pass, and dic is cleared before each refill, because adding an
			// existing key to a Dictionary throws.
			int num = 1;
			Dictionary<Attribute, float> dic = new Dictionary<Attribute, float>();
			trnfEquipmentInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

			Transform trnfItemSection = trnfEquipmentInfo.Find("Sections/ItemSection");
			// The D2 format pads the grade to two digits, so grade 3 loads the sprite grd_03. The
			// equipment image uses the raw GearId with no padding.
			trnfItemSection.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
			trnfItemSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());
            SetTierTextColor(trnfItemSection.Find("Item/TextCount"), heroGear);
			// The option badge reuses the padded grade suffix and is shown only for blessed gear.
			// GetIsBlessed is asked again near the end to decide the bless block, so the badge and
			// that block follow the same test.
			if(GetIsBlessed(heroGear))
			{
				trnfItemSection.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
				trnfItemSection.Find("Item/ImageOption").gameObject.SetActive(true);
			}
			else
			{
				trnfItemSection.Find("Item/ImageOption").gameObject.SetActive(false);
			}
			trnfItemSection.Find("Item/ImageEquipment").gameObject.SetActive(true);
			// The ImageBelong marker mirrors heroGear.Owned directly, with no other condition.
			trnfItemSection.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
			trnfItemSection.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();
			// The static Gear entry is found by GearId. If none matches, TextTier is not written
			// and keeps whatever text it held before.
			Gear gear = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);
			if (gear != null)
			{
				// Ultimate gear formats only the colour and grade name. Other gear also passes
				// heroGear.Tier, so the two format strings take different argument lists.
				if (gear.IsUltimateGear)
				{
					trnfItemSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
				}
				else
				{
					trnfItemSection.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
				}
			}
			// Integer division groups gear types by hundreds: 105 / 100 = 1 shows the hand and
			// weapon-type rows, while 205 / 100 = 2 hides them. The hand text picks between two
			// dictionary entries based on TwoHand.
			if (heroGear.GearType / 100 == 1)
			{
				trnfItemSection.Find("TextHand").GetComponent<Text>().text = ((!heroGear.TwoHand) ? Config.instance.Dic["A03_TXT_205"] : Config.instance.Dic["A03_TXT_206"]);
				trnfItemSection.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
				trnfItemSection.Find("TextHand").gameObject.SetActive(true);
				trnfItemSection.Find("TextWeapon").gameObject.SetActive(true);
				trnfItemSection.Find("Image").gameObject.SetActive(true);
			}
			else
			{
				trnfItemSection.Find("TextHand").gameObject.SetActive(false);
				trnfItemSection.Find("TextWeapon").gameObject.SetActive(false);
				trnfItemSection.Find("Image").gameObject.SetActive(false);
			}
			// The lock frame is shown exactly when GetGearEquipable returns false.
			trnfItemSection.Find("Item/ImageLockFrame").gameObject.SetActive(!heroGear.GetGearEquipable());

			Transform trnfQualificationSection = trnfEquipmentInfo.Find("Sections/QualificationSection");
			// Colour codes 6 and 8 act as a pass/fail pair here. The same pair marks the level row
			// below and the gains and losses in the comparison block.
			if (heroGear.CheckCharacterType)
			{
				trnfQualificationSection.Find("TextJob").GetComponent<Text>().color = GetColor32(6);
				trnfQualificationSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(6);
			}
			else
			{
				trnfQualificationSection.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
				trnfQualificationSection.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
			}
			trnfQualificationSection.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
			// The requirement is unmet only when it is strictly greater than the character's
			// TotalLevel. Equal levels count as met and take colour 6.
			if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
			{
				trnfQualificationSection.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
				trnfQualificationSection.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
			}
			else
			{
				trnfQualificationSection.Find("TextLvl").GetComponent<Text>().color = GetColor32(6);
				trnfQualificationSection.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(6);
			}
			trnfQualificationSection.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

			// num now counts the requirement rows that are filled. Both rows are hidden first, so
			// a stat with a zero requirement leaves no row behind.
			num = 0;
			trnfQualificationSection.Find("TextStat1").gameObject.SetActive(false);
			trnfQualificationSection.Find("TextStat2").gameObject.SetActive(false);
			// Each stat with a positive requirement fills the first free row. With strength 0,
			// agility 20 and intelligence 15, agility goes to TextStat1 and intelligence to
			// TextStat2. A later third positive requirement writes TextStat2 again, so the last
			// one checked stays visible.
			if (heroGear.RequiredStrength > 0)
			{
				// The hex colour argument stays FFFFFF unless the character's stat is below the
				// requirement, in which case it becomes FF0000. The label and the value are
				// formatted with the same colour.
				string arg = "FFFFFF";
				if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
				{
					arg = "FF0000";
				}
				if (num == 0)
				{
					trnfQualificationSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
					trnfQualificationSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
					trnfQualificationSection.Find("TextStat1").gameObject.SetActive(true);
				}
				else
				{
					trnfQualificationSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg, Config.instance.GetAttrName(1));
					trnfQualificationSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg, heroGear.RequiredStrength);
					trnfQualificationSection.Find("TextStat2").gameObject.SetActive(true);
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
					trnfQualificationSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
					trnfQualificationSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
					trnfQualificationSection.Find("TextStat1").gameObject.SetActive(true);
				}
				else
				{
					trnfQualificationSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg2, Config.instance.GetAttrName(2));
					trnfQualificationSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg2, heroGear.RequiredAgility);
					trnfQualificationSection.Find("TextStat2").gameObject.SetActive(true);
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
					trnfQualificationSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
					trnfQualificationSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
					trnfQualificationSection.Find("TextStat1").gameObject.SetActive(true);
				}
				else
				{
					trnfQualificationSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg3, Config.instance.GetAttrName(3));
					trnfQualificationSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg3, heroGear.RequiredIntelligence);
					trnfQualificationSection.Find("TextStat2").gameObject.SetActive(true);
				}
				num++;
			}
			// Stamina is the last requirement checked, so the counter is not advanced after it.
			if (heroGear.RequiredStamina > 0)
			{
				string arg4 = "FFFFFF";
				if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
				{
					arg4 = "FF0000";
				}
				if (num == 0)
				{
					trnfQualificationSection.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
					trnfQualificationSection.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
					trnfQualificationSection.Find("TextStat1").gameObject.SetActive(true);
				}
				else
				{
					trnfQualificationSection.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], arg4, Config.instance.GetAttrName(4));
					trnfQualificationSection.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], arg4, heroGear.RequiredStamina);
					trnfQualificationSection.Find("TextStat2").gameObject.SetActive(true);
				}
			}

			Transform trnfOptionSection = trnfEquipmentInfo.Find("Sections/OptionSection");
			// num restarts at 1 because the base stat rows are named TextOpt1 to TextOpt3.
			// TextOpt0 is kept for the skill degree row.
			num = 1;
			dic.Clear();
			dic.Add(Attribute.Strength, (float)heroGear.Strength);
			dic.Add(Attribute.Agility, (float)heroGear.Agility);
			dic.Add(Attribute.Intelligence, (float)heroGear.Intelligence);
			dic.Add(Attribute.Stamina, (float)heroGear.Stamina);
			dic.Add(Attribute.MaxHp, (float)heroGear.MaxHp);
			dic.Add(Attribute.MaxMp, (float)heroGear.MaxMp);
			dic.Add(Attribute.PhysicalOffense, (float)heroGear.PhysicalOffense);
			dic.Add(Attribute.MagicalOffense, (float)heroGear.MagicalOffense);
			dic.Add(Attribute.PhysicalDefense, (float)heroGear.PhysicalDefense);
			dic.Add(Attribute.MagicalDefense, (float)heroGear.MagicalDefense);
			dic.Add(Attribute.Accuracy, (float)heroGear.Accuracy);
			dic.Add(Attribute.Dodge, (float)heroGear.Dodge);
			dic.Add(Attribute.Critical, (float)heroGear.Critical);
			dic.Add(Attribute.Block, (float)heroGear.Block);
			dic.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
			dic.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
			dic.Add(Attribute.PhysicalOffenseAmp, (float)heroGear.PhysicalOffenseAmp);
			dic.Add(Attribute.MagicalOffenseAmp, (float)heroGear.MagicalOffenseAmp);
			dic.Add(Attribute.PhysicalDefenseAmp, (float)heroGear.PhysicalDefenseAmp);
			dic.Add(Attribute.MagicalDefenseAmp, (float)heroGear.MagicalDefenseAmp);
			dic.Add(Attribute.HpAmp, (float)heroGear.HpAmp);
			// The skill degree row appears only when EquippedSlotId equals 6. For any other slot
			// it is hidden.
			if (heroGear.EquippedSlotId == 6)
			{
				Transform trnfSkillDegree = trnfOptionSection.Find("TextOpt0");
				trnfSkillDegree.gameObject.SetActive(true);
				int skillDegreeStep = heroGear.GetSkillDegreeStep();
				trnfSkillDegree.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_389"], skillDegreeStep);
				// The rate is the current degree over the grade's maximum. For example,
				// SkillDegree 30 with MaxSkillDegree 120 gives 0.25: the slider is set to 0.25 and
				// its text reads 25%, rounded with the "0" format.
				float skillDegreeRate = (float)heroGear.SkillDegree * 1f / (float)heroGear.GetGearGrade().MaxSkillDegree;
				Slider component = trnfSkillDegree.Find("Slider").GetComponent<Slider>();
				component.value = skillDegreeRate;
				component.transform.Find("Text").GetComponent<Text>().text = (skillDegreeRate * 100f).ToString("0") + "%";
			}
			else
			{
				trnfOptionSection.Find("TextOpt0").gameObject.SetActive(false);
			}
			// All three base rows are hidden first, so rows left over from a previously shown item
			// do not remain visible.
			for (int i = 1; i < 4; i++)
			{
				trnfOptionSection.Find("TextOpt" + i).gameObject.SetActive(false);
			}
			using (Dictionary<Attribute, float>.Enumerator enumerator = dic.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Attribute, float> keyValuePair = enumerator.Current;
					// Only strictly positive stats get a row. The loop stops once num reaches 4,
					// so at most three stats are shown; for example, five positive stats fill
					// TextOpt1 to TextOpt3 and the remaining two are dropped.
					if (keyValuePair.Value > 0f)
					{
						AssembleInfoOpt(trnfOptionSection.Find("TextOpt" + num), (int)keyValuePair.Key, keyValuePair.Value);
						trnfOptionSection.Find("TextOpt" + num).gameObject.SetActive(true);
						num++;
						if (num >= 4)
						{
							break;
						}
					}
				}
			}
			// Ultimate gear appends the formatted result of GetUltimateNormalEnchantRate after the
			// section title, separated by a space. Other gear shows the title alone.
			if (heroGear.Gear.IsUltimateGear)
			{
				trnfOptionSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
			}
			else
			{
				trnfOptionSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
			}

			Transform trnfDisassembleSection = trnfEquipmentInfo.Find("Sections/DisassembleSection");
			// The "#,###,##0" format groups thousands and still prints a zero, so 12345 shows as
			// 12,345 and 0 shows as 0.
			trnfDisassembleSection.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");
			HeroGear wornHeroGear = null;
			// The worn item is the equipped gear in the character's list whose SlotId matches this
			// gear's EquippedSlotId. If nothing is equipped there, the comparison block and its
			// divider are hidden.
			if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear eg) => eg.SlotId == heroGear.EquippedSlotId) != null)
			{
				wornHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find((EquippedHeroGear eg) => eg.SlotId == heroGear.EquippedSlotId).HeroGear;
			}
			if (wornHeroGear != null)
			{
				dic.Clear();
				// Each entry is this gear's total minus the worn gear's total. A positive value
				// means the character would gain that stat by switching, and a negative value
				// means a loss.
				dic.Add(Attribute.Strength, (float)(heroGear.TotalStrength - wornHeroGear.TotalStrength));
				dic.Add(Attribute.Agility, (float)(heroGear.TotalAgility - wornHeroGear.TotalAgility));
				dic.Add(Attribute.Intelligence, (float)(heroGear.TotalIntelligence - wornHeroGear.TotalIntelligence));
				dic.Add(Attribute.Stamina, (float)(heroGear.TotalStamina - wornHeroGear.TotalStamina));
				dic.Add(Attribute.MaxHp, heroGear.TotalMaxHp - wornHeroGear.TotalMaxHp);
				dic.Add(Attribute.MaxMp, heroGear.TotalMaxMp - wornHeroGear.TotalMaxMp);
				dic.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - wornHeroGear.TotalPhysicalOffense);
				dic.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - wornHeroGear.TotalMagicalOffense);
				dic.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - wornHeroGear.TotalPhysicalDefense);
				dic.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - wornHeroGear.TotalMagicalDefense);
				dic.Add(Attribute.Accuracy, heroGear.TotalAccuracy - wornHeroGear.TotalAccuracy);
				dic.Add(Attribute.Dodge, heroGear.TotalDodge - wornHeroGear.TotalDodge);
				dic.Add(Attribute.Critical, heroGear.TotalCritical - wornHeroGear.TotalCritical);
				dic.Add(Attribute.Block, heroGear.TotalBlock - wornHeroGear.TotalBlock);
				dic.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - wornHeroGear.TotalAttackSpeed);
				dic.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - wornHeroGear.TotalMoveSpeed);
				// Amplification differences are multiplied by 10000 before display. For example,
				// 0.015 minus 0.010 gives 0.005, which is passed on as 50.
				dic.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - wornHeroGear.TotalPhysicalOffenseAmp) * 10000f);
				dic.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - wornHeroGear.TotalMagicalOffenseAmp) * 10000f);
				dic.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - wornHeroGear.TotalHpAmp) * 10000f);
				dic.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - wornHeroGear.TotalMpAmp) * 10000f);
				dic.Add(Attribute.HpPerSecond, (float)(heroGear.TotalHpPerSecond - wornHeroGear.TotalHpPerSecond));
				dic.Add(Attribute.MpPerSecond, (float)(heroGear.TotalMpPerSecond - wornHeroGear.TotalMpPerSecond));
				dic.Add(Attribute.HpPerHit, (float)(heroGear.TotalHpPerHit - wornHeroGear.TotalHpPerHit));
				dic.Add(Attribute.MpPerHit, (float)(heroGear.TotalMpPerHit - wornHeroGear.TotalMpPerHit));
				dic.Add(Attribute.AddDamage, (float)(heroGear.TotalAddDamage - wornHeroGear.TotalAddDamage));
				dic.Add(Attribute.DamageReduction, (float)(heroGear.TotalDamageReduction - wornHeroGear.TotalDamageReduction));
				dic.Add(Attribute.DamageReflex, (float)(heroGear.TotalOptDamageReflex - wornHeroGear.TotalOptDamageReflex));
				dic.Add(Attribute.AllStat, (float)(heroGear.TotalAllStat - wornHeroGear.TotalAllStat));
				using (Dictionary<Attribute, float>.Enumerator enumerator = dic.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<Attribute, float> keyValuePair = enumerator.Current;
						// Gains are added with colour 6 and losses with colour 8. A difference of
						// exactly zero adds no row.
						if (keyValuePair.Value > 0f)
						{
							CreateInfoOpt(trnfOptionsContent.Find("TextOptionChange"), (int)keyValuePair.Key, keyValuePair.Value, 6);
						}
						else if (keyValuePair.Value < 0f)
						{
							CreateInfoOpt(trnfOptionsContent.Find("TextOptionChange"), (int)keyValuePair.Key, keyValuePair.Value, 8);
						}
					}
				}
				trnfOptionsContent.Find("TextOptionChange").gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit1").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionsContent.Find("TextOptionChange").gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit1").gameObject.SetActive(false);
			}
			// Rare options are read only for grades above 1. Lower grades go straight to the
			// "none" label.
			if ((int)heroGear.Grade > 1)
			{
				int rareOptionCount = 0;
				dic.Clear();
				dic.Add(Attribute.Strength, (float)heroGear.OptStrength);
				dic.Add(Attribute.Agility, (float)heroGear.OptAgility);
				dic.Add(Attribute.Intelligence, (float)heroGear.OptIntelligence);
				dic.Add(Attribute.Stamina, (float)heroGear.OptStamina);
				dic.Add(Attribute.MaxHp, (float)heroGear.OptMaxHp);
				dic.Add(Attribute.MaxMp, (float)heroGear.OptMaxMp);
				dic.Add(Attribute.PhysicalOffense, (float)heroGear.OptPhysicalOffense);
				dic.Add(Attribute.MagicalOffense, (float)heroGear.OptMagicalOffense);
				dic.Add(Attribute.PhysicalDefense, (float)heroGear.OptPhysicalDefense);
				dic.Add(Attribute.MagicalDefense, (float)heroGear.OptMagicalDefense);
				dic.Add(Attribute.Accuracy, (float)heroGear.OptAccuracy);
				dic.Add(Attribute.Dodge, (float)heroGear.OptDodge);
				dic.Add(Attribute.Critical, (float)heroGear.OptCritical);
				dic.Add(Attribute.Block, (float)heroGear.OptBlock);
				dic.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
				dic.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
				dic.Add(Attribute.PhysicalOffenseAmp, (float)heroGear.OptPhysicalOffenseAmp);
				dic.Add(Attribute.MagicalOffenseAmp, (float)heroGear.OptMagicalOffenseAmp);
				dic.Add(Attribute.HpAmp, (float)heroGear.OptHpAmp);
				dic.Add(Attribute.MpAmp, (float)heroGear.OptMpAmp);
				dic.Add(Attribute.HpPerSecond, (float)heroGear.OptHpPerSecond);
				dic.Add(Attribute.MpPerSecond, (float)heroGear.OptMpPerSecond);
				dic.Add(Attribute.HpPerHit, (float)heroGear.OptHpPerHit);
				dic.Add(Attribute.MpPerHit, (float)heroGear.OptMpPerHit);
				dic.Add(Attribute.AddDamage, (float)heroGear.OptAddDamage);
				dic.Add(Attribute.DamageReduction, (float)heroGear.OptDamageReduction);
				dic.Add(Attribute.DamageReflex, (float)heroGear.OptDamageReflex);
				dic.Add(Attribute.AllStat, (float)heroGear.OptAllStat);
				using (Dictionary<Attribute, float>.Enumerator enumerator = dic.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<Attribute, float> keyValuePair = enumerator.Current;
						if (keyValuePair.Value > 0f)
						{
							// Each positive rare option is handed to CreateInfoOpt under
							// TextOptionRare, and rareOptionCount records how many were added.
							CreateInfoOpt(trnfOptionsContent.Find("TextOptionRare"), (int)keyValuePair.Key, keyValuePair.Value);
							rareOptionCount++;
						}
					}
				}
				// TextNo is hidden when at least one rare option was added, and shown when the
				// count stayed at zero.
				if (rareOptionCount > 0)
				{
					trnfOptionsContent.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
				}
				else
				{
					trnfOptionsContent.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
				}
			}
			else
			{
				trnfOptionsContent.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
			}

			Transform trnfOptionElement = trnfOptionsContent.Find("TextOptionElement");
			// When element enchanting is enabled, the header shows the current AttrEnchantLevel
			// against the MaxGearAttrEnchantLevel of the GradeList entry for this grade.
			if (heroGear.attrEnchantEnabled)
			{
				int maxAttrEnchantLevel = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
				trnfOptionElement.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxAttrEnchantLevel);
				trnfOptionElement.gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit2").gameObject.SetActive(true);
				// At level 0, only the "none" text is shown and both attribute rows are hidden.
				if (heroGear.AttrEnchantLevel == 0)
				{
					trnfOptionElement.Find("TextNo").gameObject.SetActive(true);
					for (int j = 0; j < 2; j++)
					{
						trnfOptionElement.Find("TextAttr" + j).gameObject.SetActive(false);
					}
				}
				else
				{
					trnfOptionElement.Find("TextNo").gameObject.SetActive(false);
					List<GearAttrEnchantLevelAttr> gearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
					// Only two attribute rows exist, TextAttr0 and TextAttr1. Entries beyond the
					// first two in the enchant list are not shown, and missing entries leave their
					// rows hidden.
					for (int k = 0; k < 2; k++)
					{
						if (k < gearAttrEnchantLevelAttrList.Count)
						{
							Transform trnfAttr = trnfOptionElement.Find("TextAttr" + k);
							trnfAttr.gameObject.SetActive(true);
							trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName(gearAttrEnchantLevelAttrList[k].AttrId);
							// The element icon name comes from the gear type's
							// AttrEnchantMaterialItemId modulo 100. For example, an id of 1234
							// loads the sprite elem_34.
							trnfAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find((GearType a) => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
							trnfAttr.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(gearAttrEnchantLevelAttrList[k].AttrId, gearAttrEnchantLevelAttrList[k].Value));
						}
						else
						{
							trnfOptionElement.Find("TextAttr" + k).gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				trnfOptionElement.gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit2").gameObject.SetActive(false);
			}

			Transform trnfOptionPiercing = trnfOptionsContent.Find("TextOptionPiercing");
			Grade gearGrade = Config.instance.GradeList.Find((Grade a) => a.GradeId == heroGear.Grade);
			// The rune block appears only when both the gear instance and its grade allow rune
			// enchanting. If either flag is off, the block and its divider are hidden.
			if (heroGear.RuneEnchantEnabled && gearGrade.RuneEnchantEnabled)
			{
				trnfOptionPiercing.gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(true);
                trnfOptionPiercing.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
                // The sockets to show are every GearTypeRuneList entry for this gear type, and
                // they are listed in that list's order.
                List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll((GearTypeRune a) => a.GearType == heroGear.GearType);
				trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(true);
				trnfOptionPiercing.gameObject.SetActive(true);
				// Starting at the socket count, this hides TextP rows until Find returns null.
				// With three sockets, TextP3, TextP4 and so on are hidden, and TextP0 to TextP2
				// are filled below.
				for (int l = listRune.Count; trnfOptionPiercing.Find("TextP" + l) != null; l++)
				{
					trnfOptionPiercing.Find("TextP" + l).gameObject.SetActive(false);
				}
				for (int l = 0; l < listRune.Count; l++)
				{
					Transform trnfRune = trnfOptionPiercing.Find("TextP" + l);
					trnfRune.gameObject.SetActive(true);
					// The lambda captures l, but List.Find runs it immediately, so each search
					// uses the current socket's RuneId.
					HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find((HeroGearRune a) => a.RuneId == listRune[l].RuneId);
					// A socket the gear has already filled shows its own attribute and value. An
					// empty socket falls back to the rune's default attribute and shows 0.
					if (heroGearRune != null)
					{
						trnfRune.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
						GearRune gearRune = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == heroGearRune.RuneId);
						trnfRune.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
						trnfRune.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);
						GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
						if (gearRuneEnchantSetting != null)
						{
							trnfRune.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
							// The max label shows the formatted MaxValue from the setting for this
							// gear, grade and rune. When no setting matches, or MaxValue is zero
							// or below, the fixed A05_TXT_236 text is shown instead.
							if (gearRuneEnchantSetting.MaxValue <= 0f)
							{
								trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
							}
						}
						else
						{
							trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						// In the empty-socket path, the rune's own GearRuneList entry supplies the
						// attribute name and icon, because there is no HeroGearRune to read them
						// from.
						GearRune gearRune2 = Config.instance.GearRuneList.Find((GearRune a) => a.RuneId == listRune[l].RuneId);
						trnfRune.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune2.AttrId);
						trnfRune.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune2.MaterialItemId % 100);
						trnfRune.Find("Text").GetComponent<Text>().text = "0";
						GearRuneEnchantSetting gearRuneEnchantSetting2 = Config.instance.GearRuneEnchantSettingList.Find((GearRuneEnchantSetting a) => a.GearId == heroGear.GearId && (int)a.Grade == (int)heroGear.Grade && a.RuneId == listRune[l].RuneId);
						if (gearRuneEnchantSetting2 != null)
						{
							trnfRune.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune2.AttrId, gearRuneEnchantSetting2.MaxValue));
							if (gearRuneEnchantSetting2.MaxValue <= 0f)
							{
								trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
							}
						}
						else
						{
							trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
				}
			}
			else
			{
				trnfOptionPiercing.gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit3").gameObject.SetActive(false);
			}

			// This block covers only five blessable stats. They are appended to
			// TextOptionBless/TextBless only when GetIsBlessed holds, and the same test decides
			// whether the block and its divider are visible.
			dic.Clear();
			dic.Add(Attribute.Strength, (float)heroGear.BlessStrength);
			dic.Add(Attribute.Agility, (float)heroGear.BlessAgility);
			dic.Add(Attribute.Intelligence, (float)heroGear.BlessIntelligence);
			dic.Add(Attribute.Stamina, (float)heroGear.BlessStamina);
			dic.Add(Attribute.Critical, (float)heroGear.BlessCritical);
			if (GetIsBlessed(heroGear))
			{
				using (Dictionary<Attribute, float>.Enumerator enumerator = dic.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<Attribute, float> keyValuePair = enumerator.Current;
						if (keyValuePair.Value > 0f)
						{
							AssembleInfoOpt(trnfOptionsContent.Find("TextOptionBless/TextBless"), (int)keyValuePair.Key, keyValuePair.Value);
						}
					}
				}
				trnfOptionsContent.Find("TextOptionBless").gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit4").gameObject.SetActive(true);
			}
			else
			{
				trnfOptionsContent.Find("TextOptionBless").gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit4").gameObject.SetActive(false);
			}
			Transform trnfOptionUltimate = trnfOptionsContent.Find("TextOptionUltimate");
			// The ultimate block uses the awakening entries of Type 4 that match this gear id and
			// its current AwakeningLevel.
			List<UltimateAwakeLevelAttr> awakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
			// The block is hidden for non-ultimate gear and when no entries match, so a gear with
			// no Type 4 rows at its current awakening level shows nothing here.
			if (!heroGear.Gear.IsUltimateGear || awakeLevelAttrList == null || awakeLevelAttrList.Count == 0)
			{
				trnfOptionUltimate.gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit5").gameObject.SetActive(false);
			}
			else
			{
				trnfOptionUltimate.gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit5").gameObject.SetActive(true);
				trnfOptionUltimate.Find("Button").gameObject.SetActive(false);
				// Above awakening level 0, the level-formatted prefix is placed in front of the
				// block title. At level 0 the title appears alone.
				if (heroGear.AwakeningLevel > 0)
				{
					trnfOptionUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
				}
				else
				{
					trnfOptionUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
				}
				// Entries are sorted by ascending AttrId, so each attribute lands on the same
				// child row on every opening.
				awakeLevelAttrList.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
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
				// Every child is hidden first, including the Button hidden just above. Only the
				// first entry-count children are shown again below.
				for (int m = 0; m < trnfOptionUltimate.childCount; m++)
				{
					trnfOptionUltimate.GetChild(m).gameObject.SetActive(false);
				}
				for (int n = 0; n < awakeLevelAttrList.Count; n++)
				{
					// Child n shows entry n. Its label, current value (from GetUltimateOption) and
					// formatted AttrMaxValue come from the sorted list.
					Transform child = trnfOptionUltimate.GetChild(n);
					if (!(child == null))
					{
						child.gameObject.SetActive(true);
						child.GetComponent<Text>().text = Config.instance.GetAttrName(awakeLevelAttrList[n].AttrId);
						child.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(awakeLevelAttrList[n].AttrId);
						child.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(awakeLevelAttrList[n].AttrId, heroGear.GetUltimateOption(awakeLevelAttrList[n].AttrId));
						child.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(awakeLevelAttrList[n].AttrId, awakeLevelAttrList[n].AttrMaxValue));
					}
				}
			}

			Transform trnfOptionGem = trnfOptionsContent.Find("TextOptionGem");
			// The gem block repeats the ultimate block's rules with Type 5 entries, reusing
			// awakeLevelAttrList for the new lookup.
			awakeLevelAttrList = Config.instance.UltimateAwakeLevelAttrList.FindAll((UltimateAwakeLevelAttr level) => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
			if (!heroGear.Gear.IsUltimateGear || awakeLevelAttrList == null || awakeLevelAttrList.Count == 0)
			{
				trnfOptionGem.gameObject.SetActive(false);
				trnfOptionsContent.Find("ImageSplit6").gameObject.SetActive(false);
			}
			else
			{
				trnfOptionGem.gameObject.SetActive(true);
				trnfOptionsContent.Find("ImageSplit6").gameObject.SetActive(true);
				trnfOptionGem.Find("Button").gameObject.SetActive(false);
				if (heroGear.AwakeningLevel > 0)
				{
					trnfOptionGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
				}
				else
				{
					trnfOptionGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
				}
				awakeLevelAttrList.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b)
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
				// Gem rows are addressed as TextP0, TextP1 and so on by their index in the sorted
				// list. Their current values come from GetGemOption, and no rows are hidden before
				// being filled.
				for (int i = 0; i < awakeLevelAttrList.Count; i++)
				{
					Transform trnfGem = trnfOptionGem.Find("TextP" + i);
					trnfGem.GetComponent<Text>().text = Config.instance.GetAttrName(awakeLevelAttrList[i].AttrId);
					trnfGem.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(awakeLevelAttrList[i].AttrId, heroGear.GetGemOption(awakeLevelAttrList[i].AttrId));
					trnfGem.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(awakeLevelAttrList[i].AttrId, awakeLevelAttrList[i].AttrMaxValue));
				}
			}
			
			// The popup and both of its panels are switched on only after every section has been
			// written.
			base.transform.Find("PopupInfo").gameObject.SetActive(true);
			base.transform.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
			base.transform.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);
			// Removing listeners before adding one keeps repeated openings from stacking close
			// handlers, so a single click calls CloseGearPopup once.
			trnfEquipmentInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfEquipmentInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate
			{
				CloseGearPopup();
			});
			// The close button gets a sound event of type 1 after its click handler has been set.
			InsertSoundEvent(trnfEquipmentInfo.Find("ButtonClose"), 1);
		}
	}

/*
 * Writes the tier label on gear reward icons; AssembleItem calls SetTierTextColor for each gear
 * card it decorates.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCommon.PacketData;

public partial class DungeonUI : MonoBehaviour
{
    /// <summary>
    /// A null label transform is skipped. Gear not found in GearList, or ultimate gear, gets an
    /// empty label. Any other gear gets its tier formatted in white with a dark outline at offset
    /// (1, -1), and an Outline component is added the first time it is needed.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
        {
            return;
        }

        Gear gearInfo = Config.instance.GearList.Find((Gear id) => id.GearId == heroGear.GearId);

        if (gearInfo == null || gearInfo.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        text.color = new Color32(255, 255, 255, 255);

        Outline textOutline = trText.GetComponent<Outline>();

        if (textOutline == null)
        {
            textOutline = trText.gameObject.AddComponent<Outline>();
            textOutline.effectColor = new Color32(44, 40, 37, 255);
            textOutline.effectDistance = new Vector2(1f, -1f);
            textOutline.useGraphicAlpha = true;
        }

        textOutline.effectColor = new Color32(44, 40, 37, 255);
        textOutline.effectDistance = new Vector2(1f, -1f);
        textOutline.useGraphicAlpha = true;
        trText.gameObject.SetActive(true);
    }
}

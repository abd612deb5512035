/*
 * Passes battlefield result objects on to their open events, and drives the tutorial arrow on the
 * auto-play toggle that OpenDungeonPanel hooks to ShowAutoPlayerArrow.
 */
using DG.Tweening;
using ClientCommon.PacketData;

public partial class DungeonUI : UnityEngine.MonoBehaviour
{
    public void OpenTeamBattleFieldResult(TeamBattleFieldResult teamBattleFieldResult)
    {
        OpenTeamBattleFieldResultEvent(teamBattleFieldResult);
    }

    public void OpenBattleFieldResult(BattleFieldResult battleFieldResult)
    {
        OpenBattleFieldResultEvent(battleFieldResult);
    }
}

public partial class DungeonUI : UnityEngine.MonoBehaviour
{
    public void ShowAutoPlayerArrow(bool bIsOn)
    {
        // The arrow shows only while auto play is off, and only for characters whose Tradition is
        // 0.
        if (Config.instance.SelectedPlayCharacter.Tradition == 0)
        {
            m_autoPlayToggle.transform.Find("TutorialArrow").gameObject.SetActive(!bIsOn);
        }
    }

    /// <summary>
    /// Hides the arrow and detaches ShowAutoPlayerArrow, so later toggle changes no longer bring it
    /// back.
    /// </summary>
    public void OffAutoPlayToggleArrow()
    {
        m_autoPlayToggle.transform.Find("TutorialArrow").gameObject.SetActive(false);
        m_autoPlayToggle.onValueChanged.RemoveListener(ShowAutoPlayerArrow);
    }
}

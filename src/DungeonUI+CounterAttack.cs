/*
 * Holds the BossAnnihilationUIControl that OpenDungeonPanel adds for the boss annihilation
 * location.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;

public partial class DungeonUI : MonoBehaviour
{
    private BossAnnihilationUIControl m_bossAnnihilationUIControl;
}

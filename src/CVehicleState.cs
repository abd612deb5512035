using UnityEngine;

/// <summary>
/// Hides the weapon and shield while mounted and decides whether to show them again on dismount.
/// </summary>
public class CVehicleState : StateMachineBehaviour
{
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	private SwitchEquipment		_switchEquipment;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(_switchEquipment == null)
			_switchEquipment	= animator.gameObject.GetComponent<SwitchEquipment>();

		if(_switchEquipment != null)
		{
			_switchEquipment.SetVisibleWeapon(false);
			_switchEquipment.SetVisibleShield(false);
		}
	}
	
	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(_switchEquipment == null)
			_switchEquipment	= animator.gameObject.GetComponent<SwitchEquipment>();

		if(_switchEquipment != null)
		{
			// The "Dig" tag check is overridden straight away by the location check below, so the
			// location decides what is finally visible.
			_switchEquipment.SetVisibleWeapon(!animator.GetCurrentAnimatorStateInfo(layerIndex).IsTag("Dig"));
			_switchEquipment.SetVisibleShield(!animator.GetCurrentAnimatorStateInfo(layerIndex).IsTag("Dig"));
		}

		if(_switchEquipment != null)
		{
			// Only in the mine do the weapon and shield stay hidden after dismounting.
			_switchEquipment.SetVisibleWeapon(InGameController.Inst.Location != PlayerLocation.GouthanMine);
			_switchEquipment.SetVisibleShield(InGameController.Inst.Location != PlayerLocation.GouthanMine);
		}
	}
}

// The animator controllers and the prefabs that carry them: like scenes, they are assets that are not written, so the
// start registers what the code relies on: each state, the trigger or bool that enters it, its tag, the
// StateMachineBehaviours it carries and the animation events its clip calls and when; on the prefabs, what the code
// finds there. The clips' lengths and event times are the stand-in's own (the art is not here).
using UnityEngine;

public static class Animations
{
	public static void Register()
	{
		// Each hero's controller (Resources "Animation/<character>/HeroController_Default"), carried by its prefabs: the
		// player's own "Avatar/Player0<character>" and the other heroes' "Avatar/Player1<character>" (also the town's
		// statues), which carry no PlayerControl (the code tells the player's own hero by it) nor CMonsterObject (targeting
		// tells a hero from a monster by it) and carry the collider that a tap's ray hits (GameUI.Update); the mount and
		// collector controllers override it.
		for (int nCharacterId = 1; nCharacterId <= 3; nCharacterId++)
		{
			int nId = nCharacterId;
			string sController = "Animation/" + nId + "/HeroController_Default";
			EngineHost.RegisterAsset<RuntimeAnimatorController>(sController, o => Hero(o, nId));
			EngineHost.RegisterAsset<GameObject>("Avatar/Player0" + nId, o => Carry(o, Resources.Load<RuntimeAnimatorController>(sController)));
			EngineHost.RegisterAsset<GameObject>("Avatar/Player1" + nId, o =>
			{
				Carry(o, Resources.Load<RuntimeAnimatorController>(sController));
				EngineHost.Lacks(o, typeof(PlayerControl), typeof(CMonsterObject));
				o.AddComponent<BoxCollider>();
			});
			EngineHost.RegisterAsset<AnimatorOverrideController>("Animation/" + nId + "/HeroController_", o => o.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(sController));
		}

		// The popups' showcase heroes (Resources "Characters/Player<hero>", loaded as a GameObject or its Transform) carry
		// neither PlayerControl nor CPlayerObject: SwitchEquipment dresses them by its own path.
		EngineHost.RegisterAsset<GameObject>("Characters/Player", o => EngineHost.Lacks(o, typeof(PlayerControl), typeof(CPlayerObject)));
		EngineHost.RegisterAsset<Transform>("Characters/Player", o => EngineHost.Lacks(o.gameObject, typeof(PlayerControl), typeof(CPlayerObject)));

		// The monsters (bundle "monster", "mon_<character>"): a "Mob" that targeting finds, playing the monster controller.
		RuntimeAnimatorController monster = new RuntimeAnimatorController { name = "MonsterController" }.AddState("idle", null, null, null);
		for (int i = 0; i < 4; i++)
			monster.AddState("attack" + i, "attack" + (i + 1), "attack", Clip(1f, "AttackEvent", 0.5f, 0), typeof(CMonsterAttackState));
		monster.AddState("skill1", "skill1", "attack", Clip(1.5f, "SkillEffectEvent", 0.7f, 0), typeof(CMonsterSkillState));
		EngineHost.RegisterAsset<GameObject>("monster:mon_", go =>
		{
			go.tag = "Mob";
			go.layer = LayerMask.NameToLayer("Mob");
			go.AddComponent<CapsuleCollider>();
			Carry(go, monster);
		});

		// The NPCs (bundle "npc", "npc_<id>"): their script (NPCControl), and the child trigger tagged "NpcTalk" that the hero's
		// PlayerControl.OnTriggerEnter takes beside them: a box 4 units each way, the reach in which the quest's walk starts the
		// talk (PlayerControl.FlightEndNpcTalk).
		EngineHost.RegisterAsset<GameObject>("npc:npc_", go =>
		{
			go.AddComponent<NPCControl>();
			GameObject talk = new GameObject("NpcTalk") { tag = "NpcTalk" };
			talk.transform.SetParent(go.transform, false);
			BoxCollider box = talk.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(8f, 8f, 8f);
		});
	}

	// A hero's states: a trigger "attackN" plays "attack<N-1>" (CAttackState reads the index from the state's name), a
	// trigger "skillN" plays "skillN" (the skill ids' mapping in PlayerControl.OnSkill: the character's skills 1-5, then
	// its 100s), "ride" holds the mounted state, "change" plays the weapon swap.
	static void Hero(RuntimeAnimatorController controller, int nCharacterId)
	{
		controller.AddState("idle", null, null, null);
		for (int i = 0; i < 4; i++)
			controller.AddState("attack" + i, "attack" + (i + 1), "attack", Clip(1f, "AttackEvent", 0.4f, i), typeof(CAttackState));
		for (int n = 1; n <= 10; n++)
		{
			int nSkillId = n <= 5 ? (nCharacterId - 1) * 5 + n : nCharacterId * 100 + n - 5;
			controller.AddState("skill" + n, "skill" + n, "attack", Clip(1.5f, "SkillEvent", 0.6f, nSkillId), typeof(CSkillState));
		}
		controller.AddState("ride", "ride", "Ride", null, typeof(CVehicleState));
		controller.AddState("change", "change", null, Clip(0.5f, null, 0f, 0), typeof(CChangeWeponState));
	}

	static void Carry(GameObject go, RuntimeAnimatorController controller)
	{
		go.AddComponent<Animator>().runtimeAnimatorController = controller;
	}

	static AnimationClip Clip(float fLength, string sEvent, float fTime, int nParameter)
	{
		return new AnimationClip { length = fLength, events = sEvent == null ? new AnimationEvent[0]
			: new[] { new AnimationEvent { functionName = sEvent, time = fTime, intParameter = nParameter } } };
	}
}

// Stands in for the NPC prefabs of the project (animals and enemies): body, colliders, animator,
// a box for the model, the NPC script with its tuning, and the pool id.
using CraftingDead;
using CraftingDead.NPC;
using UnityEngine;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// NPC prefabs for CNpcManager's pool, one per ENpcType. Tuning (sizes in blocks, health,
	/// speeds, rewards) is this stand-in's choice, as the original prefabs are missing.
	/// </summary>
	public static class CNpcPrefabs
	{
		private static GameObject[] sPrefabs;

		/// <summary>The NPC prefabs (made once; rebuilt after EngineHost.Reset).</summary>
		public static GameObject[] All
		{
			get
			{
				if (sPrefabs == null || sPrefabs.Length == 0 || sPrefabs[0] == null)
				{
					sPrefabs = new[]
					{
						Friendly<CFriendlyNpc>(ENpcType.Sheep, 1, 1, 2, 20, 1f, 3f, 2),
						Friendly<CFriendlyNpc>(ENpcType.Horse, 1, 2, 2, 30, 1.5f, 5f, 3),
						Friendly<CFriendlyNpc>(ENpcType.Cow, 1, 2, 2, 25, 1f, 3f, 3),
						Friendly<CChicken>(ENpcType.Chicken, 1, 1, 1, 10, 1f, 2.5f, 1),
						Friendly<CFriendlyNpc>(ENpcType.Pig, 1, 1, 2, 20, 1f, 3f, 2),
						Friendly<CFriendlyNpc>(ENpcType.Doe, 1, 2, 2, 20, 1.5f, 5f, 2),
						Friendly<CFriendlyNpc>(ENpcType.Camel, 1, 2, 2, 30, 1f, 3f, 3),
						Enemy<CEnemyNpc>(ENpcType.Zombie, 1, 2, 1, 40, 0, EMovingType.TwoLegs, 10),
						Enemy<CEnemyNpc>(ENpcType.Bear, 2, 2, 2, 80, 10, EMovingType.FourLegs, 20),
						Enemy<CEnemyNpc>(ENpcType.FingerDog, 1, 1, 2, 30, 0, EMovingType.FourLegs, 8),
						Enemy<CEnemyNpc>(ENpcType.ZombieBasicPro, 1, 2, 1, 60, 10, EMovingType.TwoLegs, 15),
						Enemy<CEnemyNpc>(ENpcType.ZombieFatBoy, 1, 2, 1, 100, 20, EMovingType.TwoLegs, 20),
						Enemy<CBee>(ENpcType.ZombieBee, 1, 1, 1, 20, 0, EMovingType.Flying, 5),
						Enemy<CShootingEnemy>(ENpcType.Skeleton, 1, 2, 1, 40, 0, EMovingType.TwoLegs, 10),
						Enemy<CEnemyNpc>(ENpcType.ZombieSpider, 2, 1, 2, 40, 0, EMovingType.FourLegs, 10)
					};
				}
				return sPrefabs;
			}
		}

		/// <summary>An animal: wanders, flees, gives raw meat.</summary>
		private static GameObject Friendly<T>(ENpcType pType, int pX, int pY, int pZ, short pHealth, float pWalk, float pRun, int pMeat) where T : CFriendlyNpc
		{
			T npc = Body<T>(pType, pX, pY, pZ, pHealth, 0, pWalk, pRun, EMovingType.FourLegs);
			Set(npc, "rewards", new[] { new SReward { type = EBlockType.RawMeat, amount = pMeat, probability = 1f } });
			Set(npc, "eatsGrass", true);
			var chicken = npc as CChicken;
			if (chicken != null)
			{
				Set(chicken, "eggProbability", 0.05f);
			}
			return npc.gameObject;
		}

		/// <summary>An enemy: sees the player within range, follows and hits him, gives rotten flesh.</summary>
		private static GameObject Enemy<T>(ENpcType pType, int pX, int pY, int pZ, short pHealth, short pArmor, EMovingType pMoving, int pDamage) where T : CEnemyNpc
		{
			T npc = Body<T>(pType, pX, pY, pZ, pHealth, pArmor, 1.2f, 3.5f, pMoving);
			Set(npc, "rewards", new[] { new SReward { type = EBlockType.RottenFlesh, amount = 1, probability = 0.5f } });
			Set(npc, "nightSpeedRate", 1.3f);
			Set(npc, "visibilityRange", 12f);
			Set(npc, "visibilityIncreaseAtNight", 6f);
			Set(npc, "visibilityAngle", 120f);
			Set(npc, "damagePause", 1f);
			Set(npc, "damageDelay", 0.3f);
			Set(npc, "damageHeight", 1f);
			Set(npc, "damageInfo", new DamageInfo(pDamage, EWeaponType.Hand, 3f));
			// Reach from the body's centre (the skeleton shoots from afar); the rays to the player
			// start a little above it.
			Set(npc, "damageRange", npc is CShootingEnemy ? 8f : 2f);
			Set(npc, "playerRayOffset", new Vector3(0, 0.2f, 0));
			// The attack state loops its clip, which hits (or shoots) half way through each round.
			var attacks = new RuntimeAnimatorController();
			var attack = new AnimationClip { length = 1f, isLooping = true };
			attack.AddEvent(new AnimationEvent { functionName = "OnAttackAnimation", time = 0.5f });
			attacks.AddTransition("Attack", attack);
			npc.GetComponent<Animator>().runtimeAnimatorController = attacks;
			var bee = npc as CBee;
			if (bee != null)
			{
				// A dead bee falls with a small collider that does not block the player.
				GameObject death = Child(bee.gameObject, "DeathCollider");
				var deathCollider = Add<BoxCollider>(death);
				deathCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
				Set(bee, "deathCollider", deathCollider);
				Set(bee, "maxHeight", 8f);
			}
			return npc.gameObject;
		}

		/// <summary>
		/// Body of an NPC pX x pY x pZ blocks: rigidbody, main box collider, animator, a box model,
		/// the NPC script and its pool id; tag and layer NPC.
		/// </summary>
		private static T Body<T>(ENpcType pType, int pX, int pY, int pZ, short pHealth, short pArmor, float pWalk, float pRun, EMovingType pMoving) where T : CNpcBase
		{
			GameObject prefab = EngineHost.NewPrefab(pType.ToString());
			prefab.tag = Tag.NPC;
			prefab.layer = Layer.NPC;
			Add<Rigidbody>(prefab);
			var collider = Add<BoxCollider>(prefab);
			collider.size = new Vector3(pX * 0.9f, pY * 0.95f, pZ * 0.9f);
			collider.center = new Vector3(0, pY * 0.475f, 0);
			Add<Animator>(prefab);
			GameObject model = Child(prefab, "Model");
			model.transform.localPosition = collider.center;
			model.transform.localScale = collider.size;
			Add<MeshFilter>(model);
			var renderer = Add<MeshRenderer>(model);
			renderer.material = new Material(Shader.Find("Standard"));
			T npc = Add<T>(prefab);
			Set(npc, "maxHealth", pHealth);
			Set(npc, "armor", pArmor);
			// The script moves the body this far each physics step (one a frame here): pWalk and
			// pRun are blocks a second. A jump lifts the body by jumpSpeed at once: a block and a bit.
			Set(npc, "walkMovement", pWalk * EngineHost.FrameTime);
			Set(npc, "runMovement", pRun * EngineHost.FrameTime);
			Set(npc, "baseSpeedAnim", 1f);
			Set(npc, "runningSpeedAnim", 1f);
			Set(npc, "jumpSpeed", 1.1f);
			Set(npc, "npcType", pType);
			Set(npc, "movingType", pMoving);
			Set(npc, "soundTimer", new RangedFloat { minValue = 5f, maxValue = 15f });
			// The forward rays start at the collider's front face, not ahead of it inside what the
			// body touches (a thin door), so they see it.
			Set(npc, "raycastPivot", new Vector3(0, 0.5f, pZ * 0.45f));
			Set(npc, "size", new CPosition3(pX, pY, pZ));
			Set(npc, "meshRenderer", renderer);
			Set(npc, "mainCollider", collider);
			var poolId = Add<CNpcPoolId>(prefab);
			Set(poolId, "poolId", pType);
			Set(poolId, "poolSize", 2);
			return npc;
		}
	}
}

// Stands in for the project's prefab and asset files: prefabs the game instantiates or loads
// through Resources, and the shared assets the scenes point at.
using System.Collections.Generic;
using CraftingDead;
using SolvoTix;
using SolvoTix.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Prefabs and assets, made once and kept until EngineHost.Reset destroys them (Unity's fake
	/// null then makes the getters build them again).
	/// </summary>
	public static class CPrefabs
	{
		private static GameObject sLoadGameButton;
		private static GameObject sChunk;
		private static GameObject sInventoryItem;
		private static GameObject sCraftingItem;
		private static GameObject sArmorItem;
		private static CPoolIdBase[] sLights;
		private static GameObject sArrow;
		private static CPoolIdBase[] sBlood;
		private static Material sMenuMaterial;
		private static readonly Dictionary<CTexturePackManager.ETexturePack, Sprite> sIllustrations = new Dictionary<CTexturePackManager.ETexturePack, Sprite>();

		/// <summary>
		/// Registers the prefabs the game loads by Resources path.
		/// </summary>
		public static void Register()
		{
			// CGoogleAnalytics is a [CSingleton] made from this prefab; it needs the tracker beside it.
			GameObject analytics = EngineHost.NewPrefab("CGoogleAnalytics");
			Add<GoogleAnalyticsV4>(analytics);
			Add<CGoogleAnalytics>(analytics);
			Resources.Register("Singletons/#CraftingDead.CGoogleAnalytics", analytics);

			// The sound manager prefab carries the audio mixer, whose MasterVolume starts at 0 dB.
			GameObject sound = EngineHost.NewPrefab("CSoundManager");
			var soundManager = Add<CSoundManager>(sound);
			var mixer = new AudioMixer();
			mixer.name = "MainMixer";
			mixer.SetFloat("MasterVolume", 0f);
			Set(soundManager, "mixer", mixer);
			Set(soundManager, "musics", CSoundAssets.Musics);
			Set(soundManager, "customCurves", new CCustomAudioCurveIdBase[0]);
			Resources.Register(CCraftingDead.C_SOUND_MANAGER_PREFAB, sound);

			CBlockModels.Register();
		}

		/// <summary>
		/// One entry of the saved-worlds list: the whole button loads the world, its "Delete" child
		/// asks to remove it, "Name" shows the world's name.
		/// </summary>
		public static GameObject LoadGameButton
		{
			get
			{
				if (sLoadGameButton == null)
				{
					GameObject prefab = EngineHost.NewPrefab("LoadGameButton");
					Add<Image>(prefab);
					var button = Add<Button>(prefab);
					var loadButton = Add<CUILoadGameButton>(prefab);
					button.onClick.AddPersistentListener(loadButton, nameof(CUILoadGameButton.ButtonClick));
					Text name = Label(prefab, "Name", "");
					Button(prefab, "Delete", "X", loadButton, nameof(CUILoadGameButton.ShowDialog));
					Set(loadButton, "worldNameText", name);
					sLoadGameButton = prefab;
				}
				return sLoadGameButton;
			}
		}

		/// <summary>
		/// A chunk of the world: opaque mesh, renderer and collider on the object, see-through
		/// faces on the child "Transparent"; layer Chunk, tag Chunk.
		/// </summary>
		public static GameObject Chunk
		{
			get
			{
				if (sChunk == null)
				{
					GameObject prefab = EngineHost.NewPrefab("Chunk");
					prefab.layer = Layer.Chunk;
					prefab.tag = Tag.Chunk;
					Add<MeshFilter>(prefab);
					Add<MeshRenderer>(prefab);
					Add<MeshCollider>(prefab);
					var chunk = Add<CChunk>(prefab);
					GameObject transparent = Child(prefab, "Transparent");
					transparent.layer = Layer.Chunk;
					transparent.tag = Tag.Chunk;
					var transparentFilter = Add<MeshFilter>(transparent);
					Add<MeshRenderer>(transparent);
					Set(chunk, "meshFilterTransparent", transparentFilter);
					sChunk = prefab;
				}
				return sChunk;
			}
		}

		/// <summary>
		/// A tile of an inventory grid (cross menu blocks tab, both chest grids): frame, item image,
		/// amount; the whole tile is a button.
		/// </summary>
		public static GameObject InventoryItem
		{
			get
			{
				if (sInventoryItem == null)
				{
					sInventoryItem = ItemTile<CInventoryItemComponent>("InventoryItem", nameof(CInventoryItemComponent.Select));
				}
				return sInventoryItem;
			}
		}

		/// <summary>
		/// A tile of the crafting tab: product image and name, ability and source icons, numbers;
		/// the whole tile is a button.
		/// </summary>
		public static GameObject CraftingItem
		{
			get
			{
				if (sCraftingItem == null)
				{
					GameObject prefab = UIPrefab("CraftingItem", 150, 150);
					Add<Image>(prefab);
					var button = Add<Button>(prefab);
					var item = Add<CCraftingItemComponent>(prefab);
					button.onClick.AddPersistentListener(item, nameof(CCraftingItemComponent.Select));
					Text name = Label(prefab, "Name", "");
					Set(item, "itemImage", Add<Image>(UIChild(prefab, "Item", 80, 80)));
					Set(item, "itemName", Add<CTextTranslation>(name.gameObject));
					Set(item, "abilityIcon", Add<Image>(UIChild(prefab, "AbilityIcon", 20, 20)));
					Set(item, "sourceIcon", Add<Image>(UIChild(prefab, "SourceIcon", 20, 20)));
					Set(item, "abilityNum", Label(prefab, "AbilityNum", ""));
					GameObject time = UIChild(prefab, "Time", 60, 20);
					Set(item, "productTime", Label(time, "Text", ""));
					Set(item, "timeTransform", time.transform);
					Set(item, "abilityIcons", new Sprite[4]);
					Set(item, "sourceIcons", new Sprite[2]);
					sCraftingItem = prefab;
				}
				return sCraftingItem;
			}
		}

		/// <summary>
		/// A tile of the armour tab's list (its armorManager is set by the manager when made); the
		/// whole tile is a button.
		/// </summary>
		public static GameObject ArmorItem
		{
			get
			{
				if (sArmorItem == null)
				{
					sArmorItem = ItemTile<CArmorItemComponent>("ArmorItem", nameof(CArmorItemComponent.Select));
				}
				return sArmorItem;
			}
		}

		/// <summary>
		/// An item tile: frame, item image and amount on component T; the whole tile is a button
		/// that calls T's pSelect.
		/// </summary>
		private static GameObject ItemTile<T>(string pName, string pSelect) where T : Component
		{
			GameObject prefab = UIPrefab(pName, 75, 75);
			var frame = Add<Image>(prefab);
			var button = Add<Button>(prefab);
			var item = Add<T>(prefab);
			button.onClick.AddPersistentListener(item, pSelect);
			Set(item, "frameImage", frame);
			Set(item, "itemImage", Add<Image>(UIChild(prefab, "Item", 60, 60)));
			Set(item, "itemAmountText", Label(prefab, "Amount", ""));
			return prefab;
		}

		/// <summary>
		/// A flying arrow (shot by the bow or a skeleton): a thin box mesh, tag Arrow.
		/// </summary>
		public static GameObject Arrow
		{
			get
			{
				if (sArrow == null)
				{
					GameObject prefab = EngineHost.NewPrefab("Arrow");
					prefab.tag = Tag.Arrow;
					var filter = Add<MeshFilter>(prefab);
					filter.sharedMesh = new Mesh();
					filter.sharedMesh.vertices = new[] { new Vector3(0, 0, -0.4f), new Vector3(0, 0.05f, -0.4f), new Vector3(0, 0.05f, 0.4f), new Vector3(0, 0, 0.4f) };
					filter.sharedMesh.uv = new[] { Vector2.zero, new Vector2(0, 0.125f), new Vector2(0.125f, 0.125f), new Vector2(0.125f, 0) };
					filter.sharedMesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
					Add<MeshRenderer>(prefab);
					sArrow = prefab;
				}
				return sArrow;
			}
		}

		/// <summary>
		/// The world's object pool: the point light of a torch (layer and tag Light), following the daylight.
		/// </summary>
		public static CPoolIdBase[] WorldPool
		{
			get
			{
				if (sLights == null || sLights[0] == null)
				{
					GameObject prefab = EngineHost.NewPrefab("TorchLight");
					prefab.layer = Layer.Light;
					prefab.tag = Tag.Light;
					var light = Add<Light>(prefab);
					light.type = LightType.Point;
					light.range = 8f;
					// Dims the light by day and brightens it at night (intensity: our number).
					Add<CTorchLight>(prefab).intensity = 1f;
					var poolId = Add<CObjectsPoolId>(prefab);
					Set(poolId, "poolId", (EBlockType)CObjectsPoolId.EObjectPoolId.Light);
					Set(poolId, "poolSize", 4);
					sLights = new CPoolIdBase[] { poolId };
				}
				return sLights;
			}
		}

		/// <summary>
		/// The blood particle pool: a red (big hit) and a blue (small hit) particle effect.
		/// </summary>
		public static CPoolIdBase[] BloodPool
		{
			get
			{
				if (sBlood == null || sBlood[0] == null)
				{
					sBlood = new[] { Blood("BloodRed", EParticleType.BloodRed), Blood("BloodBlue", EParticleType.BloodBlue) };
				}
				return sBlood;
			}
		}

		private static CPoolIdBase Blood(string pName, EParticleType pType)
		{
			GameObject prefab = EngineHost.NewPrefab(pName);
			Add<ParticleSystem>(prefab);
			var poolId = Add<CBloodParticlePoolId>(prefab);
			Set(poolId, "poolId", pType);
			Set(poolId, "poolSize", 2);
			return poolId;
		}

		/// <summary>A prefab whose root is a UI element of the given size.</summary>
		private static GameObject UIPrefab(string pName, float pWidth, float pHeight)
		{
			GameObject prefab = EngineHost.NewPrefab(pName);
			prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(pWidth, pHeight);
			return prefab;
		}

		/// <summary>
		/// Material of the menu's 3D scenery, which shows the chosen pack's block atlas.
		/// </summary>
		public static Material MenuMaterial
		{
			get
			{
				if (sMenuMaterial == null)
				{
					sMenuMaterial = new Material(Shader.Find("Standard"));
					sMenuMaterial.name = "MenuScenery";
				}
				return sMenuMaterial;
			}
		}

		/// <summary>
		/// The illustration sprite of a texture pack (cut from its blank block atlas).
		/// </summary>
		public static Sprite PackIllustration(CTexturePackManager.ETexturePack pPack)
		{
			Sprite sprite;
			if (!sIllustrations.TryGetValue(pPack, out sprite) || sprite == null)
			{
				Texture2D atlas = Resources.Load<Texture2D>("TexturePacks/" + pPack + "/AtlasBlocks");
				sprite = Sprite.Create(atlas, new Rect(0, 0, atlas.width, atlas.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect);
				sprite.name = pPack + "Illustration";
				sIllustrations[pPack] = sprite;
			}
			return sprite;
		}
	}
}

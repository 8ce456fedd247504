// Stands in for the block model prefabs under Resources/Prefabs (torch, doors, bed, chest, fence
// pieces...): plain box meshes in place of the missing art.
using System.Collections.Generic;
using CraftingDead;
using UnityEngine;
using static Host.CSceneKit;

namespace Host
{
	/// <summary>
	/// Registers "Prefabs/&lt;name&gt;" for every block drawn from a model (CConfigBlocks' Prefab
	/// blocks and the fence pieces). Each prefab has a MeshFilter with a model made of boxes,
	/// centred on its cells, UVs within one atlas tile, and a CGameObjectComponent (a
	/// CGameObjectDoor with its hinge for doors).
	/// </summary>
	public static class CBlockModels
	{
		/// <summary>A box: centre and size in block units.</summary>
		private struct SBox
		{
			public Vector3 center;
			public Vector3 size;

			public SBox(float pX, float pY, float pZ, float pWidth, float pHeight, float pDepth)
			{
				center = new Vector3(pX, pY, pZ);
				size = new Vector3(pWidth, pHeight, pDepth);
			}
		}

		// Fence pieces: a post and rails towards +z (front), -z, +x, -x.
		private static readonly SBox sPost = new SBox(0, 0, 0, 0.25f, 1, 0.25f);
		private static readonly SBox sRailFront = new SBox(0, 0.1f, 0.3125f, 0.125f, 0.5f, 0.375f);
		private static readonly SBox sRailBack = new SBox(0, 0.1f, -0.3125f, 0.125f, 0.5f, 0.375f);
		private static readonly SBox sRailRight = new SBox(0.3125f, 0.1f, 0, 0.375f, 0.5f, 0.125f);
		private static readonly SBox sRailLeft = new SBox(-0.3125f, 0.1f, 0, 0.375f, 0.5f, 0.125f);

		/// <summary>
		/// Registers all block model prefabs with Resources.
		/// </summary>
		public static void Register()
		{
			Model("Torch", Vector3.zero, new SBox(0, -0.2f, 0, 0.125f, 0.6f, 0.125f));
			Model("LightPost", new Vector3(0, 0.5f, 0), new SBox(0, 0, 0, 0.25f, 2, 0.25f));
			Door("DoorWood");
			Door("DoorIron");
			Door("DoorGold");
			Door("DoorDia");
			Model("Bed", new Vector3(0, 0, 0.5f), new SBox(0, -0.25f, 0, 1, 0.5f, 2));
			Model("Chest", Vector3.zero, new SBox(0, -0.05f, 0, 0.875f, 0.875f, 0.875f));
			Model("WoodSpikes", Vector3.zero, new SBox(0, -0.25f, 0, 1, 0.5f, 1));
			Model("Fence01NoSide", Vector3.zero, sPost);
			Model("Fence01OneSide", Vector3.zero, sPost, sRailFront);
			Model("Fence01TwoSides", Vector3.zero, sPost, sRailFront, sRailBack);
			Model("Fence01TwoSides90", Vector3.zero, sPost, sRailFront, sRailRight);
			Model("Fence01ThreeSides", Vector3.zero, sPost, sRailFront, sRailBack, sRailRight);
			Model("Fence01FourSides", Vector3.zero, sPost, sRailFront, sRailBack, sRailRight, sRailLeft);
		}

		/// <summary>A door: two cells high, hinged at its left edge.</summary>
		private static void Door(string pName)
		{
			CGameObjectComponent door = Model<CGameObjectDoor>(pName, new Vector3(0, 0.5f, 0), new SBox(0, 0, -0.4f, 1, 2, 0.2f));
			((CGameObjectDoor)door).pivot = new Vector3(-0.5f, 0, -0.4f);
		}

		private static void Model(string pName, Vector3 pOffset, params SBox[] pBoxes)
		{
			Model<CGameObjectComponent>(pName, pOffset, pBoxes);
		}

		private static CGameObjectComponent Model<T>(string pName, Vector3 pOffset, params SBox[] pBoxes) where T : CGameObjectComponent
		{
			GameObject prefab = EngineHost.NewPrefab(pName);
			Add<MeshFilter>(prefab).sharedMesh = Boxes(pName, pBoxes);
			Add<MeshRenderer>(prefab);
			CGameObjectComponent component = Add<T>(prefab);
			component.posOffset = pOffset;
			Resources.Register("Prefabs/" + pName, prefab);
			return component;
		}

		/// <summary>A mesh of boxes: four vertices and two triangles per face, UVs over one tile.</summary>
		private static Mesh Boxes(string pName, SBox[] pBoxes)
		{
			var vertices = new List<Vector3>();
			var uvs = new List<Vector2>();
			var triangles = new List<int>();
			float tile = CBlockDataBase.TILE_SIZE;
			// Each face: its normal axis and two edge directions; its triangles wind clockwise seen
			// from outside (Unity's front faces: colliders push bodies out along them).
			Vector3[] normals = { Vector3.up, Vector3.down, Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
			foreach (SBox box in pBoxes)
			{
				Vector3 half = box.size * 0.5f;
				foreach (Vector3 normal in normals)
				{
					Vector3 u = Mathf.Abs(normal.y) > 0.5f ? Vector3.right : Vector3.Cross(Vector3.up, normal);
					Vector3 v = Vector3.Cross(normal, u);
					Vector3 center = box.center + Vector3.Scale(normal, half);
					Vector3 du = Vector3.Scale(u, half);
					Vector3 dv = Vector3.Scale(v, half);
					int first = vertices.Count;
					vertices.Add(center - du - dv);
					vertices.Add(center - du + dv);
					vertices.Add(center + du + dv);
					vertices.Add(center + du - dv);
					uvs.Add(new Vector2(0, 0));
					uvs.Add(new Vector2(0, tile));
					uvs.Add(new Vector2(tile, tile));
					uvs.Add(new Vector2(tile, 0));
					triangles.AddRange(new[] { first, first + 2, first + 1, first, first + 3, first + 2 });
				}
			}
			var mesh = new Mesh();
			mesh.name = pName;
			mesh.vertices = vertices.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}

using System.Collections.Generic;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Build buffer of one chunk (or of the block in hand): the faces of the blocks are appended here
	/// and then copied into meshes. Opaque faces and faces whose texture has see-through pixels
	/// (containsAlpha) go to separate buffers, because the chunk draws them with two renderers and
	/// materials. Collider faces go to a third buffer that becomes the chunk's MeshCollider. Each
	/// vertex carries the torch light of its block (0..1.2) in its colour.
	/// </summary>
	public class CMeshData
	{
		#region Variables
		/// <summary>World position of the chunk; block positions are local to it.</summary>
		public Vector3 currentChunkPosition;
		/// <summary>World positions of the torch lights that can reach the blocks being meshed.</summary>
		public List<Vector3> nearLights = new List<Vector3>();

		public List<Vector3> vertices = new List<Vector3>();
		public List<int> triangles = new List<int>();
		public List<Vector2> uvs = new List<Vector2>();
		public List<Color> colors = new List<Color>();

		public List<Vector3> transparentVertices = new List<Vector3>();
		public List<int> transparentTriangles = new List<int>();
		public List<Vector2> transparentUVs = new List<Vector2>();
		public List<Color> transparentColors = new List<Color>();

		public List<Vector3> colVertices = new List<Vector3>();
		public List<int> colTriangles = new List<int>();
		#endregion Variables

		/// <summary>
		/// Empties every buffer so the object can build the next mesh.
		/// </summary>
		public void Clear()
		{
			nearLights.Clear();
			vertices.Clear();
			triangles.Clear();
			uvs.Clear();
			colors.Clear();
			transparentVertices.Clear();
			transparentTriangles.Clear();
			transparentUVs.Clear();
			transparentColors.Clear();
			colVertices.Clear();
			colTriangles.Clear();
		}

		/// <summary>
		/// Appends one quad given by its corners in the order bottom-left, top-left, top-right,
		/// bottom-right, seen from the side it faces (clockwise, Unity's front face), as two
		/// triangles. pGenerateMesh adds it to the drawn mesh (the transparent one when pContainsAlpha),
		/// pGenerateColliders adds it to the collider. The drawn quad needs its four UVs from AddUVs
		/// with the same pContainsAlpha.
		/// </summary>
		public void AddFace(Vector3 bl, Vector3 tl, Vector3 tr, Vector3 br, bool pGenerateColliders, bool pContainsAlpha, bool pGenerateMesh)
		{
			if (pGenerateMesh)
			{
				if (pContainsAlpha)
				{
					AddQuad(transparentVertices, transparentTriangles, bl, tl, tr, br);
				}
				else
				{
					AddQuad(vertices, triangles, bl, tl, tr, br);
				}
			}
			if (pGenerateColliders)
			{
				AddQuad(colVertices, colTriangles, bl, tl, tr, br);
			}
		}

		/// <summary>
		/// UVs of the last quad, in the corner order of AddFace, and its light.
		/// </summary>
		public void AddUVs(Vector2 bl, Vector2 tl, Vector2 tr, Vector2 br, bool pContainsAlpha, float light)
		{
			List<Vector2> uvList = pContainsAlpha ? transparentUVs : uvs;
			List<Color> colorList = pContainsAlpha ? transparentColors : colors;
			uvList.Add(bl);
			uvList.Add(tl);
			uvList.Add(tr);
			uvList.Add(br);
			Color color = LightColor(light);
			colorList.Add(color);
			colorList.Add(color);
			colorList.Add(color);
			colorList.Add(color);
		}

		/// <summary>
		/// UVs of vertices imported from a model: one per vertex, moved by pOffset to the model's
		/// place in the atlas.
		/// </summary>
		public void AddUVs(Vector2[] pUVs, Vector2 pOffset, bool pContainsAlpha, float light)
		{
			List<Vector2> uvList = pContainsAlpha ? transparentUVs : uvs;
			List<Color> colorList = pContainsAlpha ? transparentColors : colors;
			Color color = LightColor(light);
			for (int i = 0; i < pUVs.Length; i++)
			{
				uvList.Add(pUVs[i] + pOffset);
				colorList.Add(color);
			}
		}

		/// <summary>
		/// Copies the opaque buffers into pMesh.
		/// </summary>
		public void FillMesh(Mesh pMesh)
		{
			FillMesh(pMesh, vertices, triangles, uvs, colors);
		}

		/// <summary>
		/// Copies the transparent buffers into pMesh.
		/// </summary>
		public void FillTransparentMesh(Mesh pMesh)
		{
			FillMesh(pMesh, transparentVertices, transparentTriangles, transparentUVs, transparentColors);
		}

		/// <summary>
		/// Copies the collider buffers into pMesh.
		/// </summary>
		public void FillColliderMesh(Mesh pMesh)
		{
			pMesh.Clear();
			pMesh.SetVertices(colVertices);
			pMesh.SetTriangles(colTriangles, 0);
			pMesh.RecalculateNormals();
		}

		private static void FillMesh(Mesh pMesh, List<Vector3> pVertices, List<int> pTriangles, List<Vector2> pUVs, List<Color> pColors)
		{
			pMesh.Clear();
			pMesh.SetVertices(pVertices);
			pMesh.SetTriangles(pTriangles, 0);
			// UVs and colours are only valid when every vertex got one.
			if (pUVs.Count == pVertices.Count)
			{
				pMesh.SetUVs(0, pUVs);
			}
			if (pColors.Count == pVertices.Count)
			{
				pMesh.SetColors(pColors);
			}
			pMesh.RecalculateNormals();
		}

		private static void AddQuad(List<Vector3> pVertices, List<int> pTriangles, Vector3 bl, Vector3 tl, Vector3 tr, Vector3 br)
		{
			int index = pVertices.Count;
			pVertices.Add(bl);
			pVertices.Add(tl);
			pVertices.Add(tr);
			pVertices.Add(br);
			pTriangles.Add(index);
			pTriangles.Add(index + 1);
			pTriangles.Add(index + 2);
			pTriangles.Add(index);
			pTriangles.Add(index + 2);
			pTriangles.Add(index + 3);
		}

		/// <summary>
		/// The torch light of a vertex as its colour; the shader adds it to the daylight.
		/// </summary>
		private static Color LightColor(float pLight)
		{
			return new Color(pLight, pLight, pLight, 1f);
		}
	}
}

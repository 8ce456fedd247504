using SolvoTix;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// The block or item held in the player's hand, drawn as a one-block mesh in front of the camera
	/// with the in-hand materials: an opaque MeshFilter on this object and one for see-through
	/// pixels on a child (meshFilterTransparent). It is turned the way the block would be built
	/// (the player's front side and X/Z rotation), bobs while the player stands or walks and swings
	/// when it is used; the end of a use swing lets the hand picker build and strike again. Weapons
	/// are not drawn here; the weapon hand shows them.
	/// </summary>
	public class CInHandChunk : CMonoBehaviour
	{
		#region Constants
		/// <summary>Length of one use swing, there and back, in seconds.</summary>
		private const float USE_TIME = 0.25f;
		private static readonly Vector3 BUILD_OFFSET = new Vector3(0f, 0f, 0.2f);
		private static readonly Vector3 USE_OFFSET = new Vector3(0f, -0.15f, 0.1f);
		#endregion Constants

		#region Fields
		[SerializeField, Tooltip("Povinne. Mesh filter pre priehladne steny bloku v ruke (na potomkovi)")]
		private MeshFilter meshFilterTransparent = null;

		private MeshFilter meshFilter;
		private Mesh mesh;
		private Mesh meshTransparent;
		private readonly CMeshData meshData = new CMeshData();
		private CBlockDataBase blockData;

		private Vector3 restPosition;
		private Vector3 moveOffset;
		private float moveTime;
		private float moveElapsed;
		private Vector3 useOffset;
		private float useElapsed = USE_TIME;
		#endregion Fields

		#region MonoBehaviour
		private void Awake()
		{
			meshFilter = GetComponent<MeshFilter>();
			mesh = new Mesh();
			meshTransparent = new Mesh();
			meshFilter.mesh = mesh;
			meshFilterTransparent.mesh = meshTransparent;
		}

		/// <summary>
		/// The place the scene gave the object is where the bobbing rests.
		/// </summary>
		private void Start()
		{
			restPosition = transform.localPosition;
		}

		/// <summary>
		/// The bob runs from the rest position to the bob offset and back, each way in moveTime; a
		/// use swing is added on top of it.
		/// </summary>
		private void Update()
		{
			Vector3 offset = Vector3.zero;
			if (moveTime > 0f)
			{
				moveElapsed += Time.deltaTime;
				offset += moveOffset * PingPong(moveElapsed / moveTime);
			}
			if (useElapsed < USE_TIME)
			{
				useElapsed += Time.deltaTime;
				offset += useOffset * PingPong(Mathf.Min(useElapsed, USE_TIME) * 2f / USE_TIME);
				if (useElapsed >= USE_TIME)
				{
					// The swing is over: the hand may build and strike again.
					CHandPicker handPicker = CSingleton<CInGameController>.Instance.handPicker;
					handPicker.EnableBuild();
					handPicker.EnableDamage();
				}
			}
			transform.localPosition = restPosition + offset;
		}
		#endregion MonoBehaviour

		/// <summary>
		/// Eased 0..1..0 curve: 0 at even, 1 at odd values of pPhase.
		/// </summary>
		private static float PingPong(float pPhase)
		{
			return (1f - Mathf.Cos(pPhase * Mathf.PI)) * 0.5f;
		}

		#region Public
		/// <summary>
		/// Holds a new block (null: nothing) and draws it.
		/// </summary>
		public void SetBlock(CBlockDataBase pBlockData)
		{
			blockData = pBlockData;
			UpdateMesh();
		}

		/// <summary>
		/// Empties the hand.
		/// </summary>
		public void RemoveBlock()
		{
			blockData = null;
			mesh.Clear();
			meshTransparent.Clear();
		}

		/// <summary>
		/// Draws the held block again, turned as the player has set the building axis.
		/// </summary>
		public void UpdateMesh()
		{
			mesh.Clear();
			meshTransparent.Clear();
			if (blockData == null || blockData.category == EBlockCategory.Weapon)
			{
				return;
			}

			CPlayerManager playerManager = CSingleton<CInGameController>.Instance.playerManager;
			meshData.Clear();
			meshData.currentChunkPosition = Vector3.zero;

			CGameObjectBlockData model = blockData as CGameObjectBlockData;
			if (model != null)
			{
				SDirectionInfo directions = new SDirectionInfo(EDirection.Front, playerManager.frontSide, ERotation.R0, ERotation.R0);
				ImportModel(model, directions);
			}
			else
			{
				SDirectionInfo directions = new SDirectionInfo(playerManager.frontSide, playerManager.frontSide, playerManager.rotationX, playerManager.rotationZ);
				AddFaces(directions);
			}

			meshData.FillMesh(mesh);
			meshData.FillTransparentMesh(meshTransparent);
		}

		/// <summary>
		/// A quick swing of the held thing: pushed forward when building, dipped when used
		/// otherwise (hitting, eating).
		/// </summary>
		public void AnimateUsingObject(bool pIsNotBuilding)
		{
			useOffset = pIsNotBuilding ? USE_OFFSET : BUILD_OFFSET;
			useElapsed = 0f;
		}

		/// <summary>
		/// Bobs the held thing toward pOffset and back, pTime seconds each way, until told otherwise.
		/// </summary>
		public void AnimateMovingObject(Vector3 pOffset, float pTime)
		{
			if (moveOffset == pOffset && Mathf.Approximately(moveTime, pTime))
			{
				return;
			}
			moveOffset = pOffset;
			moveTime = pTime;
			moveElapsed = 0f;
		}
		#endregion Public

		#region Mesh
		/// <summary>
		/// Every face the block data emits, none hidden: there are no neighbours in the hand.
		/// </summary>
		private void AddFaces(SDirectionInfo pDirections)
		{
			Vector3 pos = Vector3.zero;
			const float light = 0f;
			pDirections.textureDirection = EDirection.Up;
			blockData.FaceDataUp(pos, meshData, ref pDirections, false, light);
			pDirections.textureDirection = EDirection.Down;
			blockData.FaceDataDown(pos, meshData, ref pDirections, false, light);
			pDirections.textureDirection = EDirection.Front;
			blockData.FaceDataNorth(pos, meshData, ref pDirections, false, light);
			pDirections.textureDirection = EDirection.Back;
			blockData.FaceDataSouth(pos, meshData, ref pDirections, false, light);
			pDirections.textureDirection = EDirection.Right;
			blockData.FaceDataEast(pos, meshData, ref pDirections, false, light);
			pDirections.textureDirection = EDirection.Left;
			blockData.FaceDataWest(pos, meshData, ref pDirections, false, light);
			if (blockData.hasEmptySpaces)
			{
				blockData.FaceDataLeftFrontDiagonal(pos, meshData, ref pDirections, false, light);
				blockData.FaceDataLeftBackDiagonal(pos, meshData, ref pDirections, false, light);
				blockData.FaceDataRightFrontDiagonal(pos, meshData, ref pDirections, false, light);
				blockData.FaceDataRightBackDiagonal(pos, meshData, ref pDirections, false, light);
			}
		}

		/// <summary>
		/// The model's mesh, turned by the texture direction and the block rotations like a built
		/// model, and moved by its offset.
		/// </summary>
		private void ImportModel(CGameObjectBlockData pModel, SDirectionInfo pDirections)
		{
			Mesh modelMesh = pModel.gameObjectComponent.sharedMesh;
			Vector3 rotationAroundY = new Vector3(0f, CUtility.ConvertDirectionIntoFloat(pDirections.textureDirection), 0f);
			Vector3 posOffset = pModel.gameObjectComponent.posOffset;
			Vector3[] vertices = modelMesh.vertices;
			int[] triangles = modelMesh.triangles;
			int vertexCount = meshData.vertices.Count;

			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 vertex = CUtility.RotateVector(vertices[i], rotationAroundY);
				vertex = CUtility.Rotate(vertex, pDirections);
				meshData.vertices.Add(vertex + posOffset);
			}
			for (int i = 0; i < triangles.Length; i++)
			{
				meshData.triangles.Add(triangles[i] + vertexCount);
			}
			meshData.AddUVs(modelMesh.uv, pModel.UVOffset, false, 0f);
		}
		#endregion Mesh
	}
}

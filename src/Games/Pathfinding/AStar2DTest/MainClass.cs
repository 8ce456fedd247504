using System;
using Games.Pathfinding.AStarTest;
using System.Collections;

namespace Games.Pathfinding.AStar2DTest
{
	/// <summary>
	/// Console test that runs a path search on a fixed 10 by 10 grid and prints the result.
	/// </summary>
	class MainClass
	{

		public MainClass()
		{
		}

		public static int Z
		{
			get;
			set;
		}

		public static int Height
		{
			get;
			set;
		}

		/// <summary>
		/// Returns 1 when a character fits at grid cell (x, y), the world column (x, y) at height Z:
		/// one of the two blocks below Z must be solid and the Height cells from Z upward must be
		/// empty; otherwise -1.
		/// </summary>
		public static int GetMap(int x, int y)
		{
			if (SolvoTix.CSingleton<CraftingDead.CInGameController>.Instance.world.GetBlock(new CraftingDead.CPosition3(x, Z - 1, y), true) == null && SolvoTix.CSingleton<CraftingDead.CInGameController>.Instance.world.GetBlock(new CraftingDead.CPosition3(x, Z - 2, y), true) == null) {
				return -1;
			}

			for (int i = Z; i < Z + Height; i++) {
				if (SolvoTix.CSingleton<CraftingDead.CInGameController>.Instance.world.GetBlock(new CraftingDead.CPosition3(x, i, y), true) != null) {
					return -1;
				}
			}

			return 1;
		}

		public static void PrintSolution(ArrayList ASolution)
		{
			for (int y = 0; y < AStarNode2D.C_GRID_SIZE; y++) {
				for (int x = 0; x < AStarNode2D.C_GRID_SIZE; x++) {
					bool onPath = false;

					// A cell is marked S if any node in the solution has the same state as a fresh
					// node built at (x, y).
					foreach (AStarNode2D node in ASolution) {
						AStarNode2D cellNode = new AStarNode2D(null, null, 0, x, y);
						onPath = node.IsSameState(cellNode);
						if (onPath) {
							break;	
						}
					}

					if (onPath) {
						Console.Write("S ");
					}
					else if (GetMap(x, y) == -1) {
						Console.Write("X ");
					}
					else {
						Console.Write(". ");
					}
				}

				Console.WriteLine(String.Empty);
			}
		}

		[STAThread]
		static void Main(string[] args)
		{
			Console.WriteLine("Starting...");
			AStar aStar = new AStar();

			// Goal at (9, 9) and start at (0, 0) are opposite corners of the 10 by 10 printed
			// grid.
			AStarNode2D GoalNode = new AStarNode2D(null, null, 0, 9, 9);
			AStarNode2D StartNode = new AStarNode2D(null, GoalNode, 0, 0, 0);

			StartNode.GoalNode = GoalNode;

			aStar.FindPath(StartNode, GoalNode);
			PrintSolution(aStar.Solution);
			Console.ReadLine();

		}
	}
}

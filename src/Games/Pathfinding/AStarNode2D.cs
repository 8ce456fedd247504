using System;
using System.Collections.Generic;
using Games.Pathfinding.AStar2DTest;

namespace Games.Pathfinding.AStarTest
{
	/// <summary>
	/// A cell (x, y) of the test's 10 by 10 grid as an A* search node: its parent on the path, the
	/// cost of reaching it and the estimate of the rest of the way to the goal.
	/// </summary>
	public class AStarNode2D
	{
		/// <summary>Width and height of the test grid.</summary>
		public const int C_GRID_SIZE = 10;

		public AStarNode2D Parent { get; private set; }
		/// <summary>The node the search heads for (successors share it).</summary>
		public AStarNode2D GoalNode { get; set; }
		/// <summary>Cost of the path from the start to this node.</summary>
		public double Cost { get; private set; }
		public int X { get; private set; }
		public int Y { get; private set; }

		public AStarNode2D(AStarNode2D pParent, AStarNode2D pGoalNode, double pCost, int pX, int pY)
		{
			Parent = pParent;
			GoalNode = pGoalNode;
			Cost = pCost;
			X = pX;
			Y = pY;
		}

		/// <summary>Manhattan distance to the goal (the search moves in four directions at cost 1).</summary>
		public double GoalEstimate
		{
			get { return GoalNode == null ? 0 : Math.Abs(X - GoalNode.X) + Math.Abs(Y - GoalNode.Y); }
		}

		/// <summary>Cost so far plus the estimate of the rest.</summary>
		public double TotalCost
		{
			get { return Cost + GoalEstimate; }
		}

		/// <summary>Both nodes stand on the same cell.</summary>
		public bool IsSameState(AStarNode2D pNode)
		{
			return pNode != null && pNode.X == X && pNode.Y == Y;
		}

		/// <summary>The walkable neighbours (MainClass.GetMap) inside the grid.</summary>
		public List<AStarNode2D> GetSuccessors()
		{
			List<AStarNode2D> successors = new List<AStarNode2D>(4);
			AddSuccessor(successors, X - 1, Y);
			AddSuccessor(successors, X + 1, Y);
			AddSuccessor(successors, X, Y - 1);
			AddSuccessor(successors, X, Y + 1);
			return successors;
		}

		private void AddSuccessor(List<AStarNode2D> pSuccessors, int pX, int pY)
		{
			if (pX < 0 || pY < 0 || pX >= C_GRID_SIZE || pY >= C_GRID_SIZE || MainClass.GetMap(pX, pY) == -1)
			{
				return;
			}
			pSuccessors.Add(new AStarNode2D(this, GoalNode, Cost + 1, pX, pY));
		}
	}
}

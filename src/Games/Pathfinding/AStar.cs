using System.Collections;
using System.Collections.Generic;

namespace Games.Pathfinding.AStarTest
{
	/// <summary>
	/// A* search over AStarNode2D cells. After FindPath, Solution holds the path from the start
	/// to the goal (empty when the goal cannot be reached).
	/// </summary>
	public class AStar
	{
		/// <summary>Nodes of the found path, start first.</summary>
		public ArrayList Solution { get; private set; }

		public AStar()
		{
			Solution = new ArrayList();
		}

		/// <summary>Searches the cheapest path from pStart to pGoal.</summary>
		public void FindPath(AStarNode2D pStart, AStarNode2D pGoal)
		{
			Solution = new ArrayList();
			List<AStarNode2D> open = new List<AStarNode2D> { pStart };
			List<AStarNode2D> closed = new List<AStarNode2D>();

			while (open.Count > 0)
			{
				AStarNode2D current = open[0];
				for (int i = 1; i < open.Count; i++)
				{
					if (open[i].TotalCost < current.TotalCost)
					{
						current = open[i];
					}
				}

				if (current.IsSameState(pGoal))
				{
					for (AStarNode2D node = current; node != null; node = node.Parent)
					{
						Solution.Insert(0, node);
					}
					return;
				}

				open.Remove(current);
				closed.Add(current);

				foreach (AStarNode2D successor in current.GetSuccessors())
				{
					if (IndexOfState(closed, successor) >= 0)
					{
						continue;
					}

					// A cell already waiting keeps the cheaper of its two paths.
					int index = IndexOfState(open, successor);
					if (index < 0)
					{
						open.Add(successor);
					}
					else if (successor.Cost < open[index].Cost)
					{
						open[index] = successor;
					}
				}
			}
		}

		private static int IndexOfState(List<AStarNode2D> pNodes, AStarNode2D pNode)
		{
			for (int i = 0; i < pNodes.Count; i++)
			{
				if (pNodes[i].IsSameState(pNode))
				{
					return i;
				}
			}
			return -1;
		}
	}
}

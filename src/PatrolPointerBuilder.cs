/*
 * Turns a PatrolPointAttribution's nodes into the list of positions and speeds that an agent
 * patrols. Build clears the output list, then sets the agent's stopping distance and repeat flag
 * by move type. It fills the list either with Catmull-Rom samples between nodes or with node
 * positions jittered up to RandomDistance, in forward or reverse order. Each point's speed comes
 * from a PatrolPointNode on its node, or is 1 when there is none.
 */
namespace TELRATO
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using AI;

	public class PatrolPointerBuilder
	{
		public static void Build(AIAgent agent, PatrolPointAttribution movePath, EAIMoveType type, List<PatrolPointAttribute> posList, bool inverse = false)
		{
			// The list is cleared first, so a null path or eNone leaves the caller with an empty
			// list.
			posList.Clear();

			if (movePath == null)
			{
				return;
			}

			agent.SetStoppedDistance(movePath.StoppingDistance);

			switch (type)
			{
			case EAIMoveType.eNone:
				break;
			case EAIMoveType.eOnce:
					{
						if (movePath.LineType == ELineType.Spline)
						{
							ComputeCatmull(movePath, posList);
						}
						else
						{
							BasicOrder(movePath, posList);
						}
						agent.CurrentPatrolRepeat = false;
                    }
				break;
			case EAIMoveType.eRepeat:
                    {
						if (movePath.LineType == ELineType.Spline)
						{
							ComputeCatmull(movePath, posList);
						}
						else
						{
							BasicOrder(movePath, posList);
						}
						agent.CurrentPatrolRepeat = true;
                    }
				break;
			case EAIMoveType.eRandomRepeat:
                    {
						if (movePath.LineType == ELineType.Spline)
						{
							ComputeCatmull(movePath, posList);
						}
						else
						{
							BasicOrder(movePath, posList);
						}
						agent.CurrentPatrolRepeat = true;

						// Shuffle reorders the caller's list in place; assigning its result back
						// only rebinds the local parameter.
						posList = Shuffle(posList);
                    }
				break;
			case EAIMoveType.eReverseRepeat:
                    {
						// inverse reverses only straight-line paths; spline paths are always
						// sampled forward.
						if (inverse)
						{
							if (movePath.LineType == ELineType.Spline)
							{
								ComputeCatmull(movePath, posList);
							}
							else
							{
								InverseOrder(movePath, posList);
                            }
                        }
                        else
                        {
							if (movePath.LineType == ELineType.Spline)
							{
								ComputeCatmull(movePath, posList);
							}
							else
							{
								BasicOrder(movePath, posList);
							}
                        }
						agent.CurrentPatrolRepeat = true;
                    }
				break;
			}
		}

		static void BasicOrder(PatrolPointAttribution attribution, List<PatrolPointAttribute> posList)
		{
			if (attribution == null)
			{
				return;
			}

			posList.Clear();

			List<Node> Nodes = attribution.Nodes;
			int count = Nodes.Count;

            for (int i = 0; i < count; ++i)
            {
				Vector3 newPos = Nodes[i].transform.position;

				// Each point is pushed up to RandomDistance in a random yaw, plus a random pitch
				// for the eSphere type, so repeated builds differ.
				Vector3 euler = new Vector3(0, UnityEngine.Random.Range(0.0f, 360.0f), 0);

				if (attribution.RandomType == PatrolPointAttribution.ERandomType.eSphere)
				{
					euler.x = UnityEngine.Random.Range(0.0f, 360.0f);
				}

				Quaternion rot = Quaternion.Euler(euler);

				// A zero RandomDistance keeps the node's exact position.
				if (attribution.RandomDistance != 0.0f)
				{
					newPos += rot * new Vector3(0, 0, UnityEngine.Random.Range(0.0f, attribution.RandomDistance));
				}

				float velocity = 1.0f;
				PatrolPointNode node = Nodes[i].transform.GetComponent<PatrolPointNode>();
				if (node != null)
				{
					velocity = node.velocity;
				}

				posList.Add(new PatrolPointAttribute(newPos, velocity));
			}
		}

		static void InverseOrder(PatrolPointAttribution attribution, List<PatrolPointAttribute> posList)
		{
			if (attribution == null)
			{
				return;
			}

			posList.Clear();

			List<Node> Nodes = attribution.Nodes;
			int count = Nodes.Count;

            for (int i = count-1; i >= 0; --i)
            {
				Vector3 newPos = Nodes[i].transform.position;

				Vector3 euler = new Vector3(0, UnityEngine.Random.Range(0.0f, 360.0f), 0);

				if (attribution.RandomType == PatrolPointAttribution.ERandomType.eSphere)
				{
					euler.x = UnityEngine.Random.Range(0.0f, 360.0f);
				}

				Quaternion rot = Quaternion.Euler(euler);

				// With RandomDistance at zero the range is 0 to 0, so the node position is kept.
				newPos += rot * new Vector3(0, 0, UnityEngine.Random.Range(0.0f, attribution.RandomDistance));

				float velocity = 1.0f;
				PatrolPointNode node = Nodes[i].transform.GetComponent<PatrolPointNode>();
				if (node != null)
				{
					velocity = node.velocity;
				}
				
				posList.Add(new PatrolPointAttribute(newPos, velocity));
			}
		}

		static List<PatrolPointAttribute> Shuffle(List<PatrolPointAttribute> list)
		{

			// Fisher–Yates from the end: each position i swaps with a random index from 0 to i.
			for (var i = list.Count - 1; i > 0; i--)
			{
				var randomIndex = Mathf.FloorToInt(Mathf.Floor(UnityEngine.Random.value * (i + 1)));

				PatrolPointAttribute tmp = list[i];
				list[i] = list[randomIndex];
				list[randomIndex] = tmp;
			}

			return list;
		}

		static void ComputeCatmull(PatrolPointAttribution attribution, List<PatrolPointAttribute> posList)
		{
			int count = attribution.Nodes.Count;

			List<Node> Nodes = null;

			// Open paths get the first and last node duplicated at the ends so that the end
			// segments have control points. Closed paths use the nodes as they are and wrap
			// indices instead.
			if (attribution.IsRepeat == false)
			{
				Nodes = new List<Node>();
				Nodes.Add(new Node(attribution.Nodes[0].transform));
				Nodes.AddRange(attribution.Nodes);
				Nodes.Add(new Node(attribution.Nodes[count - 1].transform));
			}
			else
			{
				Nodes = attribution.Nodes;
			}

			count = Nodes.Count;

			for (int index = 0; index < count; index++)
			{
				if (attribution.IsRepeat == false)
				{
					// With N original nodes the padded list has N + 2 entries. Skipping indices 0,
					// N and N + 1 leaves one segment per pair of adjacent original nodes; for
					// example, 4 nodes give a padded count of 6 and segments at indices 1, 2 and
					// 3.
					if (index == 0 || index == count - 1 || index == count - 2)
						continue;
				}

				float velocity = 1.0f;
				PatrolPointNode node = Nodes[index].transform.GetComponent<PatrolPointNode>();
				if (node != null)
				{
					velocity = node.velocity;
				}

				// The whole segment takes the speed of its starting node.
				DisplayCatmullRomAllSpline(index, Nodes, posList, velocity);
			}
		}

		static int ClampListAllPos(List<Node> Nodes, int pos)
		{
			// Wraps neighbour indices for closed paths: −1 becomes the last index, Count becomes 0
			// and Count + 1 becomes 1. For example, with 4 nodes, segment 3 uses nodes 2, 3, 0 and
			// 1.
			if (pos < 0)
				pos = Nodes.Count - 1;

			if (pos > Nodes.Count)
				pos = 1;
			else if (pos > Nodes.Count - 1)
				pos = 0;

			return pos;
		}

		static void DisplayCatmullRomAllSpline(int index, List<Node> Nodes, List<PatrolPointAttribute> posList, float velocity = 1.0f)
		{
			Vector3 p0 = Nodes[ClampListAllPos(Nodes, index - 1)].transform.position;
			Vector3 p1 = Nodes[index].transform.position;
			Vector3 p2 = Nodes[ClampListAllPos(Nodes, index + 1)].transform.position;
			Vector3 p3 = Nodes[ClampListAllPos(Nodes, index + 2)].transform.position;

			Vector3 lastPos = Vector3.zero;

    		const float Add = 0.1f; //보간값
			// t steps by 0.1 while it is below 1. The t = 0 sample equals p1 and is not added, so
			// only points after each segment's start are added.
			for (float t = 0; t < 1; t += Add)
			{
				Vector3 newPos = ReturnCatmullRom(t, p0, p1, p2, p3);

				if(t == 0)
				{
					lastPos = newPos;
				}
                else
                {
					posList.Add(new PatrolPointAttribute(newPos, velocity));
					lastPos = newPos;
                }
			}
		}

		static Vector3 ReturnCatmullRom(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			// Catmull-Rom with tension 0.5. At t = 0 the sum is p1, and at t = 1 the terms reduce
			// to p2, so the curve passes through p1 and p2 while p0 and p3 shape the tangents.
			Vector3 a = 0.5f * (2.0f * p1);
			Vector3 b = 0.5f * (p2 - p0);
			Vector3 c = 0.5f * (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3);
			Vector3 d = 0.5f * (-p0 + 3.0f * p1 - 3.0f * p2 + p3);

			//a + bt + ct^2 + dt^3
			Vector3 pos = a + (b * t) + (c * t * t) + (d * t * t * t);
			return pos;
		}
    }
}

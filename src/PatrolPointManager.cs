/*
 * An editor tool that scatters patrol points around its transform and draws them. CreateMovePoint
 * picks SkyPoint or GroundPoint by Type. Each of these makes a new parent object named GroupName
 * and draws random positions at a random yaw and a distance up to Radius. A position is kept only
 * if it passes a spacing test, and each kept position gets a named cube stored in the list under
 * GroupName. OnDrawGizmos shows the area and the stored points.
 */
namespace TELRATO
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using AI;

	public class PatrolPointManager : MonoBehaviour
	{
		public EPPType Type;
		public string GroupName = "PatrolPoint01";
		public float MinDistance = 50f;
		public float Height = 100;
		public float Radius = 100;
		public int Count = 10;

		public Color PointColor = new Color(1.0f, 0.0f, 1.0f, 0.5f);

		public bool ShowGrid = true;
		public Color GridColor = new Color(1.0f, 0.0f, 1.0f, 0.5f);
		readonly Dictionary<string, List<Transform>> _patrolPathList = new Dictionary<string, List<Transform>>();
		readonly Dictionary<string, Color> _patrolPointColor = new Dictionary<string, Color>();

		/// <summary>
		/// This limits the number of rejected positions per call. Rejections are counted in total,
		/// not consecutively, so a crowded area ends with fewer points than asked for.
		/// </summary>
		float MaxTryCount = 30000f;

		void Start()
		{
		}

		void Update()
		{
		}

		public void CreateMovePoint()
		{
			if (Type == EPPType.eSky)
			{
				SkyPoint();
            }
            else if(Type == EPPType.eGround)
            {
				GroundPoint();
            }
		}

		public void SkyPoint()
		{
			GameObject parent = new GameObject();
			parent.name = GroupName;
			parent.layer = LayerMask.NameToLayer("EditorSpecific");

			Vector3 randomRot = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			Vector3 randomPos = Vector3.zero;
			int createCount = 0;

			int tryCount = 0;
			// Count + 1 points are made, named from way_01 upward; for example, Count 10 gives
			// way_01 to way_11.
			while (createCount < Count + 1)
			{
    			if (tryCount >= MaxTryCount)
				{
    				break;
    			}

				// The int overload of Random.Range excludes its upper bound, so the yaw is a whole
				// degree from 0 to 358.
				randomRot.y = UnityEngine.Random.Range(0, 359);
				rotation = Quaternion.Euler(randomRot);
				randomPos.z = UnityEngine.Random.Range(0, Radius);
				// Sky points fill a cylinder of radius Radius and height Height above the
				// transform.
				randomPos.y = UnityEngine.Random.Range(0, Height);

				var makePoint = this.transform.position + (rotation * randomPos);

				// A point is rejected when any collider lies within MinDistance of it.
				if (!this.CheckOccupied(makePoint, MinDistance))
				{
    				createCount++;

    				// Reusing a GroupName appends to the existing list and keeps its first colour,
    				// but each call still makes a new parent object.
    				if (_patrolPathList.ContainsKey(GroupName))
					{
    					_patrolPathList[GroupName].Add(CreateCubeObject(parent.transform, makePoint, string.Format("way_{0:D2}", createCount)).transform);
					}
    				else
					{
    					List<Transform> patrolPoint = new List<Transform>();
    					patrolPoint.Add(CreateCubeObject(parent.transform, makePoint, string.Format("way_{0:D2}", createCount)).transform);

    					_patrolPathList.Add(this.GroupName, patrolPoint);
						_patrolPointColor.Add(GroupName, this.PointColor);
    				}
				}
				else
				{
					tryCount++;
				}

			}
		}

		public void GroundPoint()
		{
			GameObject parent = new GameObject();
			parent.name = GroupName;
			parent.layer = LayerMask.NameToLayer("EditorSpecific");

			Vector3 randomRot = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			Vector3 randomPos = Vector3.zero;

			int createCount = 0;

			int tryCount = 0;
			while (createCount < Count + 1)
			{
    			if (tryCount >= MaxTryCount)
				{
    				break;
    			}

				randomRot.y = UnityEngine.Random.Range(0, 359);
				rotation = Quaternion.Euler(randomRot);
				randomPos.z = UnityEngine.Random.Range(0, Radius);

				var makePoint = this.transform.position + (rotation * randomPos);

				// The point is snapped onto the NavMesh and rejected if it lies within MinDistance
				// of any stored point, in any group.
				if (this.FindPositionOnNav(ref makePoint))
				{
    				createCount++;

    				if (_patrolPathList.ContainsKey(GroupName))
					{
    					_patrolPathList[GroupName].Add(CreateCubeObject(parent.transform, makePoint, string.Format("way_{0:D2}", createCount)).transform);
					}
    				else
					{
    					List<Transform> patrolPoint = new List<Transform>();
    					patrolPoint.Add(CreateCubeObject(parent.transform, makePoint, string.Format("way_{0:D2}", createCount)).transform);

    					_patrolPathList.Add(this.GroupName, patrolPoint);
    				}
				}
				else
				{
					tryCount++;
				}

			}
		}

		void OnDrawGizmos()
		{
			if (!ShowGrid)
			{
				return;
			}

			DebugExtension.DebugCylinder(this.transform.position, this.transform.position + (Vector3.up * Height), this.GridColor, Radius, 60.0f, true);

			// The loop iterates a copy of the entries. Destroyed cubes compare equal to null and
			// are removed from the stored list, and i advances only past surviving entries.
			foreach (KeyValuePair<string, List<Transform>> itr in this._patrolPathList.ToList())
			{
				int i = 0;
				while (i < itr.Value.Count)
				{
					if (itr.Value[i] == null)
					{
						_patrolPathList[itr.Key].RemoveAt(i);
					}
					else
					{
						Gizmos.DrawCube(itr.Value[i].position, Vector3.one);
						i++;
					}
				}
			}
		}

		GameObject CreateCubeObject(Transform parent, Vector3 postion, string name)
		{
			GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cube.transform.SetParent(parent);
			cube.transform.position = postion;
			cube.name = name;
			cube.layer = LayerMask.NameToLayer("EditorSpecific");
			return cube;
		}

		bool CheckOccupied(Vector3 point, float radius)
		{
			Collider[] overlappedObjectColliders = Physics.OverlapSphere(point, radius);
			if (overlappedObjectColliders.Length > 0)
			{
				return true;
			}
			return false;
		}

		bool FindPositionOnNav(ref Vector3 desirePos)
		{
			NavMeshHit navHit;
			// The nearest NavMesh point within 1000 units of the desired position is taken.
			float GROUND_VERTICAL_OFFSET = 1000;
			if (NavMesh.SamplePosition(desirePos, out navHit, GROUND_VERTICAL_OFFSET, NavMesh.AllAreas))
			{
				desirePos = navHit.position;

				foreach (KeyValuePair<string, List<Transform>> mapPatrolPoint in _patrolPathList)
				{
    				foreach (Transform point in mapPatrolPoint.Value)
					{
    					if (Vector3.Distance(desirePos, point.position) < MinDistance)
						{
    						return false;
    					}
    				}
				}
				return true;
			}
			return false;
		}

    }
}

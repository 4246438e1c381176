// Stand-in for the PathologicalGames pooling add-on (PoolManager and SpawnPool): real pooling of
// prefab instances under a pool object, reusing inactive instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// The pools in the scene by name; each SpawnPool adds itself when it wakes.
	/// </summary>
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	/// <summary>
	/// A pool of instances of its prefabs. Spawn reuses an inactive instance of the prefab or makes
	/// a new one; Despawn sends it back inactive.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name in PoolManager.Pools; the object's name when empty.</summary>
		public string poolName = "";
		/// <summary>The prefabs Spawn(name) finds by name.</summary>
		public List<Transform> prefabs = new List<Transform>();

		readonly Dictionary<Transform, List<Transform>> instances = new Dictionary<Transform, List<Transform>>();
		readonly List<Transform> spawned = new List<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
				poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
				PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// Spawns the prefab of that name in prefabs.
		/// </summary>
		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabs.Find(p => p.name == prefabName));
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			List<Transform> list;
			if (!instances.TryGetValue(prefab, out list))
			{
				list = new List<Transform>();
				instances[prefab] = list;
			}
			list.RemoveAll(t => t == null);

			Transform inst = list.Find(t => !t.gameObject.activeSelf);
			if (inst == null)
			{
				inst = (Transform)Object.Instantiate(prefab, pos, rot);
				list.Add(inst);
			}
			inst.parent = transform;
			inst.position = pos;
			inst.rotation = rot;
			if (!spawned.Contains(inst))
				spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		/// <summary>
		/// Tells the instance it is despawned, then puts it back under the pool, inactive.
		/// </summary>
		public void Despawn(Transform instance)
		{
			spawned.Remove(instance);
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = transform;
		}

		/// <summary>
		/// Despawns every instance spawned and not despawned since.
		/// </summary>
		public void DespawnAll()
		{
			foreach (Transform inst in spawned.ToArray())
			{
				if (inst != null)
					Despawn(inst);
			}
			spawned.Clear();
		}
	}
}

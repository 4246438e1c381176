/*
 * On Awake, adds a ChildSpawn component to each direct child of the Other, Vehicles, Coins and
 * People groups. Each time the pool despawns this module, it calls Spawn on all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class SpawnModule : MonoBehaviour {

	string[] dynamicLists = new string[]
	{
		"Other", 
		"Vehicles", 
		"Coins",
		"People"
	};
	
	List<ChildSpawn> childrenSpawns;
	
	void Awake()
	{
		childrenSpawns = new List<ChildSpawn>();
		
		for(int i=0; i < dynamicLists.Length; i++)
		{
			Transform parent = transform.FindChild(dynamicLists[i]);
			
			if(parent != null)
			{
				foreach(Transform spawn in parent)
				{
					ChildSpawn cs = spawn.gameObject.AddComponent<ChildSpawn>();
					childrenSpawns.Add(cs);
				
				}
			}
		}
	}
	
	void OnDespawned(SpawnPool Pool)
	{
		for(int i=0; i < childrenSpawns.Count; i++)
		{
			childrenSpawns[i].Spawn();
		}
	}
}

/*
 * Spawns one prefab picked by weighted random from datas, through the scene's Pooler when it lists
 * that name and by Instantiate otherwise. Awake must run first, since it caches the transform and
 * pooler that the spawn methods use.
 */
using UnityEngine;
using System;
public class Spawner : MonoBehaviour
{
	[System.Serializable]
	public class SpawnData
	{
		[Tooltip("Name of object")]
		public string name;
		[Tooltip("Prefab to spawn")]
		public GameObject prefab;
		[Tooltip("Relative chance to spawn")]
		public float chance = 1f;
	}
	public SpawnData[] datas;
	public event Action<Transform> Spawned;
	protected Transform _transform;
	protected Pooler pooler;

	protected virtual void Awake()
	{
		_transform = transform;
		if (!pooler)
		{
			pooler = FindObjectOfType<Pooler>();
		}
	}

	public Transform Spawn(Vector3 position, Quaternion rotation)
	{
		// With an empty datas array, a new empty GameObject at the given pose is returned instead.
		int selectedIndex = ChooseRandomIndex();
		if (selectedIndex != -1)
		{
			return Spawn(datas[selectedIndex], position, rotation);
		}
		else
		{
			Transform t = new GameObject().transform;
			t.position = position;
			t.rotation = rotation;
			return t;
		}
	}

	public virtual int ChooseRandomIndex()
	{
		if (datas.Length > 0)
		{
			if (datas.Length == 1)
			{
				return 0;
			}
			// Weighted pick: chances 1 and 3 give a total of 4; a roll of 2.5 fails 2.5 < 1, drops
			// to 1.5, and 1.5 < 3 selects index 1.
			float totalChance = 0;
			foreach (var d in datas)
				totalChance += d.chance;
			
			float chance = UnityEngine.Random.value * totalChance;
			for (int i = 0; i < datas.Length; i++)
			{
				if (chance < datas[i].chance)
				{
					return i;
				}
				chance -= datas[i].chance;
			}
			// Reached only when float rounding leaves the roll at or above the summed chances; the
			// first entry is used.
			return 0;
		}
		return -1;
	}
	public virtual Transform Spawn()
	{
		return Spawn(_transform.position, _transform.rotation);
	}

	protected void OnSpawned(Transform t)
	{
		if (Spawned != null)
		{
			Spawned(t);
		}
	}

	protected Transform Spawn(SpawnData data, Vector3 position, Quaternion rotation)
	{
		if (pooler && pooler.NameInList(data.name))
		{
			return pooler.Create(data.name, position, rotation);
		}
		else
		{
			return ((GameObject)Instantiate(data.prefab, position, rotation)).transform;
		}
	}
}

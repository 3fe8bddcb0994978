/*
 * Spawns coins at random points inside a box centered on the object. It can spawn them singly, or
 * as a row of coinsPerGroup coins laid along a direction within about ten degrees of world
 * forward.
 */
using System.Collections.Generic;
using UnityEngine;
public class CoinSpawner : Spawner
{
	[Tooltip("Size of space in which to spawn")]
	public Vector3 size=Vector3.one;
	[Tooltip("Number of coins spawned per group")]
	public int coinsPerGroup=5;
	[Tooltip("Space between individual coins")]
	public float coinSpacing=10f;
	private float nextGroupPosition;
	public Transform[] SpawnBatch()
	{
		List<Transform> list=new List<Transform>();
		Vector3 basePosition=_transform.TransformPoint(Vector3.Scale(new Vector3(Random.value,Random.value,Random.value),size)-size*0.5f);
		int angle=Random.Range(-10,10);
		float length=coinsPerGroup*coinSpacing;
		Quaternion rotation=Quaternion.AngleAxis(angle,Vector3.up);
		Vector3 test=(rotation*Vector3.forward)*length+basePosition;
		Vector3 origin=basePosition;
		// Only the end point's x is clamped, to half the box width around the object's world
		// position. This can change the row's direction but not its spacing, because each step is
		// normalized to coinSpacing.
		Vector3 target=new Vector3(Mathf.Clamp(test.x,transform.position.x-size.x/2,transform.position.x+size.x/2),test.y,test.z);
		Vector3 spacing=(target-basePosition).normalized*coinSpacing;
		for(int i=coinsPerGroup;i>0;i--)
		{
			Transform coin=Spawn(origin,Quaternion.identity);
			OnSpawned(coin);
			list.Add(coin);
			origin+=spacing;
		}
		return list.ToArray();
	}
	public override Transform Spawn()
	{
		Vector3 v=_transform.TransformPoint(Vector3.Scale(new Vector3(Random.value,Random.value,Random.value),size)-size*0.5f);
		Transform t=Spawn(v,Quaternion.identity);
		OnSpawned(t);
		return t;
	}
	protected void OnDrawGizmos()
	{
		Gizmos.color=Color.green;
		Gizmos.DrawWireCube(GetComponent<Transform>().position,size);
	}
}

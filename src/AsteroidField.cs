/*
 * Spawner that places prefabs at random points inside a box centred on its transform, with a
 * random rotation and a size picked from the current difficulty's scale factors. Awake records
 * each prefab's x scale once, so scaling is relative to the prefab and never compounds.
 */
using System;
using UnityEngine;
using System.Linq;

public class AsteroidField : Spawner
{
	[Tooltip("Region in world space to spawn things")]
	public Vector3 region = Vector3.one;
	
	private float[] baseScales;
	
	private float[] scales;
	
	protected override void Awake()
	{
		base.Awake();
		this.baseScales = new float[this.datas.Length];
		for (int i = 0; i < this.datas.Length; i++)
		{
			this.baseScales[i] = this.datas[i].prefab.transform.localScale.x;
		}
		// Single throws unless exactly one difficulty entry matches the session's level.
		this.scales = (from ds in DifficultySettings.Instance.settings
		               where ds.level == Session.instance.difficulty
		               select ds).Single().scaleFactors;
	}
	
	public override Transform Spawn()
	{
		// Each component is uniform in [0,1) times region, shifted by -region/2. For example,
		// region (10,10,10) gives offsets from -5 to 5 around the position.
		var v = Vector3.Scale(new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), region) + _transform.position - 0.5f * region;
		int index = this.ChooseRandomIndex();
		Transform t = this.Spawn(datas[index], v, UnityEngine.Random.rotation);
		// A base scale of 2 and a picked factor of 1.5 give a uniform scale of 3.
		float scale = scales[UnityEngine.Random.Range(0, this.scales.Length)] * this.baseScales[index];
		t.transform.localScale = new Vector3(scale, scale, scale);
		return t;
	}
	
	protected void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, region);
	}
}

/*
 * Assigns each listed material the render queue of its group in Awake, then removes itself.
 * Because materials are shared assets, every renderer using them draws in that queue.
 */
using System;
using UnityEngine;

public class RenderQueueSorter :
	MonoBehaviour
{
	[Serializable]
	public class QueueGroup
	{
		public Material[] materials;
		public int queue;
	}

	public QueueGroup[] queueGroups;

	private static bool queuesSet = false;

	private void Awake()
	{
		if (queuesSet)
		{
			Destroy(this);
			return;
		}
		else
		{
			for (int queueGroupIndex = 0;
				queueGroupIndex < this.queueGroups.Length;
				++queueGroupIndex)
			{
				QueueGroup queueGroup = this.queueGroups[queueGroupIndex];

				for (int materialIndex = 0;
					materialIndex < queueGroup.materials.Length;
					++materialIndex)
				{
					// Empty material slots are skipped.
					if (queueGroup.materials[materialIndex] != null)
					{
						queueGroup.materials[materialIndex].renderQueue = queueGroup.queue;
					}
				}
			}
		}
		Destroy(this);
	}
}

/*
 * Starts the session's level, first picking a random non-AR level when none is set.
 */
using System.Linq;
using UnityEngine;
public class PlayMenu : Menu
{
	public void PlayNow()
	{
		if(string.IsNullOrEmpty(Session.instance.level))
		{
			LevelMetadata[] metadatas=LevelMetadatas.Instance.levelMetadatas.Where(lm=>!lm.ar).ToArray();
			Session.instance.level=metadatas[UnityEngine.Random.Range(0,metadatas.Length)].level;
		}
		Session.instance.Load();
	}
}

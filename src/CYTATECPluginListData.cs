using System;
using UnityEngine;

/// <summary>
/// Serializable so the entries kept in CYTATECPluginList are saved with the object.
/// </summary>
[Serializable]
public class CYTATECPluginListData
{
	public GameObject obj;
	public PLUGINS plugin;
	
	public CYTATECPluginListData(GameObject newObj, PLUGINS newPlugin)
	{
		obj = newObj;
		plugin = newPlugin;
	}
}

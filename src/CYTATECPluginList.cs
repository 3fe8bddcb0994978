using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CYTATECPluginList : MonoBehaviour {
    /// <summary>
    /// Hidden from the Inspector, but because the field is public it is still serialized.
    /// </summary>
    [HideInInspector]
    public List<CYTATECPluginListData> pluginList = new List<CYTATECPluginListData>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

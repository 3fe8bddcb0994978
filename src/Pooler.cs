/*
 * Recycles GameObjects by name. Create reuses a deactivated instance from that name's stack, or
 * else instantiates the matching prefab from the objects list. DestroyObject deactivates an active
 * instance, pushes it back onto its name's stack and raises Destroyed. Two maps hold the shared
 * state: active instances mapped to their name, and names mapped to stacks of inactive instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pooler : MonoBehaviour 
{
	[Serializable] public class ObjectByName
	{
		public string name;
		public GameObject prefab;
	}
	
	public event Action<GameObject> Destroyed;
	public ObjectByName[] objects;
	
	/// <summary>
	/// Create adds a name's stack on first use, so DestroyObject can always push to it for any
	/// object that Create handed out.
	/// </summary>
	Dictionary<string, Stack<GameObject>> inactiveObjects = new Dictionary<string, Stack<GameObject>>();
	Dictionary<GameObject, string> activeObjects = new Dictionary<GameObject, string>();  // Setting value as a string to create better error messages.

	public Pooler()
	{
	}	
	
	public Transform Create(string name, Vector3 position, Quaternion rotation ) 
	{
		if (inactiveObjects.ContainsKey(name))
		{
			Stack<GameObject> stackForType = inactiveObjects[name];
			if (stackForType.Count > 0) 
			{	
				GameObject obj = stackForType.Pop();
				Transform objTransform = obj.transform;
				objTransform.position = position;
				objTransform.rotation = rotation;
				obj.SetActive(true);
				activeObjects[obj] = name;
				return objTransform;
			}
			else 
			{
				return CreateNewObject(name, position, rotation);
			}
		}
		
		// There are no objects in the pool with this name, so let's create a new one and return that.
		inactiveObjects.Add(name, new Stack<GameObject>());
		return CreateNewObject(name, position, rotation);
	}
	
	public bool NameInList( string name )
	{
		return objects.Any( obn => obn.name == name );
	}
	
	public bool ContainsActiveObject(GameObject obj) 
	{
		return activeObjects.ContainsKey(obj);
	}
	
	public bool ContainsInactiveObject(GameObject obj) 
	{
		foreach (Stack<GameObject> stack in inactiveObjects.Values) 
		{
			if (stack.Contains(obj))
				return true;
		}
		return false;
	}

	public bool ContainsObject(GameObject obj) 
	{
		return ContainsActiveObject(obj) || ContainsInactiveObject(obj);
	}

	public void DestroyObject(GameObject obj) 
	{
		// Objects that are not currently active in this pool are ignored, including ones already
		// returned, so a second return does nothing.
		if (ContainsActiveObject(obj)) 
		{
			string name = activeObjects[obj];
			activeObjects.Remove(obj);
			obj.SetActive(false);
			inactiveObjects[name].Push(obj);
			
			if( Destroyed != null )
				Destroyed( obj );
		}
	}
	
	Transform CreateNewObject(string name, Vector3 position, Quaternion rotation) 
	{
		// Single throws unless exactly one entry in objects has this name, so each requested name
		// must be listed once.
		GameObject prefab = objects.Where( obn => obn.name == name ).Single().prefab;
		
		GameObject newObj = (GameObject) Instantiate(prefab, position, rotation);
		activeObjects[newObj] = name;
		
		return newObj.transform;
	}
}

/*
 * Returns the GameObject's component of type T, adding one when GetComponent finds none.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static T GetOrAddComponent< T >(this GameObject go) where T : Component
	{
		T t = go.GetComponent<T>();
		if (t == null)
		{
			t = go.AddComponent<T>();
		}
		return t;
	}
}

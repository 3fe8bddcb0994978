using UnityEngine;

public static class ComponentExtensions
{
	// Gets a component and casts it to the specified type.
	// Useful for interfaces!
	public static T GetComponentByType<T>( this Component c ) where T : class
	{
		return c.GetComponent(typeof(T)) as T;
	}
}

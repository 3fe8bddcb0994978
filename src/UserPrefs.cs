/*
 * Static typed wrappers over PlayerPrefs: UserPrefs.Float[key] and UserPrefs.Bool[key] read and
 * write values, and each write saves PlayerPrefs to disk at once. Bools are stored as 1 or 0, and
 * any nonzero int reads as true.
 */
using UnityEngine;
public static class UserPrefs
{
	static UserPrefs()
	{
		Float = new FloatPref();
		Bool = new BoolPref();
	}
	public static FloatPref Float { get; private set; }
	public static BoolPref Bool { get; private set; }
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public class FloatPref
	{
		public float this[string key]
		{
			get
			{
				return PlayerPrefs.GetFloat(key);
			}
			set
			{
				PlayerPrefs.SetFloat(key, value);
				PlayerPrefs.Save();
			}
		}
	}
	public class BoolPref
	{
		public bool this[string key]
		{
			get
			{
				return PlayerPrefs.GetInt(key) != 0;
			}
			set
			{
				PlayerPrefs.SetInt(key, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}
	}
}

/*
 * Flips an Animator bool parameter to the opposite of its current value.
 */
using UnityEngine;

public static class AnimatorExtensions
{
	public static void ToggleBool( this Animator a, string parameter )
	{
		a.SetBool( parameter, !a.GetBool( parameter ) );
	}
}

/*
 * Both static methods have empty bodies, so calling them has no effect.
 */
using UnityEngine;

public static class TestFlight
{
	public static void TakeOff( string appToken )
	{
	}

	public static void LogPreformatted( string message)
	{
	}

}

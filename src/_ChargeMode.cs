/*
 * An enum of four charge modes: Once, Clamp, Loop and PingPong.
 */
using UnityEngine;

public enum _ChargeMode
{
	Once,
	Clamp,
	Loop,
	PingPong
}

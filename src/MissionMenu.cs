/*
 * Declares a Menu subclass that adds no members of its own.
 */
using UnityEngine;
public class MissionMenu : Menu
{

}

/*
 * Menu subclass with no members of its own, giving the vehicle menu a distinct component type.
 */
using UnityEngine;

public class VehicleMenu : Menu
{
}

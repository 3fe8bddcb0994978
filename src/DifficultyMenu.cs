/*
 * A menu with no behavior beyond the base Menu.
 */
using UnityEngine;
public class DifficultyMenu : Menu
{

}

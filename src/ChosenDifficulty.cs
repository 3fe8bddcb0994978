/*
 * Marks a chooser page with the difficulty level it selects.
 */
using UnityEngine;using System.Collections;
public class ChosenDifficulty : MonoBehaviour
{
	public DifficultyLevel difficulty;
}

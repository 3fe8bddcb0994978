/*
 * Writes the centered page's difficulty into the proposed session and shows its name. Exactly one
 * matching setting must exist, or Single throws.
 */
using System.Linq;
using UnityEngine;
public class DifficultyChooser : Chooser
{
	public UILabel difficultyName;
	protected override void UpdateChoice(GameObject selectedObject)
	{
		ChosenDifficulty chosenDifficulty=selectedObject.GetComponent<ChosenDifficulty>();
		Session.proposed.difficulty=chosenDifficulty.difficulty;
		difficultyName.text=DifficultySettings.Instance.settings.Where(ds=>ds.level==chosenDifficulty.difficulty).Single().name;
	}
}

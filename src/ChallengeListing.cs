/*
 * Shows one challenge row on a UIWidget. The setters push the title, description and formatted
 * reward into their labels. Status fades the row and swaps the trophy, reward and completed
 * visuals by alpha. The widget is fetched in Awake, so Status can't be set before Awake has run.
 */
using UnityEngine;using System.Collections;
[RequireComponent(typeof(UIWidget))]
public class ChallengeListing : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UISprite trophy;
	public UISprite completedTrophy;
	public UILabel completedLabel;
	public UILabel reward;
	private UIWidget widget;
	public string ChallengeName
	{
		get;
		set;
	}
	
	/// <summary>
	/// Write-only. Each state sets all five alphas, so nothing from an earlier state shows through.
	/// </summary>
	public CompletionState Status
	{
		set
		{
			switch(value)
			{
			case CompletionState.PreviouslyCompleted:
				widget.alpha=0.5f;
				trophy.alpha=0f;
				completedTrophy.alpha=1f;
				reward.alpha=0f;
				completedLabel.alpha=1f;
				break;
			case CompletionState.JustCompleted:
				widget.alpha=1f;
				trophy.alpha=1f;
				completedTrophy.alpha=0f;
				reward.alpha=1f;
				completedLabel.alpha=0f;
				break;
			case CompletionState.Incomplete:
				widget.alpha=0.5f;
				trophy.alpha=0f;
				completedTrophy.alpha=0f;
				reward.alpha=1f;
				completedLabel.alpha=0f;
				break;
			default:
				widget.alpha=1f;
				trophy.alpha=0f;
				completedTrophy.alpha=0f;
				reward.alpha=1f;
				completedLabel.alpha=0f;
				break;
			}
		}
	}
	
	public int Reward
	{
		set
		{
			// N0 adds group separators for the current culture, so 12500 becomes 12,500.
			reward.text=value.ToString("N0");
		}
	}
	
	public string Title
	{
		set
		{
			titleLabel.text=value;
		}
	}
	
	public string Description
	{
		set
		{
			descriptionLabel.text=value;
		}
	}
	
	
	public enum CompletionState
	{
		Incomplete,JustCompleted,PreviouslyCompleted
	}
	
	protected void Awake()
	{
		widget=GetComponent<UIWidget>();
	}
}

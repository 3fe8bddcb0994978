/*
 * On enable, shows the bronze, silver and gold time limits for the proposed difficulty and
 * vehicle, each as minutes:seconds.
 */
using System;
using UnityEngine;
using System.Linq;
public class MedalList : MonoBehaviour {
	public UILabel bronzeTimeLabel;
	public UILabel silverTimeLabel;
	public UILabel goldTimeLabel;
	protected void OnEnable()
	{
		DifficultySetting setting=DifficultySettings.Instance.settings.Where(ds=>ds.level==Session.proposed.difficulty).Single();
		DifficultySetting.VehicleTimes vehicleTimeLimits=setting.times.Where(vt=>vt.vehicle==Session.proposed.vehicle).Single();
		UpdateMedalTime(vehicleTimeLimits.bronzeTimeLimit,bronzeTimeLabel);
		UpdateMedalTime(vehicleTimeLimits.silverTimeLimit,silverTimeLabel);
		UpdateMedalTime(vehicleTimeLimits.goldTimeLimit,goldTimeLabel);
	}
	private static void UpdateMedalTime(float time,UILabel label){
		TimeSpan t=TimeSpan.FromSeconds(time);
		// For example, 95 seconds gives 1:35. The minutes part leaves out whole hours, so 3700
		// seconds gives 1:40.
		label.text=string.Format("{0}:{1}",t.Minutes,t.Seconds.ToString("D2"));
	}
}

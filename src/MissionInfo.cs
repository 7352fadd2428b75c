/*
 * Shows mission progress as done / total text: 0 / 5 after InitTotalMissionCount(5), then 2 / 5
 * after FreshComplete(2).
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionInfo : MonoBehaviour {
	public Text		infoText;

	[SerializeField]
	int currentMissionCompleteCount;

	[SerializeField]
	int	TotalMissionCount;

	public void InitTotalMissionCount(int totalCount)
	{
		currentMissionCompleteCount = 0;
		TotalMissionCount			= totalCount;
		
		infoText.text				= currentMissionCompleteCount.ToString()+" / "+TotalMissionCount.ToString();
	}

	public void FreshComplete(int completeCount)
	{
		// An unchanged count skips rewriting the text.
		if(currentMissionCompleteCount==completeCount)
		{
			return;
		}
		currentMissionCompleteCount	= completeCount;
		infoText.text				= currentMissionCompleteCount.ToString()+" / "+TotalMissionCount.ToString();
	}
}

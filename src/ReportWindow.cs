/*
 * Short-lived message popup. Init shows the text shortened by CutLines(40), shows or hides the
 * report button, and schedules closing after two seconds. Reporting sends the full, uncut text
 * through ReportSystem.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReportWindow : WindowComponent
{
	string text;

	public void onReport()
	{
		_.GetSystem<ReportSystem>().SendReport(text);
	}

    public void Init(string text, bool showReportButton = true)
    {
        this.text = text;
        GetElementByName<Text>("text").text =text.CutLines(40); 
        GetElementByName("reportButton").SetActive(showReportButton);
        StartCoroutine(AutoClose());
    }

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(2f);

        onCloseClick();
    }
}

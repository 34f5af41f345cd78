/*
 * Fills the championship-finished window. Three lockit keys become its texts, and the whole
 * response is read as a RewardDTO whose rewards are added under "swipe".
 */
using UnityEngine;

public class ChampionshipFinished : WindowComponent
{
    public void fillWithData(string textTopic, string textMessage, string textReceived, JS.Data data)
    {
        GetElementByName<UnityEngine.UI.Text>("textTopic").text = GetLockit(textTopic);
        GetElementByName<UnityEngine.UI.Text>("textMessage").text = GetLockit(textMessage);
        GetElementByName<UnityEngine.UI.Text>("textReceived").text = GetLockit(textReceived);

        RewardDTO _dto = JS.Serialization.Deserialize<RewardDTO>(data);
        _.GetSystem<WindowSystem>().AddRewards(GetElementByName("swipe"), _dto);
    }
}

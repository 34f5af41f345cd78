/*
 * Shows a talent's image; its button, cleared first so repeated Init keeps one handler, opens
 * TalentInfo with that talent's image, name and description.
 */
using UnityEngine.UI;

public class TalentItem : WindowElement
{
    internal void Init(TalentDTO talentDTO)
    {
        _.TextureManager.SetTexture(GetElementByName<Image>("image"), talentDTO.img);

        GetElementByName<Button>("btn").onClick.RemoveAllListeners();
        GetElementByName<Button>("btn").onClick.AddListener(() => {
            _.WindowsManager.OpenWindow<TalentInfo>().prepare(talentDTO.img, talentDTO.name, talentDTO.description);
        });
    }
}

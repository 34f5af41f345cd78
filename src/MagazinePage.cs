/*
 * Fills one page of an opened magazine: background, page number, fish name and image, current set
 * number, token amount and progress toward the next set. The click action is added, not replaced,
 * so each instance is meant to be filled once.
 */
using BRARIMEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MagazinePage : MonoBehaviour
{
    public Text fishName;
    public Text fishLevel;
    public Text tokenAmount;
    public Text progressBarText;
    public Text pageNumber;
    public Image fishFace;
    public Image backgroundImage;
    public RectTransform progress;
    public Button presser;

    public void Fill(MagazinePageDTO pageDTO, int pageNum, UnityAction onClick, string bgURL)
    {
        _.TextureManager.SetTexture(this.backgroundImage, bgURL);
        this.pageNumber.text = pageNum.ToString();
        this.presser.onClick.AddListener(onClick);
        ShopItemDTO fish = _.Model.FisheryModel.GetFish(pageDTO.token.id, true);
        this.fishName.text = fish.name;
        this.fishLevel.text = pageDTO.sets.current.number.ToString();
        this.tokenAmount.text = pageDTO.amount.ToString();
        // A null next set means the last set is reached. The bar is then full and the text shows
        // only the token count.
        if (pageDTO.sets.next != null)
        {
            // For example, 3 tokens toward a 10-token set shows "3/10" and a width of 0.3 × 284 =
            // 85.2.
            this.progressBarText.text = pageDTO.token.amount + "/" + pageDTO.sets.next.tokens;
            this.setProgress(((float) pageDTO.token.amount) / ((float) pageDTO.sets.next.tokens));
        }
        else
        {
            this.progressBarText.text = pageDTO.token.amount.ToString();
            this.setProgress(1f);
        }
        _.TextureManager.SetTexture(this.fishFace, fish.big_img_url);
    }

    private void setProgress(float value)
    {
        // Clamping keeps the bar within 0–284 even if the tokens exceed the target.
        value = Mathf.Clamp01(value);
        this.progress.SetWidth(value * 284f);
    }
}

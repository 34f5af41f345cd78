/*
 * Steps the sibling Slider down or up by clickThreshold from two buttons, optionally snapping the
 * result to a multiple of 5 within the slider's range.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderWithButtons : MonoBehaviour {

    public Button LeftButton;
    public Button RightButton;
    public bool roundToNearestThreshold = false;
    public int clickThreshold;

    void Awake() {
        LeftButton.onClick.AddListener(() => {
            GetComponent<Slider>().value -= clickThreshold;
            if (roundToNearestThreshold) {
                roundToThreshold();
            }
        });

        RightButton.onClick.AddListener(() => {
            GetComponent<Slider>().value += clickThreshold;
            if (roundToNearestThreshold) {
                roundToThreshold();
            }
        });
    }

    /// <summary>
    /// Rounds the truncated value to the nearest multiple of 5, with remainders 3 and 4 going up:
    /// 17 gives 15 and 18 gives 20. The result is then clamped to minValue and maxValue.
    /// </summary>
    void roundToThreshold() {
        int val = (int)GetComponent<Slider>().value;
        int remMod5 = val % 5;
        int result = ((val / 5) * 5) + (remMod5 > 2 ? 5 : 0);
        if (result < GetComponent<Slider>().minValue) {
            result = (int)GetComponent<Slider>().minValue;
        }
        if (result > GetComponent<Slider>().maxValue) {
            result = (int)GetComponent<Slider>().maxValue;
        }
        GetComponent<Slider>().value = result;
    }

}

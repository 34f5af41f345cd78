/*
 * Shows one fish entry of a multi-item day and, for the Trainings and TokensSpend variants, a
 * button whose action depends on the item's training state. Init reads three states from
 * item.training: no training with a training set (start once enough tokens), no training and no
 * set (exchange), or a training running (skip). OnClick checks the same states in the same order
 * to send the matching request, and every request path calls onRefresh so the owner reloads the
 * data. Update calls onRefresh once a running training's timer is used up.
 */
using JS;
using System;
using UnityEngine;
using UnityEngine.UI;
using BRARIMEX;

public class MagazineEventOpenedContainer : MonoBehaviour
{
    [SerializeField]
    RectTransform propertiesContainer;

    [SerializeField]
    RectTransform buttonTransform;
    [SerializeField]
    Button button;
    [SerializeField]
    Text buttonText;

    [SerializeField]
    InjectPrefab fishIP;

    [SerializeField]
    DisplayableProperty firstProperty;
    [SerializeField]
    DisplayableProperty secondProperty;

    [SerializeField]
    Image knowledgeIcon;
    [SerializeField]
    Image exchangeIcon;
    [SerializeField]
    Image buttonIcon;
    [SerializeField]
    Image pointsBG;
    [SerializeField]
    RectTransform secTextRect;

    MagazineEventVariant variant;

    ShopItemDTO fish;
    MagazineEventVariantsDTOs.Item item;
    /// <summary>
    /// Called after a request or when the training timer runs out; the day controller passes the
    /// window's RefreshDay here.
    /// </summary>
    Action onRefresh;

    /// <summary>
    /// Set only while a training runs; otherwise it stays null and Update does nothing.
    /// </summary>
    UnscaledTimer? timer;

    public void Init(MagazineEventVariant variant, MagazineEventVariantsDTOs.Item item, Action onRefresh)
    {
        this.item = item;
        this.onRefresh = onRefresh;
        this.variant = variant;
        fish = _.Model.FisheryModel.GetFish(item.id, true);
        fishIP.GetComponentFromInstance<ShowMeAFish>().Init(fish, true);

        if (variant == MagazineEventVariant.TokensSpend ||
            variant == MagazineEventVariant.Trainings)
        {
            buttonTransform.gameObject.SetActive(true);
            // Moved to the last sibling so the button comes after the other children of its
            // parent.
            buttonTransform.SetAsLastSibling();
            buttonText.text = OftenUsedLockits.GetLockit("fls.fish.magazine.trainings.button.train");
            button.onClick.AddListener(OnClick);

            if (item.training.training == null)
            {
                if (item.training.training_set != null)
                {
                    // Progress as owned/required tokens, e.g. 3/5 leaves the button disabled and
                    // 5/5 turns the points background green.
                    secondProperty.Init(null, item.training.tokens + "/" + item.training.training_set.tokens);
                    if (item.training.tokens >= item.training.training_set.tokens)
                    {
                        pointsBG.color = Color.green;
                    }
                    else
                    {
                        button.interactable = false;
                    }
                }
                else
                {
                    // With no training set the entry switches to the exchange look:
                    // exchange.tokens in the second property and the exchange's total knowledge in
                    // the button label, with the button disabled when that knowledge is 0.
                    pointsBG.color = new Color(0.93f, 0.74f, 0.87f);
                    exchangeIcon.enabled = true;
                    knowledgeIcon.enabled = false;
                    secondProperty.Init(null, item.training.exchange.tokens.ToString());
                    buttonText.text = OftenUsedLockits.GetLockit("fishInfoPointsExchange") + ": " + item.training.exchange.total.knowledge;
                    if (item.training.exchange.total.knowledge == 0)
                    {
                        button.interactable = false;
                    }
                }
            }
            else
            {
                timer = new UnscaledTimer(item.training.training.duration);
                // DisplayableProperty stores this lambda and reruns it each second, so the
                // remaining-time text follows timer.Value.time.
                secondProperty.Init(null, t => t.text = OftenUsedLockits.GetLockit("fls.fish.skills.trainings.next_in") + " " + Utils.GetTimeString(timer.Value.time));
                buttonText.text = OftenUsedLockits.GetLockit("fls.fish.skills.trainings.button_skip") + " " + item.training.training.skip.value;
                knowledgeIcon.enabled = false;
                secTextRect.SetWidth(secTextRect.GetWidth() + 100);
                buttonIcon.sprite = Currency.FromId(item.training.training.skip.currency).GetSprite();
            }
        }
        else
        {
            // Other variants show no button; the second property shows the item's total.
            buttonTransform.gameObject.SetActive(false);
            secondProperty.Init(null, item.total.ToString());
        }

        firstProperty.Init(OftenUsedLockits.GetLockit("fls.fish.magazine.variants.value"),
            item.points + " " + OftenUsedLockits.GetLockit("pkt"));
    }

    /// <summary>
    /// Exchange sends fish.id and refreshes only in the response callback; start and skip send
    /// item.id and refresh at once without waiting. With too few tokens nothing is sent.
    /// </summary>
    void OnClick()
    {
        if (item.training.training == null)
        {
            if (item.training.training_set == null)
            {
                _.Endpoints.Send(MessageType.EXCHANGE_KNOWLEDGE, new object[] { fish.id }, true, null, (obj) =>
                {
                    onRefresh();
                });
            }
            else if (item.training.tokens >= item.training.training_set.tokens)
            {
                _.Endpoints.Send(MessageType.START_TRAINING, new object[] { item.id }, false);
                onRefresh();
            }
        }
        else
        {
            _.Endpoints.Send(MessageType.SKIP_TRAINING, new object[] { item.id }, false);
            onRefresh();
        }
    }

    /// <summary>
    /// Runs every frame and calls onRefresh on each frame in which the timer's time is zero or
    /// less.
    /// </summary>
    void Update()
    {
        if (timer != null && timer.Value.time <= 0)
        {
            onRefresh();
        }
    }
}

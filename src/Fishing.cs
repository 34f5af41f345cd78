/// <summary>
/// Base for one fishing attempt: it holds the tuning values from FishingParams, the current Chapter
/// and the per-frame fight step, while subclasses supply casting, the minigame and which chapters
/// show circles. The chapter setter runs its UI side effects only when the value changes, so
/// entering NotFishing returns to the main screen and hides the rod once. fightWithFish moves the
/// arc and pull progress each frame and ends the attempt through FishingSystem.finishFishing.
/// </summary>
public abstract class Fishing
{
    protected FishingSystem fishingSystem;
    protected SoundSystem soundSystem;

    protected double onNoPullIncrease;  // отвал вправо, пример -0.1
    protected double onPullIncrease;    // наклон влево, пример 0.16
    protected double onPullProgressIncrease; //  процесс вытаскивания рыбы, пример 7.0f
    protected double timeForReaction;   // время для реакции на забрасывание
    protected double timeToBite; // время, через которое клюнет  
    protected double pullProgress;       // прогресс>=100, рыбу вытащили, <0, рыба сорвалась, rodAngle<0 то же

    public double minigameArc = 50;
    public int tryAgainBanknotes; //стоимость перезабрасывания

    public bool isPulling;

    public Fishing(FishingSystem system, FishingParams msg, SoundSystem soundSystem)
    {
        this.soundSystem = soundSystem;

        fishingSystem = system;

        Update(msg);

        // _chapter already defaults to CastingRod, the first enum value, so this assignment
        // changes nothing and the setter's side effects do not run.
        chapter = Chapter.CastingRod;
    }

    private Chapter _chapter;

    public Chapter chapter
    {
        get
        {
            return _chapter;
        }
        set
        {
            if (_chapter != value)
            {
                UnityEngine.Debug.Log("Changing chapter to: " + value);
                if (value == Chapter.NotFishing)
                {
                    _.WindowsManager.GoToMainScreen();
                    _.GetSystem<FishingSystem>().rodBehavior.gameObject.SetActive(false);
                }

                if (value == Chapter.WaitingForReaction)
                {
                    fishingSystem.miniGameWindow.GetElementByName("buttonPullout").SetActive(false);

                    //NOTICE: Vibrate in if set in options
                    if (_.GetSystem<SettingsSystem>().VibrationEnabled)
                    {
                        UnityEngine.Handheld.Vibrate();
                    }
                }

                if (value == Chapter.FightingWithFish)
                {
                    // The popup animation plays only when the message text, which
                    // FishingSystem.updateMinigame sets, is non-empty.
                    string fightingMessage = fishingSystem.miniGameWindow.minigameMessagePopup.GetComponentInChildren<UnityEngine.UI.Text>().text;
                    if (fightingMessage != null && fightingMessage != string.Empty)
                    {
                        fishingSystem.miniGameWindow.minigameMessagePopup.GetComponent<UnityEngine.Animation>().Play();
                    }
                }

                fishingSystem.miniGameWindow.ShowCirclesAnimation(ShowCirclesAnimationForChapter(value));
                // Waves show only while waiting for a fish, waiting for the reaction or fighting.
                fishingSystem.rodBehavior.ShowWaves(value == Chapter.FightingWithFish || value == Chapter.WaitingForReaction || value == Chapter.WaitingForFish);
                _chapter = value;
            }
        }
    }

    public enum Chapter
    {
        CastingRod,
        WaitingForFish,
        WaitingForReaction,
        FightingWithFish,
        NotFishing
    }

    internal void Update(FishingParams msg)
    {
        // Scales the raw params: v1 and v2 by 7 with v1 negated, and v3 by 0.95, so a v1 of 0.02
        // gives an onNoPullIncrease of -0.14.
        float slowdown = 7.0f;
        float indProgSlowdown = 0.95f;
        onNoPullIncrease = msg.v1 * -slowdown;  // отвал вправо, пример -0.1
        onPullIncrease = msg.v2 * slowdown;    // наклон влево, пример 0.16
        onPullProgressIncrease = msg.v3 * indProgSlowdown; //  процесс вытаскивания рыбы, пример 7.0f
        timeToBite = msg.t1; // время, через которое клюнет  
        timeForReaction = msg.t2;   // время для реакции на забрасывание

        tryAgainBanknotes = msg.tryAgainBanknotes;
    }

    protected double deltaWebFrames()
    {
        // The per-frame step is 33 times deltaTime, about 0.55 at 60 frames per second, which
        // keeps the rates tied to elapsed time rather than frame count.
        const float stealFreq = 30 + 3f;

        return stealFreq * UnityEngine.Time.deltaTime;
    }

    public void fightWithFish()
    {
        double webFrames = deltaWebFrames();

        if (isPulling)
        {
            // тащим рыбу
            minigameArc += webFrames * onPullIncrease;
            pullProgress += webFrames * onPullProgressIncrease;

            fishingSystem.rodBehavior.progress = (float)(pullProgress / 100);
        }
        else
        {
            // сопротивляемся **рыбе**
            minigameArc += webFrames * onNoPullIncrease;
        }

        // Blends arc and progress into the animator value; arc 50 with progress 0 gives 0.25 and a
        // layer weight of 0.375.
        float f = (float)(minigameArc + pullProgress) / 200;
        fishingSystem.rodBehavior.GetComponent<UnityEngine.Animator>().SetFloat("RodPullProgress", f);
        fishingSystem.rodBehavior.GetComponent<UnityEngine.Animator>().SetLayerWeight(1, (1 - f) / 2);

        // Success is tested first, so reaching 100 progress wins even on a frame where the arc
        // also leaves 0 to 100.
        if (pullProgress >= 100)
        {
            fishingSystem.finishFishing(MiniGameStatus.SUCCESS);
        }
        else if (minigameArc < 0 || minigameArc >= 100)
        {
            fishingSystem.finishFishing(MiniGameStatus.FAILED);
        }
    }

    public abstract void castRod();
    public abstract void fishingMinigame();
    public abstract bool ShowCirclesAnimationForChapter(Chapter ch);
}

/*
 * Runs the spinning-rod minigame, where the player reels in by holding the pull input instead of
 * watching a float. The cast shows the button and calls fishBites. In WaitingForFish, holding the
 * input builds reeling progress. A fish is hooked in the first half of the retrieve, or the rod is
 * recast once the lure is fully retrieved. FightingWithFish drives the shared fight. The Animator
 * parameter RodPullProgress follows reeling progress minus a pull-back that grows while the input
 * is released.
 */
using System;
using UnityEngine;

public class SpinningFishing : Fishing
{
    private float rodPullBack=0;
    private double spinningProgress;
    private double timeSpentLuringFish;
    private bool started;
    
    public SpinningFishing (FishingSystem system, FishingParams msg, SoundSystem ss) : base(system, msg, ss) {}

    public override void castRod()
    {
        soundSystem.play(soundSystem.THROW);
        fishingSystem.rodBehavior.castRod();
        fishingSystem.rodBehavior.hideFloat();
    }

    public override void fishingMinigame()
    {
        switch (chapter)
        {
            case Chapter.CastingRod:
                // The first cast delays the button. Once WaitingForFish has been reached, started
                // stays true and later recasts show the button at once.
                if (!started) { fishingSystem.miniGameWindow.DelayedShowButton(); } else { fishingSystem.miniGameWindow.ShowButton(); }
                fishingSystem.fishBites();
                rodPullBack = 0;
                break;
            
            case Chapter.WaitingForFish:
                started = true;
                fishingSystem.miniGameWindow.ShowButton();
                if (isPulling)
                {
                    // Holding for 3.5 seconds of Time.deltaTime takes progress from 0 to 1.
                    spinningProgress += Time.deltaTime/3.5;
                    fishingSystem.rodBehavior.progress = (float) spinningProgress;
                    // Luring time counts only in the first half of the retrieve. From 0.5 up to 1,
                    // a bite can no longer start.
                    if (spinningProgress < 0.5f)
                    {
                        timeSpentLuringFish += deltaWebFrames();
                        
                        if (timeSpentLuringFish > timeToBite)
                        {
                            // The fight starts with pullProgress at 50.
                            pullProgress = 50;
                            fishingSystem.miniGameWindow.showBar();
                            chapter = Chapter.FightingWithFish;
                        }
                    }
                    else
                    {
                        // A full retrieve recasts the rod. Progress and pull-back reset, isPulling
                        // is cleared, and the chapter returns to CastingRod.
                        if (spinningProgress >= 1)
                        {
                            spinningProgress = 0;
                            castRod();
                            rodPullBack = 0;
                            fishingSystem.rodBehavior.GetComponent<Animator>().SetTrigger("CastRod");
                            isPulling = false;
                            chapter = Chapter.CastingRod;
                        }
                    }
                }
                else
                {
                    // While the input is released, pull-back catches up at 1/1.2 per second. It is
                    // capped at the current progress, so the animation value never drops below
                    // zero.
                    rodPullBack += Time.deltaTime/1.2f;
                    if (rodPullBack > spinningProgress)
                    {
                        rodPullBack = (float)spinningProgress;
                    }
                }

                // For example, progress 0.4 with no pull-back gives 0.6. After about 0.48 s
                // released, pull-back reaches 0.4 and the value falls to 0.
                float value = ((float) spinningProgress - rodPullBack) * 1.5f;
                fishingSystem.rodBehavior.GetComponent<Animator>().SetFloat("RodPullProgress", value);
                break;
            
            case Chapter.FightingWithFish:
                fishingSystem.rodBehavior.pullSeaSpinning();
                fightWithFish();
                break;
            
            case Chapter.WaitingForReaction:
            case Chapter.NotFishing:
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The spinning rod shows the circles while waiting for a fish or a reaction.
    /// </summary>
    public override bool ShowCirclesAnimationForChapter(Chapter chapter)
    {
        switch (chapter)
        {
            case Chapter.WaitingForFish:
            case Chapter.WaitingForReaction:
                return true;
        }
        return false;
    }
}

/*
 * Runs the float-rod minigame as a per-frame state machine in fishingMinigame, switching on the
 * chapter field. After the cast it waits out a fixed delay, then counts toward timeToBite. At the
 * bite it plays a sound, pulls the float, shows the button and turns Animator layer 1 back on. It
 * then waits for the player to start pulling and hands off to the shared fightWithFish; a player
 * who does not react in time fails the session.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FloatFishing : Fishing
{
    /// <summary>
    /// These timers start at zero for each new instance and add up deltaWebFrames values.
    /// </summary>
    private double timeSpentWaitingForReaction;
    private double timeSpentWaitingForFish;
    protected double timeSpentWaitingForAnimationToEnd;
    
    public FloatFishing(FishingSystem system, FishingParams msg, SoundSystem ss) : base(system, msg, ss) {}

    public override void castRod()
    {
        // Turns Animator layer 1 off for the cast; the bite branch sets its weight back to 1.
        fishingSystem.rodBehavior.GetComponent<Animator>().SetLayerWeight(1, 0f);
        soundSystem.play(soundSystem.THROW);
        fishingSystem.rodBehavior.castRod();
    }

    public override void fishingMinigame()
    {
        double delta = deltaWebFrames();

        switch (chapter)
        {
            case Chapter.CastingRod:
                fishingSystem.miniGameWindow.HideButton();

                // Holds CastingRod until 100 units of deltaWebFrames have built up. With deltas of
                // 16, the timer reaches 112 on the seventh frame, and the eighth frame switches to
                // WaitingForFish.
                if (timeSpentWaitingForAnimationToEnd < 100.0)
                    timeSpentWaitingForAnimationToEnd += delta;
                else
                    chapter = Chapter.WaitingForFish;
                break;
            case Chapter.WaitingForFish:
                timeSpentWaitingForFish += delta;

                // The comparison is strict, so the bite fires on the first frame the wait exceeds
                // timeToBite, and the chapter change keeps it from firing again.
                if (timeSpentWaitingForFish > timeToBite)
                {
                    soundSystem.play(soundSystem.FLOAT_UNDER_WATER);
                    
                    fishingSystem.rodBehavior.pullFloat();
                    fishingSystem.miniGameWindow.ShowButton();
                    chapter = Chapter.WaitingForReaction;
                    fishingSystem.fishBites();
                    
                    fishingSystem.rodBehavior.hideFloat();

                    fishingSystem.rodBehavior.GetComponent<Animator>().SetLayerWeight(1, 1);
                }
                break;
            case Chapter.WaitingForReaction:
                waitForReaction();
                break;
            case Chapter.FightingWithFish:
                fightWithFish();
                break;
            case Chapter.NotFishing:
                break;
            default:
                throw new ArgumentOutOfRangeException("Chapter: " + chapter);
        }
    }

    protected void waitForReaction()
    {
        fishingSystem.rodBehavior.GetComponent<Animator>().SetFloat("RodPullProgress", 0);
        
        if (isPulling)
        {
            fishingSystem.miniGameWindow.showBar();
            
            chapter = Chapter.FightingWithFish;
        }
        else 
            if (timeSpentWaitingForReaction < timeForReaction)
                timeSpentWaitingForReaction += deltaWebFrames();
        else
            fishingSystem.finishFishing(MiniGameStatus.FAILED);
    }

    /// <summary>
    /// Only WaitingForReaction shows the circles for the float rod.
    /// </summary>
    public override bool ShowCirclesAnimationForChapter(Chapter chapter)
    {
        switch (chapter)
        {
            case Chapter.WaitingForReaction:
                return true;
        }
        return false;
    }
}

/*
 * Fills the top bar shown during a duel: both players' displays, point colours for who leads, a
 * countdown and the surrender and recommendation icons. Init stores the DuelDTO, and Update then
 * reads its duration every frame. The surrender icon is hidden under 15 seconds. Below zero the
 * timer shows dashes and RoomSystem.CheckDuel is requested once, guarded by the lastCheckDone flag
 * on RoomSystem.
 */
using System.Linq;

public class DuelTopPanel : UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Text timer;
    public SimpleUIElements.DuelTopPanelPlayerDisplay myPlayer;
    public SimpleUIElements.DuelTopPanelPlayerDisplay otherPlayer;
    public UnityEngine.GameObject surrenderIcon;
    public UnityEngine.GameObject recomendedIcon;
    public HideMotion motion;
    public UnityEngine.Color pointsColorWin;
    public UnityEngine.Color pointsColorLose;
    public UnityEngine.Color pointsColorDraw;

    DuelDTO duel;

    public void Init(DuelDTO duel)
    {
        this.duel = duel;
        surrenderIcon.SetActive(true);
        myPlayer.Init(duel.participants.me);
        otherPlayer.Init(duel.participants.opponent);
        // Totals each side's course scores: 1.2 + 0.8 = 2.0 against 1.5 + 0.3 = 1.8 gives 0.2, so
        // the local player gets the win colour.
        float result = duel.participants.me.course.Aggregate(0f, (acc, c) => acc + c.score)
            - duel.participants.opponent.course.Aggregate(0f, (acc, c) => acc + c.score);
        if (result == 0)
        {
            myPlayer.SetPointsColor(pointsColorDraw);
            otherPlayer.SetPointsColor(pointsColorDraw);
        }
        else if (result > 0)
        {
            myPlayer.SetPointsColor(pointsColorWin);
            otherPlayer.SetPointsColor(pointsColorLose);
        }
        else
        {
            otherPlayer.SetPointsColor(pointsColorWin);
            myPlayer.SetPointsColor(pointsColorLose);
        }
    }

    void OnDisable()
    {
        // Hides the recommendation icon while disabled; Update shows it again from motion.show
        // once active.
        recomendedIcon.SetActive(false);
    }

    void Update()
    {
        recomendedIcon.SetActive(motion.show);
        if (duel != null)
        {
            timer.text = Utils.GetMiutesTimeString(duel.duration);
            // Below 15 the surrender icon is hidden and stays hidden, as nothing here turns it
            // back on after Init.
            if(duel.duration < 15)
            {
                surrenderIcon.SetActive(false);
                if(duel.duration < 0)
                {
                    timer.text = "--:--";
                    var room = _.GetSystem<RoomSystem>();
                    // The flag lives on RoomSystem, so one CheckDuel call is made no matter how
                    // many frames pass with a negative duration.
                    if (!room.lastCheckDone)
                    {
                        room.lastCheckDone = true;
                        _.GetSystem<RoomSystem>().CheckDuel();
                    }
                }
            }
        }
    }

    public void OnRecomendedClick()
    {
        // Opens the shop with the duel's recommended items taken from RoomSystem.LastStage.
        _.WindowsManager.OpenWindow<Shop>()
            .FillWithData(OftenUsedLockits.GetLockit("fishInfo2LeftSideLabel"), _.GetSystem<RoomSystem>().LastStage.duel.recommended);
    }
}

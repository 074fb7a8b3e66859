/*
 * Runs the end-of-run work when the game is over. On entering, it reports the highest 50-point
 * milestone newly passed, and saves and uploads a new best score. It then opens the clearing view.
 * Half a second later it shows the evaluate page if this run newly passed any of the operation
 * scores. Leaving the state clears all entities.
 */
using UnityEngine;

public class GameStateOver : BaseGameState
{
    float stateTimer;
    /// <summary>
    /// Thresholds that trigger the evaluate page when a run first passes one of them.
    /// </summary>
    int[] operationScores = new int[] { 200, 400, 600, 800 };
    public GameStateOver()
    {
        state = GameStateEnum.Over;
    }
    public override void EnterState()
    {
        bool isFirst = false;
        int level = 0;
        // Checks 0, 50, and so on up to 50000, keeping the last match, i.e. the highest multiple
        // of 50 newly passed; e.g. a best of 120 and a score of 260 gives level 5 (250).
        for (int i = 0; i <= 1000; i++)
        {
            if (IsFirstScore(i * 50))
            {
                isFirst = true;
                level = i;
            }
        }
        if (isFirst)
        {
            PlatformUtil.Instance().OnTDLevel(level);
        }

        // Captured before the best is updated, because the delayed check below must compare
        // against the old best.
        int lastMaxScore =GameData.MaxGameScore;
        if (Singletion<GameManager>.Instance.curScore> GameData.MaxGameScore)
        {
            GameData.MaxGameScore = Singletion<GameManager>.Instance.curScore;
            GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerScore, GameData.MaxGameScore);
            PlatformUtil.Instance().OnUploadScore(GameData.MaxGameScore);
        }

        UIManager.Instance.GetPage<UIGameRun>().OpenClearing();
        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(UIManager.Instance.GetPage<UIGameRun>().gameobject);
        timeReckon.StartTimerForSecond(0.5f, () => {
            //	判定解锁成就
            isFirst = false;
            int passedScore = 0;
            for (int i = 0; i < operationScores.Length; i++)
            {
                 // E.g. an old best of 350 and a score of 650 passes both 400 and 600, and the
                 // page still opens only once.
                 if (lastMaxScore < operationScores[i] && Singletion<GameManager>.Instance.curScore >= operationScores[i])
                {
                    isFirst = true;
                    passedScore = operationScores[i];
                }
            }
            if (isFirst) UIManager.Instance.ShowPage<UIGameEvaluate>();
        });
    }
    public override void ExitState()
    {
        Singletion<GameEntityManager>.Instance.ClearEntity();
    }

    /// <summary>
    /// True only for a score that the previous best had not reached and that this run did reach.
    /// </summary>
    private bool IsFirstScore(int _score)
    {
        if (GameData.MaxGameScore < _score && Singletion<GameManager>.Instance.curScore >= _score)
        {
            return true;
        }
        return false;
    }
    
}

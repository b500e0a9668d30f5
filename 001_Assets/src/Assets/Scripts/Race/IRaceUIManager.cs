/// <summary>
/// The race HUD that the race game feeds: countdown, timer, live rank, result and activity warning.
/// </summary>
interface IRaceUIManager
{
    /// <summary>
    /// 3, 2, 1, 0 (GO), -1 hides it.
    /// </summary>
    void UpdateCountdown(int countdown);
    void UpdateTimer(float timer);
    void UpdateRanking(int position);
    void UpdateResult(float time, int place, bool isNewBest);
    void EnableActivityWarning(bool enable);
}

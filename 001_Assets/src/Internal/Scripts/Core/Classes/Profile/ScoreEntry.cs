/// <summary>
/// A best score: the score as saved (points, or seconds for a race) and the medal won (1 gold, 2 silver, 3 bronze).
/// </summary>
internal class ScoreEntry
{
	internal string m_scoreStr;
	internal int medal;

	internal ScoreEntry(string score, int medal)
	{
		// Null is kept as empty, so GetMedalSpriteName can test Length.
		m_scoreStr = score ?? string.Empty;
		this.medal = medal;
	}

	/// <summary>
	/// Sprite of the medal; none without a score.
	/// </summary>
	internal string GetMedalSpriteName()
	{
		if (m_scoreStr.Length == 0)
		{
			return string.Empty;
		}
		switch (medal)
		{
			case 1: return "MotionSport_hud_trophee_or";
			case 2: return "MotionSport_hud_trophee_argent";
			case 3: return "MotionSport_hud_trophee_bronze";
			// Any medal outside 1 to 3, 0 included, gets this sprite.
			default: return "MotionSport_hud_trophee_chocolat";
		}
	}

	/// <summary>
	/// The score as a time, minutes:seconds.hundredths.
	/// </summary>
	internal string GetScoreText()
	{
		float seconds;
		// Text that is not a number is shown as saved. Parsing uses the current culture.
		if (!float.TryParse(m_scoreStr, out seconds))
		{
			return m_scoreStr;
		}
		int minutes = (int)(seconds / 60f);
		// E.g. 75.5 gives minutes 1 and 15.5, shown "1:15.50".
		return string.Format("{0}:{1:00.00}", minutes, seconds - minutes * 60f);
	}
}

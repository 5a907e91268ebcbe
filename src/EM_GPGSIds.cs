/// <summary>
/// Holds one string constant giving the identifier for the rank leaderboard.
/// </summary>
public static class EM_GPGSIds{
  public const string leaderboard_rank = "YOUR_LEADERBOARD_ID"; // id="RANK" name="RANK"
}

/// <summary>
/// Holds one rank leaderboard identifier constant, with the same value as EM_GPGSIds.
/// </summary>
public static class GPGSIds{
  public const string leaderboard_rank = "YOUR_LEADERBOARD_ID"; // id="RANK" name="RANK"
}

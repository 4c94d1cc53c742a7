/**
 * IMPORTANT NOTE!!! This is a generated file. Do not edit by hand.
 **/
public static class GPGSIds
{
    public const string leaderboard_score = "LEADERBOARD_ID_PLACEHOLDER";
}

/*
 * Exposes one leaderboard identifier as a static constant that any code can read.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_top_players = "YOUR_LEADERBOARD_ID";
}

/*
 * Defines one string constant naming the rank leaderboard, grouped under a leaderboard ids region.
 */
using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// Game Service constants.
    /// </summary>
    public static class EM_GameServiceConstants
    {
        #region Leaderboard Ids
        public const string Leaderboard_RANK = "RANK";
        #endregion
    }
}

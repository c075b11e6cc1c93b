using System;

namespace Basketball.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// A new player id, different on every call. The main page keeps the first one in the
        /// settings so the leaderboard server knows the player across launches.
        /// </summary>
        public static string CreateUniqueID()
        {
            return Guid.NewGuid().ToString();
        }
    }
}

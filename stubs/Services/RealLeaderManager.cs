// Stand-in for the signed-in leaderboard service (not rebuilt): prints which set's board it would show.
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Leaderboards per level set (stand-in)
    /// </summary>
    public class RealLeaderManager
    {
        private static RealLeaderManager instance;

        /// <summary>
        /// The signed-in leaderboard manager
        /// </summary>
        public static RealLeaderManager Instance
        {
            get
            {
                Init();
                return instance;
            }
        }

        /// <summary>
        /// Signs in once
        /// </summary>
        public static void Init()
        {
            if (instance == null)
            {
                instance = new RealLeaderManager();
                Debug.Log("Leaderboards: signed in");
            }
        }

        /// <summary>
        /// Shows the leaderboard of a level set
        /// </summary>
        public void ShowLeaderBoard(int set)
        {
            Debug.Log("Leaderboards: showing the board of set " + set);
        }
    }
}

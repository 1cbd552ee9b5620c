using System.Collections.Generic;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Player
{
    /// <summary>
    /// Counts the ball's points and the level clock
    /// </summary>
    public class PointManager : MonoBehaviour
    {
        public const int TimeBonus = 25;

        /// <summary>
        /// Seconds on the clock when the level starts
        /// </summary>
        public float LevelTime = 60f;

        /// <summary>
        /// Points for a Point pickup
        /// </summary>
        public int PointsPerPickup = 100;

        /// <summary>
        /// Seconds for a Time pickup
        /// </summary>
        public float SecondsPerPickup = 10f;

        /// <summary>
        /// Seconds left
        /// </summary>
        public float timeCount;

        private readonly List<GameObject> takenPickups = new List<GameObject>();

        /// <summary>
        /// Points collected
        /// </summary>
        public int PointCount { get; private set; }

        /// <summary>
        /// Whole seconds left (0 once the clock has run out)
        /// </summary>
        public int TimeCount { get { return Mathf.CeilToInt(timeCount); } }

        private void Start()
        {
            timeCount = LevelTime;
        }

        private void Update()
        {
            timeCount -= Time.deltaTime;
        }

        /// <summary>
        /// Counts a Point pickup once and hides it
        /// </summary>
        public void GetPoint(Collider collider)
        {
            if (Take(collider))
            {
                PointCount += PointsPerPickup;
            }
        }

        /// <summary>
        /// Counts a Time pickup once and hides it
        /// </summary>
        public void GetTime(Collider collider)
        {
            if (Take(collider))
            {
                timeCount += SecondsPerPickup;
            }
        }

        /// <summary>
        /// The ball respawned: pickups come back, points go to 0, the clock restarts when it ran out
        /// </summary>
        public void Reset(bool resetByTime)
        {
            foreach (var pickup in takenPickups)
            {
                pickup.SetActive(true);
            }

            takenPickups.Clear();
            PointCount = 0;

            if (resetByTime)
            {
                timeCount = LevelTime;
            }
        }

        /// <summary>
        /// Keeps the level's best score (points plus the time bonus) and saves it
        /// </summary>
        public void SavePoints()
        {
            var save = SaveManager.CurrentManager.GetSaveData();
            var level = SceneManager.GetActiveScene().name;
            var score = PointCount + TimeCount * TimeBonus;
            int best;

            if (!save.Scores.TryGetValue(level, out best) || score > best)
            {
                save.Scores[level] = score;
                SaveManager.CurrentManager.SavePlayerSaveData(save);
            }
        }

        private bool Take(Collider collider)
        {
            var pickup = collider.gameObject;

            if (takenPickups.Contains(pickup))
            {
                return false;
            }

            takenPickups.Add(pickup);
            pickup.SetActive(false);
            return true;
        }
    }
}

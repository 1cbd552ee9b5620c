using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// The player's progress: open levels, best scores, the shown set and the vote
    /// </summary>
    [Serializable]
    public class PlayerSave : ISerializationCallbackReceiver
    {
        [SerializeField]
        private string version;
        [SerializeField]
        private int setting;
        [SerializeField]
        private bool isPlayerVote;
        [SerializeField]
        private List<int> openLevelKeys;
        [SerializeField]
        private List<int> openLevelValues;
        [SerializeField]
        private List<string> scoreKeys;
        [SerializeField]
        private List<int> scoreValues;

        /// <summary>
        /// A new save: the current version, level 0-1 open, set 0 shown
        /// </summary>
        public PlayerSave()
        {
            version = Application.version;
            OpenLevels = new Dictionary<int, int> { { 0, 1 } };
            Scores = new Dictionary<string, int>();
        }

        /// <summary>
        /// Set -> the highest level open in it
        /// </summary>
        public Dictionary<int, int> OpenLevels { get; private set; }

        /// <summary>
        /// Level name ("1-3") -> best score
        /// </summary>
        public Dictionary<string, int> Scores { get; private set; }

        /// <summary>
        /// The application version that wrote the save
        /// </summary>
        public string Version { get { return version; } }

        /// <summary>
        /// The set that the level menu shows
        /// </summary>
        public int Setting { get { return setting; } }

        /// <summary>
        /// Whether the player has voted for the game
        /// </summary>
        public bool IsPlayerVote { get { return isPlayerVote; } }

        /// <summary>
        /// A save of the current format from an older save's text; malformed text throws
        /// </summary>
        public static PlayerSave CreateFromOld(string json, string version)
        {
            var save = JsonUtility.FromJson<PlayerSave>(json);
            save.version = Application.version;
            return save;
        }

        /// <summary>
        /// The highest set reached and its open level
        /// </summary>
        public KeyValuePair<int, int> GetLastLevel()
        {
            var set = OpenLevels.Keys.Max();
            return new KeyValuePair<int, int>(set, OpenLevels[set]);
        }

        /// <summary>
        /// Opens the levels of the set up to the given one
        /// </summary>
        public void SetLastLevel(int set, int level)
        {
            OpenLevels[set] = level;
        }

        /// <summary>
        /// Sets the set that the level menu shows
        /// </summary>
        public void SetSetting(int set)
        {
            setting = set;
        }

        /// <summary>
        /// Sets whether the player has voted
        /// </summary>
        public void SetPlayerVote(bool vote)
        {
            isPlayerVote = vote;
        }

        /// <summary>
        /// Puts the dictionaries into the serialized lists
        /// </summary>
        public void OnBeforeSerialize()
        {
            openLevelKeys = OpenLevels.Keys.ToList();
            openLevelValues = OpenLevels.Values.ToList();
            scoreKeys = Scores.Keys.ToList();
            scoreValues = Scores.Values.ToList();
        }

        /// <summary>
        /// Builds the dictionaries from the serialized lists; a list the text lacks keeps the default
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (openLevelKeys != null)
            {
                OpenLevels = Enumerable.Range(0, openLevelKeys.Count).ToDictionary(i => openLevelKeys[i], i => openLevelValues[i]);
            }

            if (scoreKeys != null)
            {
                Scores = Enumerable.Range(0, scoreKeys.Count).ToDictionary(i => scoreKeys[i], i => scoreValues[i]);
            }
        }
    }
}

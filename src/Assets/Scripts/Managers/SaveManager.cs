/*
 * Keeps the game settings and the player's progress in memory and mirrors both as JSON files under
 * Application.persistentDataPath, reached through the lazily built CurrentManager instance. The
 * constructor loads or creates both files, falls back to defaults on errors, migrates older
 * progress through PlayerSave.CreateFromOld and writes it back. SaveSettings and
 * SavePlayerSaveData replace the in-memory copy before writing; SaveSettings also calls every
 * delegate added through SubscribeForNewSettings. OpenNewLevelAfterFinishCurrent reads the active
 * scene name to advance unlocked levels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Сохраняет настройки и состояние игрока
    /// </summary>
    public class SaveManager
    {
        /// <summary>
        /// Флаг шифрования сохранения
        /// </summary>
        private const bool EncryptSave = false;

        /// <summary>
        /// Менеджер, который обрабатывает запросы на сохранения
        /// </summary>
        private static SaveManager currentManager;

        /// <summary>
        /// Модель настроек
        /// </summary>
        private SettingsParameters settingsParameters;

        /// <summary>
        /// Модель сохранения
        /// </summary>
        private PlayerSave playerSaveData;

        /// <summary>
        /// список подписок которые получают уведомления об обновлении настроек игры
        /// </summary>
        private readonly List<Action<SettingsParameters>> subscribersList = new List<Action<SettingsParameters>>();

        public SaveManager()
        {
            bool createSave, createSetting;

            createSave = createSetting = false;

            // A missing settings file gets defaults: full volumes, JellyBall on, and the system
            // language name (SystemLanguage.Russian becomes "Russian"), with English when Unity
            // reports Unknown. SaveSettings can iterate subscribersList here because field
            // initializers run before the constructor body, so the list exists, though it is still
            // empty.
            if (!File.Exists(Application.persistentDataPath + @"/Settings.json"))
            {
                settingsParameters = new SettingsParameters
                {
                    JellyBall = true,
                    MusicVolume = 1,
                    SfxVolume = 1,
                    Language = Application.systemLanguage != SystemLanguage.Unknown ? Application.systemLanguage.ToString() : SystemLanguage.English.ToString()
                };

                SaveSettings(settingsParameters);

                createSetting = true;
            }

            // A missing progress file gets a fresh PlayerSave written at once, and the create
            // flags make the read blocks below skip files just written.
            if (!File.Exists(Application.persistentDataPath + @"/Saves"))
            {
                playerSaveData = new PlayerSave();

                SavePlayerSaveData(playerSaveData);

                createSave = true;
            }

            if (!createSetting)
            {
                try
                {
                    var jsonSettings = File.ReadAllText(Application.persistentDataPath + @"/Settings.json");
                    
                    settingsParameters = JsonUtility.FromJson<SettingsParameters>(jsonSettings);
                }
                catch (Exception e)
                {
                    // Any failure reading or parsing the settings replaces them with the same
                    // defaults and overwrites the file.
                    Debug.LogError("Error while read settings!\n" + e.Message);

                    settingsParameters = new SettingsParameters
                    {
                        JellyBall = true,
                        MusicVolume = 1,
                        SfxVolume = 1,
                        Language = Application.systemLanguage != SystemLanguage.Unknown ? Application.systemLanguage.ToString() : SystemLanguage.English.ToString()
                    };

                    SaveSettings(settingsParameters);
                }
            }

            if (!createSave)
            {
                try
                {
                    var jsonSaveData = File.ReadAllText(Application.persistentDataPath + @"/Saves");

                    // Text with no "version" key is treated as the oldest format and migrated with
                    // a null version; versioned text whose Version differs from
                    // Application.version is migrated from the stored version.
                    if (!jsonSaveData.Contains("version"))
                    {
                        playerSaveData = PlayerSave.CreateFromOld(jsonSaveData, null);
                    }
                    else
                    {
                        playerSaveData = JsonUtility.FromJson<PlayerSave>(jsonSaveData);

                        if (playerSaveData.Version != Application.version)
                        {
                            playerSaveData = PlayerSave.CreateFromOld(jsonSaveData, playerSaveData.Version);
                        }
                    }

                    // Written back even when nothing was migrated, so after a successful write the
                    // file holds the current serialized form.
                    SavePlayerSaveData(playerSaveData);
                }
                catch (Exception e)
                {
                    // The unreadable file is copied to a name stamped with the current UTC time
                    // before a fresh PlayerSave overwrites it, so the old progress is kept aside.
                    Debug.LogError("Error while read save!\n" + e.Message);

                    // Создаем копию варианта, который вызвал ошибку.
                    File.Copy(Application.persistentDataPath + @"/Saves", Application.persistentDataPath + @"/SavesBroken(" + DateTime.UtcNow.ToString("yy-MMM-dd hh-mm-ss"));

                    playerSaveData = new PlayerSave();

                    SavePlayerSaveData(playerSaveData);
                }
            }
        }

        /// <summary>
        /// Текущий менеджер
        /// </summary>
        private static object lockObject = new object();

        public static SaveManager CurrentManager
        {
            get
            {
                // The null check and the construction both run while lockObject is held, so racing
                // first calls get one shared instance; that first call also does all the file
                // loading in the constructor.
                lock (lockObject)
                {
                    if (currentManager == null)
                    {
                        lock (lockObject)
                        {
                            currentManager = new SaveManager();
                        }
                    }

                    return currentManager;
                }
            }
        }

        /// <summary>
        /// Сохранить настройки
        /// </summary>
        /// <param name="parameters"></param>
        public void SaveSettings(SettingsParameters parameters)
        {
            // Listeners get the new values before the write is tried, and a failed write is only
            // logged, so memory and listeners can hold values the file lacks.
            string json = JsonUtility.ToJson(parameters);

            settingsParameters = parameters;

            foreach (var subscriber in subscribersList)
            {
                subscriber(parameters);
            }

            try
            {
                File.WriteAllText(Application.persistentDataPath + @"/Settings.json", json);
            }
            catch (Exception e)
            {
                Debug.Log("Error while save settings!\n" + e.Message);
            }
        }

        /// <summary>
        /// Загрузить настройки
        /// </summary>
        public SettingsParameters GetSettings()
        {
            // SettingsParameters is a struct, so callers get a copy; changes take effect only when
            // that copy is passed to SaveSettings.
            return settingsParameters;
        }

        /// <summary>
        /// Подписаться на сообщение об обновлении настроек
        /// </summary>
        /// <param name="method"></param>
        public void SubscribeForNewSettings(Action<SettingsParameters> method)
        {
            // Duplicates are kept, so a delegate added twice runs twice per save; Unsubscribe
            // removes one occurrence.
            subscribersList.Add(method);
        }

        /// <summary>
        /// Отписаться от обновления настроек
        /// </summary>
        /// <param name="method"></param>
        public void Unsubscribe(Action<SettingsParameters> method)
        {
            subscribersList.Remove(method);
        }

        /// <summary>
        /// Сохранить прогресс
        /// </summary>
        /// <param name="saveData"></param>
        public void SavePlayerSaveData(PlayerSave saveData)
        {
            string json = JsonUtility.ToJson(saveData);

            // Memory is updated before the write, so a failed write, only logged, still leaves
            // GetSaveData returning the new progress.
            playerSaveData = saveData;

            try
            {
                File.WriteAllText(Application.persistentDataPath + @"/Saves", json);
            }
            catch (Exception e)
            {
                Debug.Log("Error while save saveData!\n" + e.Message);
            }
        }

        /// <summary>
        /// Получить сохранения
        /// </summary>
        public PlayerSave GetSaveData()
        {
            return playerSaveData;
        }

        /// <summary>
        /// Открыть новый уровень после прохода текущего
        /// </summary>
        public void OpenNewLevelAfterFinishCurrent()
        {
            try
            {
                // The scene name is read as "setting-level": "2-3" gives setting 2 and level 3; a
                // name with no dash or non-numeric parts throws and is only logged by the catch
                // below.
                var levelName = SceneManager.GetActiveScene().name.Split('-');

                int setting = int.Parse(levelName[0]), level = int.Parse(levelName[1]);

                PlayerSave saveData = GetSaveData();

                KeyValuePair<int, int> lastLevel = saveData.GetLastLevel();

                // In the setting of the furthest unlocked level, progress moves only when the
                // finished level is at or past the recorded one, so replaying earlier levels
                // changes nothing.
                if (setting == lastLevel.Key)
                {
                    if (level >= lastLevel.Value)
                    {
                        // Если пройден шестой уровень или дальше, открываем новый сет и первый уровень в нем
                        if (level >= LevelTransit.LevelToUnlockSetting && setting != LevelTransit.SettingLevelCount.Length - 1)
                        {
                            // Reaching LevelToUnlockSetting in any setting but the final index
                            // unlocks level 1 of the next setting.
                            saveData.SetLastLevel(setting + 1, 1);
                            saveData.SetSetting(setting + 1);
                        }
                        // Если это не последний уровень в сете
                        if (level < LevelTransit.SettingLevelCount[setting])
                        {
                            // Runs after the unlock above, so one finish can call SetLastLevel
                            // twice, the later call naming the current setting; finishing the
                            // setting's last level adds no next level.
                            saveData.SetLastLevel(setting, level + 1);
                        }

                        SavePlayerSaveData(saveData);
                    }
                }
                else
                {
                    // Other settings track their progress in OpenLevels; with no entry yet, level
                    // + 1 is stored.
                    if (!saveData.OpenLevels.ContainsKey(setting))
                    {
                        saveData.OpenLevels.Add(setting, level + 1);
                        SavePlayerSaveData(saveData);
                    }
                    else
                    {
                        // With OpenLevels[1] = 4 and SettingLevelCount[1] = 8, finishing 1-4
                        // stores 5, while finishing 1-2 or 1-8 stores nothing.
                        if (level >= saveData.OpenLevels[setting] && level < LevelTransit.SettingLevelCount[setting])
                        {
                            saveData.OpenLevels[setting] = level + 1;
                            SavePlayerSaveData(saveData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Some wrong - level name " + SceneManager.GetActiveScene().name + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Параметры игры
        /// </summary>
        public struct SettingsParameters
        {
            /// <summary>
            /// Громкость музыки
            /// </summary>
            public float MusicVolume;

            /// <summary>
            /// Громкость звуков
            /// </summary>
            public float SfxVolume;

            /// <summary>
            /// Выбранный язык
            /// </summary>
            public string Language;

            /// <summary>
            /// Используется ли Jelly Ball
            /// </summary>
            public bool JellyBall;
        }
    }
}

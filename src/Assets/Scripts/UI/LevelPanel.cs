/*
 * Level banner: the text is the translation for the object's own name plus the current level name,
 * and the background colour is picked by the level's group. AnimationEnd hides the object.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class LevelPanel : MonoBehaviour
    {
        public Color c1;
        public Color c2;
        public Color c3;
        public Color c4;
        public Color c5;
        public Color c6;

        private Image imageComponent;

        private Text textComponent;

        private string currentLevelName;

        void Start()
        {
            textComponent = gameObject.transform.GetChild(0).GetComponent<Text>();
            imageComponent = gameObject.transform.GetComponent<Image>();

            currentLevelName = LevelTransit.Instance.GetCurrentLevelName();

            textComponent.text = Translator.GetString(gameObject.name) + " " + currentLevelName;
            imageComponent.color = GetPanelColor();
        }

        public void AnimationEnd()
        {
            gameObject.SetActive(false);
        }

        private Color GetPanelColor()
        {
            var color = Color.white;

            // The group is the text before the first '-': "2-5" gives "2" and colour c3; a name
            // with no dash is compared whole, and anything other than "0" to "5" stays white.
            switch (currentLevelName.Split('-')[0])
            {
                case "0":
                    color = c1;
                    break;
                case "1":
                    color = c2;
                    break;
                case "2":
                    color = c3;
                    break;
                case "3":
                    color = c4;
                    break;
                case "4":
                    color = c5;
                    break;
                case "5":
                    color = c6;
                    break;
            }

            return color;
        }
    }
}

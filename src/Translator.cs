/*
 * Replaces the text of UI elements with strings in the chosen language, keyed by the GameObject's
 * name. All instances share one static dictionary, loaded from an XML TextAsset in Resources named
 * after the language, where each child element of the root gives a key and its text. The
 * dictionary is dropped 10 s after a load and reloaded when next needed, and a language change
 * from SaveManager triggers a reload and reinstall through the subscription made in Start.
 */
using Assets.Scripts.Managers;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for translate text on screen using another language
/// </summary>
public class Translator : MonoBehaviour
{
    private const float WaitForClean = 10f;
    /// <summary>
    /// The text on the level
    /// </summary>
    public Text TextComponent;

    public string Mask;

    private string maskedText;

    private static string loadedLang = null;

    /// <summary>
    /// Shared by all instances and by GetString; null means the strings are not loaded or were
    /// already cleared.
    /// </summary>
    private static Dictionary<string, string> strings = null;

    /// <summary>
    /// Return text by name field
    /// </summary>
    /// <param name="name">Name of translated text</param>
    /// <returns>Translated text</returns>
    public static string GetString(string name)
    {
        if (strings == null)
        {
            if(loadedLang == null)
            {
                loadedLang = SaveManager.CurrentManager.GetSettings().Language;
            }
           
            // A static caller has no object to run the clearing coroutine, so a temporary
            // Translator loads the strings. It is destroyed after 13.3 s, later than the 10 s
            // delay, so the clear can finish first. Missing keys return null.
            var go = new GameObject("OneTimeTranslator");
            var ot = go.AddComponent<Translator>();
            ot.LoadStrings(loadedLang);
            Destroy(go, 13.333333f);
        }

        string text;
        if (strings.TryGetValue(name, out text))
        {
            return text;
        }
        return null;
    }

    /// <summary>
    /// Initiate the object
    /// </summary>
    private void Start()
    {
        if (strings == null)
        {
            loadedLang = SaveManager.CurrentManager.GetSettings().Language;
            LoadStrings(loadedLang);
        }
        SaveManager.CurrentManager.SubscribeForNewSettings(UpdateLanguage);
        InstallText();
    }

    /// <summary>
    /// Update language
    /// </summary>
    /// <param name="parameters">new settings</param>
    private void UpdateLanguage(SaveManager.SettingsParameters parameters)
    {
        // Reloads only when the language changed or the cache was cleared; the text is reinstalled
        // either way.
        if(strings == null || loadedLang != parameters.Language)
        {
            LoadStrings(parameters.Language);
            loadedLang = parameters.Language;
        }
        InstallText();
    }

    /// <summary>
    /// Install text from the cached strings
    /// </summary>
    private void InstallText()
    {
        string translation;
        if (!strings.TryGetValue(gameObject.name, out translation))
        {
            return;
        }
        // An assigned TextComponent is always updated. The first match among this object's own
        // Text, a Button's child Text, a Slider's child Text or any child Text is updated too.
        if (TextComponent != null)
        {
            TextComponent.text = CalcMask(TextComponent.text, translation);
        }
        var text = GetComponent<Text>();
        if (text != null)
        {
            text.text = CalcMask(text.text, translation);
            return;
        }

        var button = GetComponent<Button>();
        if (button != null)
        {
            var buttonText = button.GetComponentInChildren<Text>();
            if (buttonText != null)
            {
                buttonText.text = CalcMask(buttonText.text, translation);
                return;
            }
        }

        var slider = GetComponent<Slider>();
        if (slider != null)
        {
            var sliderText = slider.GetComponentInChildren<Text>();
            if (sliderText != null)
            {
                sliderText.text = CalcMask(sliderText.text, translation);
                return;
            }
        }

        var anotherText = GetComponentInChildren<Text>();
        if (anotherText != null)
        {
            anotherText.text = CalcMask(anotherText.text, translation);
        }
    }

    /// <summary>
    /// We know about Mask.It is special symbols, which we translated
    /// in the main text
    /// </summary>
    /// <param name="text"></param>
    /// <param name="translation"></param>
    /// <returns></returns>
    private string CalcMask(string text, string translation)
    {
        if(!string.IsNullOrEmpty(Mask))
        {
            // The first text seen becomes the template, so later language changes replace Mask in
            // the original rather than in already translated text. Example: template "[TITLE]!"
            // with Mask "TITLE" and translation "Start" gives "[Start]!".
            if (maskedText == null)
            {
                maskedText = text;
            }
            Debug.Log(text);
            text = maskedText.Replace(Mask, translation);
            return text;
        }

        return translation;
    }

    /// <summary>
    /// Loads all strings for given language
    /// </summary>
    /// <param name="lang">given language</param>
    private void LoadStrings(string lang)
    {
        strings = new Dictionary<string, string>();
        Debug.Log(lang);
        var doc = XDocument.Parse(Resources.Load<TextAsset>(lang).text);
        foreach (var element in doc.Root.Elements())
        {
            var key = element.Name.LocalName;
            var value = element.Value;

            // Duplicate element names make Add throw ArgumentException, which stops the load part
            // way through.
            strings.Add(key, value);
        }
        // Each load schedules its own clear on the object that loaded, so an earlier clear can
        // drop a newer dictionary before its own 10 s have passed.
        StartCoroutine(CleanCache());
    }

    /// <summary>
    /// Clean cache
    /// </summary>
    /// <returns></returns>
    private IEnumerator CleanCache()
    {
        yield return new WaitForSeconds(WaitForClean);
        strings = null;
    }

    void OnDestroy()
    {
        SaveManager.CurrentManager.Unsubscribe(UpdateLanguage);
    }
}

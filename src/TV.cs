/*
 * Shows the player's PointManager.TimeCount on the child TextMesh named "Score", refreshed by a
 * coroutine started in Start.
 */
using System.Collections;
using Assets.Scripts.Player;
using UnityEngine;

public class TV : MonoBehaviour
{
    /// <summary>
    /// Текст счета
    /// </summary>
    private TextMesh text;

    /// <summary>
    /// Менеджер очков
    /// </summary>
    private PointManager pointManager;

    private void Start()
    {
        text = transform.FindChild("Score").GetComponent<TextMesh>();
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            pointManager = player.GetComponent<Ball>().PointManager;
        }

        StartCoroutine(UpdateScore());
    }

    /// <summary>
    /// With no player found in Start, the text is blanked and the lookup retried once after three
    /// seconds; if that fails the coroutine ends and the text stays empty, otherwise it refreshes
    /// about once a second indefinitely.
    /// </summary>
    private IEnumerator UpdateScore()
    {
        if (pointManager == null)
        {
            text.text = string.Empty;

            yield return new WaitForSeconds(3f);

            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (player != null)
            {
                pointManager = player.GetComponent<Ball>().PointManager;
            }
            else
            {
                yield break;
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(0.95f);

            text.text = pointManager.TimeCount.ToString();
        }
    }
}

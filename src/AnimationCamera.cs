/*
 * Plays a per-scene camera animation one second after start and, each frame, turns off the
 * on-screen joystick, the jump button and every script on the Player-tagged object while it plays,
 * then turns them back on once it stops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationCamera : MonoBehaviour
{
    string animationName;
    Animation animationComp;
    Image joyStick;
    Image joyStickBtn;
    GameObject jumpBtn;

    GameObject player;
    MonoBehaviour[] playerComponents;
    // Use this for initialization
    void Start()
    {
        joyStick = GameObject.Find("Joystick").GetComponent<Image>();
        joyStickBtn = GameObject.Find("JoystickButton").GetComponent<Image>();
        jumpBtn = GameObject.Find("JumpButton");

        player = GameObject.FindGameObjectWithTag("Player");

        playerComponents = player.GetComponents<MonoBehaviour>();
        animationComp = GetComponent<Animation>();

        // For a scene named "Level1" this gives "CameraLevel_Level1", the clip name passed to
        // Play.
        animationName = "CameraLevel_" + SceneManager.GetActiveScene().name;

        StartCoroutine(StartAnim());
    }

    // Update is called once per frame
    void Update()
    {
        // During the one-second wait before Play, isPlaying is false, so controls stay enabled
        // until the animation actually starts.
        if (animationComp.isPlaying)
        {
            ActivateControls(false);
        }
        else
        {
            ActivateControls(true);
        }
    }

    IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(1f);
        animationComp.Play(animationName);
    }

    public void ActivateControls(bool activate)
    {
        joyStick.enabled = activate;
        joyStickBtn.enabled = activate;
        jumpBtn.SetActive(activate);
        
        foreach (var item in playerComponents)
        {
            item.enabled = activate;
        }
    }
}

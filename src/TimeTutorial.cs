using Assets.Scripts;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial panel that shows player how to use controls
/// </summary>
[RequireComponent(typeof(Animation))]
public class TimeTutorial : MonoBehaviour
{
    private int action;
    public Text TutorialText;

    public Animation ArrowAnim;

    public AnimationClip[] actionClips; //clips with action helper

    //camera necessities
    public Vector3 Shift;
    public Transform LookTransform;
    private Animation animator;

    private void Start()
    {
        var camera = Camera.main;

        camera.transform.position = LookTransform.position - Shift;
        camera.transform.LookAt(LookTransform.position);

        StartCoroutine(ArrowAnim.Play(ArrowAnim.clip.name, false));

        animator = GetComponent<Animation>();
        animator.playAutomatically = false; //we do not want to play tutorial when scene loaded
        
        for (var i = 0; i < actionClips.Length; i++) //add animation clips
        {
            animator.AddClip(actionClips[i], "Clip" + i);
        }

        if (actionClips.Length != 0)
        {
            TutorialText.text = Translator.GetString(TutorialText.name + 0);
            StartCoroutine(animator.Play("Clip" + 0, false)); //play first tutorial demonstration
        }

        Time.timeScale = 0f;
    }

    public void Next()
    {
        action++; //show next action
        if (action < actionClips.Length)
        {
            TutorialText.text = Translator.GetString(TutorialText.name + action);
            StartCoroutine(animator.Play("Clip" + action, false));
        }
        else //in case there is no more action close panel
        {
            Time.timeScale = 1f;
            gameObject.SetActive(false);
        }
    }
}

using Assets.Scripts;
using Assets.Scripts.Tutorials;
using UnityEngine;

public class TriggerTutorial : MonoBehaviour //component that invokes a panel function when the player enters the trigger
{
    [SerializeField]
    private GameObject tutorialPanel; //panel which function will want to invoke

    public string FunctionName = string.Empty; //call function name

    public float timeDelayFunction; //how long will panel waits before calling function

    public bool OneShoot; //is the tutorial shown once

    public bool DeactivateWhenFinish = true; //is the gameObject deactivated when the function is called

    private TriggerTutorial currentComp;

    private Tutorial tutorialComp;

    private void Start()
    {
        currentComp = GetComponent<TriggerTutorial>();
        tutorialComp = tutorialPanel.GetComponent<Tutorial>();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player") //in case detects player gameObject
        {
            tutorialComp.Invoke(FunctionName, timeDelayFunction); //call function

            if (OneShoot)
            {
                if (DeactivateWhenFinish)
                {
                    gameObject.SetActive(false);
                }
                Destroy(currentComp);
            }
        }
    }
}

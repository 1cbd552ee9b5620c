using Assets.Scripts;
using Assets.Scripts.Tutorials;
using UnityEngine;

public class TriggerTutorial : MonoBehaviour //componnet that invokes some panel call when trigger enetre or other palce
{
    [SerializeField]
    private GameObject tutorialPanel; //panel which function will want to invoke

    public string FunctionName = string.Empty; //call function name

    public float timeDelayFunction; //how long will panel waits before calling function

    public bool OneShoot; //does tutoral was shown once

    public bool DeactivateWhenFinish = true; //is gamePpject desactived when function result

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

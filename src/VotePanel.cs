using Assets.Scripts.Managers;
using UnityEngine;

/// <summary>
/// Shows vote panel
/// </summary>
public class VotePanel : MonoBehaviour
{
    private const int RepeatVote = 8;
    private const string pathForVote = "market://details?id=APP_PACKAGE_ID/";
    private System.Action afterAction;
    private static int loadedLevel = 0;
    
    /// <summary>
    /// Shows vote panel
    /// </summary>
    /// <param name="afterDoneAction">Will call whatever happened</param>
    public void ShowVotePanel(System.Action afterDoneAction)
    {
        // if vote then return;
        if (SaveManager.CurrentManager.GetSaveData().IsPlayerVote || (++loadedLevel % RepeatVote) != 0)
        {
            afterDoneAction();
            return;
        }

        afterAction = afterDoneAction;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// User vote for game
    /// </summary>
    public void Vote()
    {
        gameObject.SetActive(false);
        afterAction();
        Application.OpenURL(pathForVote);

        var save = SaveManager.CurrentManager.GetSaveData();
        save.SetPlayerVote(true);
        SaveManager.CurrentManager.SavePlayerSaveData(save);
    }
    
    /// <summary>
    /// Shows vote panel later
    /// </summary>
    public void Later()
    {
        gameObject.SetActive(false);
        afterAction();
    }
}

/*
 * Plays a click at the active ball. Then, unless GameCore.m_sharingGif is set, it logs a
 * tutorial-start analytics event and starts the regular or the alternative tutorial, as
 * GameCore.bAlternativeTutorial selects.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class HelpTrigger : MonoBehaviour
{
    public HelpTrigger()
    {
    }

    public void OnHelpTrigger()
    {
    SoundManager.Instance.GUISource.transform.position = GameCore.ActiveBall.transform.position;
    SoundManager.Instance.GUISource.PlayOneShot(SoundManager.Instance.ButtonClick);
    if(GameCore.m_sharingGif) return;
    Analytics.CustomEvent("Tutorial Started Manually");
    if(!GameCore.bAlternativeTutorial){
    GameCore.ActiveBall.GetComponent<GameCore>().startTutorial();
    }else{
    GameCore.ActiveBall.GetComponent<GameCore>().startAlternativeTutorial();
    }
    }

    // Use this for initialization
    void Start()
    {
    }
}

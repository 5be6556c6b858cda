/*
 * Passes a UI click to onGiftClick on the GameCore attached to GameCore.ActiveBall.
 */
using UnityEngine;

public class GiftBubbleButton : MonoBehaviour {


    public GiftBubbleButton()
    {
    }

    public void OnClick()
    {
        GameCore.ActiveBall.GetComponent<GameCore>().onGiftClick();
    }

    // Use this for initialization
    void Start()
    {

    }
}

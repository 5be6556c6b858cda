/*
 * Drives the contest button. Show enables the Animator and plays its appear clip. Hide opens the
 * contest page, turns the Animator off and tweens the button's parts away.
 */
using UnityEngine;

public class ContestButtonTweener : MonoBehaviour {

	public Animator animator;
	public GameObject contestPage;
	public RectTransform portal;
	public RectTransform flare;
	public RectTransform dollar;
	public RectTransform suchWinner;

	// Use this for initialization
	void Start () {
		contestPage.SetActive(false);
	}

	public void Show()
	{
		animator.enabled = true;
		animator.Play("Appears");
	}

	public void Hide()
	{
		contestPage.GetComponent<ContestPage>().Show();
		animator.enabled = false;
		LeanTween.scale(portal, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutQuint);
		LeanTween.scale(flare, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutQuint);
		LeanTween.scale(suchWinner, Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutQuint);
		// The dollar slides from its current anchored position to (53, 36) over 0.6 s while the
		// other parts shrink to zero scale.
		LeanTween.value(dollar.gameObject, position => {
			dollar.anchoredPosition = position;
		}, dollar.anchoredPosition, new Vector2(53, 36), 0.6f).setEase(LeanTweenType.easeOutQuint);
	}

}

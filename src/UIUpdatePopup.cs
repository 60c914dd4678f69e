/*
 * A progress popup that shows a message and a spinner. Start anchors the fade to the first UIRoot,
 * centers the back panel at koef of the fade's width and pushes a back button action. Close sets
 * the final text and hides the bar. After 1.2 seconds OnCancel plays the scale tween backwards,
 * destroys the popup when it ends and pops the back action.
 */
using UnityEngine;

public class UIUpdatePopup : MonoBehaviour
{
	public UILabel mMessage;
	public TweenRotation progress;
	public GameObject mFade;
    public GameObject progressBar;
    public GameObject back;
    public float koef;

	void Start()
	{
		mFade.GetComponent<UIWidget>().SetAnchor(UIRoot.list[0].transform);

        Debug.Log(koef);

        // Values under 0.1, including an unset 0, fall back to 0.65.
        if (koef < 0.1f)
        {
            koef = 0.65f;
        }

        back.GetComponent<UIWidget>().SetAnchor(mFade);
        // Centering: with koef 0.65 the anchors are 0.175 and 0.825, so the panel spans 65% of the
        // fade.
        back.GetComponent<UIWidget>().leftAnchor.relative = (1f-koef)/2;
        back.GetComponent<UIWidget>().rightAnchor.relative = 1 - (1f-koef)/2;
        Debug.Log((int)(koef * (mFade.GetComponent<UIWidget>().width)));

        try
        {
            // An empty delegate is pushed, and OnCancel pops it with RemoveLastAction. The caught
            // exception covers a missing back button object.
            BackButton.AddAction(delegate {
            });
        }
        catch (System.NullReferenceException)
        {
            Debug.LogWarning("MAD TEMPLATE WARNING: Check back button object. Exception has occurred when trying to access it");
        }
	}

	public void SetMessage(string text)
	{
		mMessage.text = text;
	}
    public void SetProgressSpinTime(float time)
    {
        // The tween duration is the reciprocal, so time 2 gives 0.5.
        progress.duration = 1 / time;
    }

    public void HideBar()
    {
        progressBar.SetActive(false);
    }
    
    public void Close(string endMsg)
    {
        SetMessage(endMsg);
        HideBar();
        // Invoke finds OnCancel by its name string, so renaming that method breaks the close.
        Invoke("OnCancel", 1.2f);
    }

	void OnCancel()
	{
		TweenScale scale = GetComponent<TweenScale>();
		// Destruction waits until the reversed scale tween finishes.
		EventDelegate.Add(scale.onFinished, delegate()
		{
			Destroy(gameObject);
		});

		scale.PlayReverse();

        try
        {
            BackButton.RemoveLastAction();
        }
        catch (System.NullReferenceException)
        {
            Debug.LogWarning("MAD TEMPLATE WARNING: Check back button object. Exception has occurred when trying to access it");
        }
    }
}

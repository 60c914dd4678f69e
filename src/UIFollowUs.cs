/*
 * Builds a popup list of link buttons above or below the host button at startup and animates it
 * open and closed. Start creates a screen-wide fade button, a container anchored to the host
 * button's tween target, and one child button per entry in urls and sprites, which must have
 * matching lengths. Clicking the host button toggles between Open and Close, clicking the fade
 * closes, and each link closes the list and then opens its URL. Open and Close share the showing
 * flag, the three tweens and a back-button action.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIFollowUs : MonoBehaviour
{
	public enum ListSide { Top, Bottom};

	[Range(0f, 2f)]
	public float popupWidth = 1f;

	public ListSide popupSide;
	
	[HideInInspector]
	public bool showing;

	UIButton btnShowList;
	UIButton fade;
	UIWidget container;
	UIButton[] btns;

	TweenAlpha ta;
	TweenAlpha ta2;
	TweenScale ts;

	readonly string[] urls = new string[]
	{
		"http://studio.example",
		"https://www.facebook.com/pages/Example-Studio/000000000000000",
		"https://twitter.com/ExampleStudio",
		"https://soundcloud.com/examplestudio",
		"http://www.youtube.com/channel/EXAMPLE_CHANNEL_ID",
		"https://instagram.com/examplestudio/"
	};

	readonly string[] sprites = new string[]
	{
		"logo-cyrcle",
		"mp-fb",
		"mp-twitter",
		"mp-soundcloud",
		"mp-youtube",
		"mp-instagram"
	};

	void Start ()
	{
		btnShowList = GetComponent<UIButton>();
		
		// Avoid right tap problem which cause overlap custom list layer and do not called function for custom button ( Support button & Follow us button )
		btnShowList.tweenTarget.GetComponent<UIWidget>().depth = 0;

		var atlas = Resources.Load("FollowUs/FollowUs", typeof(UIAtlas)) as UIAtlas;

		// The fade covers the first UI root and starts transparent; its collider catches taps
		// outside the list so they close it.
		fade = NGUITools.AddChild<UIButton>(gameObject);
		fade.hover = fade.pressed = fade.disabledColor = fade.defaultColor = Color.white;
		fade.duration = 0f;
		NGUITools.AddMissingComponent<BoxCollider>(fade.gameObject);
		var s = NGUITools.AddMissingComponent<UISprite>(fade.gameObject);
		s.depth = -1;
		s.autoResizeBoxCollider = true;
		s.SetAnchor(UIRoot.list[0].transform);
		s.ResetAnchors();
		s.atlas = atlas;
		s.spriteName = "fade";
		s.alpha = 0f;
		
		
		container = NGUITools.AddChild<UIWidget>(gameObject);
		container.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		container.aspectRatio = 0.2f;
		// The pivot sits on the side facing the button, so the scale tween from zero grows the
		// list away from it.
		container.pivot = popupSide == ListSide.Top ? UIWidget.Pivot.Bottom : UIWidget.Pivot.Top;
		container.leftAnchor.target = container.rightAnchor.target = btnShowList.tweenTarget.transform;
		// With popupWidth 1 the anchors are 0 and 1, the button's width; with 2 they are -0.5 and
		// 1.5, twice as wide and centred.
		container.leftAnchor.Set(0.5f * (1f - popupWidth), 0f);
		container.rightAnchor.Set(0.5f * (1f + popupWidth), 0f);
		
		if (popupSide == ListSide.Top)
		{
			container.bottomAnchor.target = btnShowList.tweenTarget.transform;
			container.bottomAnchor.Set(1f, 0f);
			container.topAnchor.target = null;
		}
		else
		{
			container.topAnchor.target = btnShowList.tweenTarget.transform;
			container.topAnchor.Set(0f, 0f);
			container.bottomAnchor.target = null;
		}

		container.ResetAnchors();

		container.transform.localScale = new Vector3(0f, 0f, 1f);
		container.alpha = 0f;

		btns = new UIButton[urls.Length];

		for(int i = 0; i < btns.Length; i++)
		{
			btns[i] = NGUITools.AddChild<UIButton>(container.gameObject);
			btns[i].hover = btns[i].pressed = btns[i].disabledColor = btns[i].defaultColor = Color.white;
			NGUITools.AddMissingComponent<BoxCollider>(btns[i].gameObject);
			var sprite = NGUITools.AddMissingComponent<UISprite>(btns[i].gameObject);
			sprite.atlas = atlas;
			sprite.spriteName = sprites[i];
			btns[i].normalSprite = sprites[i];
			sprite.depth = 1;
			sprite.topAnchor.target = sprite.bottomAnchor.target = sprite.leftAnchor.target = sprite.rightAnchor.target = container.transform;
			// Offsets are fractions of the container height. For Top, i=0 gives top 1.2 and bottom
			// 1.0, and i=5 gives 0.2 and 0. For Bottom, i=0 gives 0 and -0.2, and i=5 gives 1.0
			// and 0.8.
			sprite.topAnchor.Set(0.2f * (popupSide == ListSide.Bottom ? i : 6 - i ), 0f);
			sprite.bottomAnchor.Set(0.2f * (popupSide == ListSide.Bottom ? i - 1 : 5 - i ), 0f);
			sprite.leftAnchor.Set(0f, 0f);
			sprite.rightAnchor.Set(1f, 0f);
			sprite.autoResizeBoxCollider = true;
			sprite.ResetAnchors();

			btns[i].tweenTarget = sprite.gameObject;
		}
		
		ta = NGUITools.AddMissingComponent<TweenAlpha>(container.gameObject);
		ta.enabled = false;
		ta.from = 0f;
		ta.to = 1f;
		ta.duration = 0.3f;

		ts = NGUITools.AddMissingComponent<TweenScale>(container.gameObject);
		ts.enabled = false;
		ts.from = new Vector3(0f, 0f, 1f);
		ts.to = new Vector3(1f, 1f, 1f);
		ts.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		ts.duration = 0.3f;

		// With no tween target, the fade's alpha is driven only by ta2.
		fade.tweenTarget = null;
		ta2 = NGUITools.AddMissingComponent<TweenAlpha>(fade.gameObject);
		ta2.enabled = false;
		ta2.from = 0f;
		ta2.to = 1f;
		ta2.duration = 0.3f;
		
		EventDelegate.Set(btnShowList.onClick, () =>
  		{
			if (!showing)
				Open();
			else
				Close();
		});

		EventDelegate.Set(fade.onClick, () =>
		{
			Close();
		});

		for(int i = 0; i < urls.Length; i++)
		{
			// Each closure captures its own copy of the index, so each button opens its own URL
			// rather than the final loop value.
			int y = i;
			EventDelegate.Set(btns[y].onClick, () =>
			{
				Close();
				Application.OpenURL(urls[y]);
			});
		}
	}

	public void Open()
	{
		if (showing)
			return;

		// The collider is turned on here so that taps outside the list reach fade.onClick.
		fade.GetComponent<BoxCollider>().enabled = true;

		showing = true;
		ta.Play();
		ta2.Play();
		ts.Play();

		// Close removes the last back-button action, so the showing guards keep each push paired
		// with one removal.
		BackButton.AddAction(() =>
		                     {
			Close();
		});
	}

	public void Close()
	{
		if (!showing)
			return;
		
		fade.GetComponent<BoxCollider>().enabled = false;

		showing = false;
		// The reverse tweens run back from their current values, so closing mid-animation does not
		// jump.
		ta.PlayReverse();
		ta2.PlayReverse();
		ts.PlayReverse();

		BackButton.RemoveLastAction();
		// Reloading texts if language changed
		CustomCode.CustomResourcesManager.Instance.OnApplicationInactive();
	}
}

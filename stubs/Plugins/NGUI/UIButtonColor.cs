// Plain stand-in for NGUI's UIButtonColor: the base of the project's UIButton. It remembers the
// colour of the widget on tweenTarget and puts it back when the button is enabled.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// Object whose widget colour the button changes (its own object when none is set).
	/// </summary>
	public GameObject tweenTarget;

	protected Color defaultColor = Color.white;
	protected bool mInitDone = false;

	void Start ()
	{
		if (!mInitDone) Init();
	}

	/// <summary>
	/// Takes the widget's present colour as the button's normal colour.
	/// </summary>
	protected void Init ()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) defaultColor = w.color;
	}

	protected virtual void OnEnable ()
	{
		if (mInitDone && tweenTarget != null) TweenColor.Begin(tweenTarget, 0.15f, defaultColor);
	}
}

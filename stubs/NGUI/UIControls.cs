// Stand-in for NGUI's controls (UISlider, UICheckbox, UIImageButton, UIButtonMessage, UIRoot, UICamera), driven by the host's OnClick/OnPress messages.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		// Only clamps to 0..1 here; NGUI's UISlider also redraws its foreground and notifies its
		// event receiver.
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { Set(value); }
	}

	void Start()
	{
		mChecked = startsChecked;
	}

	void OnClick()
	{
		if (enabled && (radioButtonRoot == null || !isChecked))
		{
			Set(!isChecked);
		}
	}

	void Set(bool state)
	{
		if (state == isChecked)
		{
			return;
		}
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot)
				{
					other.Set(false);
				}
			}
		}
		if (!mStarted)
		{
			startsChecked = state;
			return;
		}
		mChecked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Start()
	{
		Show(normalSprite);
	}

	void OnPress(bool pressed)
	{
		Show(pressed ? pressedSprite : normalSprite);
	}

	void Show(string sprite)
	{
		if (target != null && !string.IsNullOrEmpty(sprite))
		{
			target.spriteName = sprite;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;

	void Start()
	{
		Scale();
	}

	void Update()
	{
		Scale();
	}

	void Scale()
	{
		if (manualHeight > 0)
		{
			// Scales by Screen.height / manualHeight to suit the stub Camera's pixel units; NGUI's
			// UIRoot scales by 2 / height.
			float s = (float)Screen.height / manualHeight;
			transform.localScale = new Vector3(s, s, s);
		}
	}
}

public static class UICamera
{
	public class MouseOrTouch
	{
		public GameObject current;
	}

	public static MouseOrTouch currentTouch;
}

// Stand-in for the NGUI user-interface library: widgets keep their text, sprite name, alpha and
// colour for the host to show; a slider passes each change to the handler that its scene names;
// a tween runs for its duration, then calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public class UIPanel : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
	public float volume = 1;
}

public class UISlider : MonoBehaviour
{
	/// <summary>The scene's handler: the object and method that each change is sent to.</summary>
	public GameObject eventReceiver;
	public string functionName;
	float _value;

	public float value
	{
		get { return _value; }
		set
		{
			float v = Mathf.Max(0f, Mathf.Min(1f, value));
			if(v == _value)
				return;
			_value = v;
			if(eventReceiver != null)
				eventReceiver.SendMessage(functionName, v);
		}
	}
}

public static class UITooltip
{
	/// <summary>The text shown now.</summary>
	public static string text;

	public static void ShowText(string tooltipText) { text = tooltipText; }
}

public class EventDelegate
{
	public delegate void Callback();
	public Callback callback;

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate { callback = callback });
	}
}

public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float played;

	void Update()
	{
		if(played >= duration)
			return;
		played += Time.deltaTime;
		if(played >= duration)
			onFinished.ForEach(d => d.callback());
	}
}

public static class NGUITools
{
	/// <summary>A copy of the prefab, with its children and components, under the parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}
}

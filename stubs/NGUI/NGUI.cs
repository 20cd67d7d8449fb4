// Stand-in for the NGUI asset package: the widgets and tweens the game's scripts call. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class TweenColor : MonoBehaviour { }

public class TweenScale : MonoBehaviour { }

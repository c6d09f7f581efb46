// Stand-in for the NGUI plug-in: plain components that keep what the scripts set (label text, sprite names, slider values, grid and panel state).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISysFontLabel : UIWidget
{
	public string Text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour
{
	public float sliderValue;
	public int numberOfSteps;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public void Reposition() { repositionNow = false; }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class UIDragPanelContents : MonoBehaviour { }

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

// Stand-in for the UI kit's sprite: its size and colour.
using UnityEngine;

public class SimpleSprite : UIKitControl
{
	public float width;
	public float height;
	public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetColor(Color color)
	{
		this.color = color;
	}
}

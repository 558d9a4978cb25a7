using UnityEngine;

public class UIUtils
{
	public static void SetAlpha(SimpleSprite sprite, float alpha)
	{
		Color color = sprite.color;
		color.a = alpha;
		sprite.SetColor(color);
	}

	/// <summary>
	/// Keeps the sprite's alpha, so a colour change does not undo a fade.
	/// </summary>
	public static void SetColor(SimpleSprite sprite, Color color)
	{
		color.a = sprite.color.a;
		sprite.SetColor(color);
	}
}

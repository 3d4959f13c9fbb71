// Stand-in for NGUI's NGUIMath: the one helper the game calls.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Turns a rect in pixels (origin top left) into texture coordinates (origin bottom left).
	/// </summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
			return rect;
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}
}

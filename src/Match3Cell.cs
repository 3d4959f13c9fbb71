using UnityEngine;

/// <summary>
/// A cell of the match3 board. NGUI sends the click to the clicked object; the cell hands it to
/// its screen.
/// </summary>
public class Match3Cell : MonoBehaviour
{
    public ScreenMatch3 screen;
    public int x;
    public int y;

    void OnClick()
    {
        screen.OnCellClick(this);
    }
}

// Stand-in for NGUI's UITexture: a widget showing its material's texture (see UIWidget).
public class UITexture : UIWidget
{
}

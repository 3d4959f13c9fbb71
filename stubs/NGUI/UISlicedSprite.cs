// Stand-in for NGUI's UISlicedSprite: a sprite stretched to its scale; it behaves as a UISprite here.
public class UISlicedSprite : UISprite
{
}

// Stand-in for NGUI's UISprite: a widget that shows the atlas sprite of that name.
public class UISprite : UIWidget
{
    public string spriteName;
}

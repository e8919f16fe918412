// Stand-in for 2D Toolkit (tk2d): there is no art, so a sprite or clip is only the name the game gave it, for the text screen.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clip;

    public void Play(string name)
    {
        clip = name;
    }

    internal override string Show() => clip;
}

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    internal override string Show() => spriteName;
}

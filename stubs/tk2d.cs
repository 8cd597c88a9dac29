// Stand-in for 2D Toolkit (tk2d*), a bought Unity asset: sprites, text meshes, the sprite animator, the tk2d
// camera and UI items, with the members the game calls. They hold their values; nothing is drawn.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public Vector3 scale { get; set; } = new Vector3(1, 1, 1);
    public int SortingOrder { get; set; }
    public string spriteName { get; private set; } = "";
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight { get; set; } = new Vector2(1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public Color color2 { get; set; } = new Color(1, 1, 1, 1);
    public void Commit() { }
}

public class tk2dSpriteAnimationClip
{
    public int frames = 8;
    public float fps = 30;
    public bool loop;
}

// Plays its clip frame by frame; a clip that does not loop ends with AnimationCompleted.
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip DefaultClip = new tk2dSpriteAnimationClip();
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public bool Playing { get; private set; }
    public int CurrentFrame { get; private set; }
    float clipTime;

    public void Play() { Playing = true; clipTime = 0; CurrentFrame = 0; }

    void Update()
    {
        if (!Playing) return;
        clipTime += Time.deltaTime;
        int frame = (int)(clipTime * DefaultClip.fps);
        if (frame >= DefaultClip.frames && !DefaultClip.loop)
        {
            Playing = false;
            if (AnimationCompleted != null) AnimationCompleted(this, DefaultClip);
            return;
        }
        CurrentFrame = frame % DefaultClip.frames;
    }
}

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor { get; set; } = 1;
    public bool forceResolutionInEditor;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float Value { get; set; }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    public float Value { get; set; }
}

public class tk2dUIBaseItemControl : MonoBehaviour { }

public class tk2dUISoundItem : tk2dUIBaseItemControl { }

/*
 * Plays a one-shot sprite animation as a pooled effect under a LevelObjectLauncher. When the clip
 * finishes, the effect hands itself back to that launcher using the index it was given through
 * SetIndexInArray.
 */
using UnityEngine;

public class PlayOnceAnimEffect : MonoBehaviour
{
    private LevelObjectLauncher LauncherParent;
    private int IndexInArray;
    private tk2dSpriteAnimator Anim;

    // Use this for initialization
    void Start()
    {
        LauncherParent = this.transform.parent.GetComponent<LevelObjectLauncher>();
        Anim = gameObject.GetComponent<tk2dSpriteAnimator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The delegate is assigned each frame rather than added, so this stays the only completion
        // handler.
        Anim.AnimationCompleted = EffectCompleteDelegate;
    }

    public void SetIndexInArray(int Index)
    {
        IndexInArray = Index;
    }

    public void Activate(float EffectSize = 1)
    {
        // Activate may run before Start, so the animator is fetched here if it is not yet set.
        if (!Anim)
        {
            Anim = gameObject.GetComponent<tk2dSpriteAnimator>();
        }
        transform.localScale = new Vector3(EffectSize, EffectSize, EffectSize);
        Anim.Play();
    }

    private void EffectCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
    }
}

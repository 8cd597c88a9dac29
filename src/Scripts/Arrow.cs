using UnityEngine;

public class Arrow : MonoBehaviour {

    private LevelObjectLauncher LauncherParent;
    private int IndexInArray;

    void Start () {
        LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
    }

    public void SetIndexInArray(int Index)
    {
        IndexInArray = Index;
    }

    // the arrow goes back to its launcher when it hits something or is cut by a weapon
    public void DestroyArrow()
    {
        LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
    }
}

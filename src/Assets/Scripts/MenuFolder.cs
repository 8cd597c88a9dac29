using UnityEngine;

public class MenuFolder : MonoBehaviour
{

    //Used for making turn pages from folder to folder in menu
    bool ScaleEffectActive;
    Vector3 OriginalScale = new Vector3(1f, 1f, 1f);
    float ScaleChangeAmount = 0.97f;
    float ScaleChangeSpeed = 1.02f;

    bool ScaleDirectionChanged;

    public GameObject[] ObjectsToScale;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ScaleEffectActive)
        {
            ScaleEffect();
        }
    }

    //Start the effect
    public void StartScaleEffect()
    {
        ScaleEffectActive = true;
        transform.localScale *= ScaleChangeAmount;
    }

    //This effect turns the folders around to simulate turning pages of a book.
    void ScaleEffect()
    {
        //When localScale is lower than original size, slowly increase size (called in every update, exponetially faster)
        if (transform.localScale.x < OriginalScale.x)
        {
            transform.localScale *= ScaleChangeSpeed;
            
        }
        else
        {
            //Prevents transform from continuing over original Scale
            transform.localScale = OriginalScale;
            ScaleEffectActive = false;
        }
    }
}

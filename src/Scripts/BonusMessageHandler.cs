/*
 * Shows short floating bonus texts by cycling through a fixed pool of text meshes. SendNewMessage
 * starts a coroutine on the next pool slot and then advances the slot in round-robin order. The
 * coroutine activates its mesh, resets its scale, gives it a random tilt and places it just above
 * the given point. It then drifts the mesh upward and grows it each frame until 0.6 seconds pass,
 * and hides it. Other scripts reach it through the static BMH instance assigned in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusMessageHandler : MonoBehaviour {

    public static BonusMessageHandler BMH;

    public tk2dTextMesh[] BonusTextMeshes;

    /// <summary>
    /// Pool slot the next message will use; SetNextTextMeshIndex wraps it back to 0 after the last
    /// slot.
    /// </summary>
    private int NextTextMeshIndex;

    /// <summary>
    /// Scale captured from the first mesh, restored at the start of every display so growth from an
    /// earlier message does not build up.
    /// </summary>
    private Vector3 OriginalScale;

    private float SecondsBeforeDisappear = 0.6f;

    private Vector3 TextMoveSpeed = new Vector3(0, 3, 0);

    private Vector3 TextScaleSpeed = new Vector3(0.3f, 0.3f, 0);

    private void Awake()
    {
        if (BMH != null)
        {
            Destroy(this);
        }
        else
        {
            BMH = this;
        }

        for(int i = 0; i < BonusTextMeshes.Length ; i++)
        {
            BonusTextMeshes[i].gameObject.SetActive(false);
        }

        // Needs at least one mesh in the array; every slot is reset to this same starting scale.
        OriginalScale = BonusTextMeshes[0].transform.localScale;
    }

    private IEnumerator DisplayTextMesh(string msg,  int thisTextMeshIndex, Vector3 position)
    {
        float StartTime = Time.time;

        BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(true);

        BonusTextMeshes[thisTextMeshIndex].transform.localScale = OriginalScale;

        BonusTextMeshes[thisTextMeshIndex].transform.rotation = Quaternion.identity;
        // Random yaw of up to 10 degrees and roll of up to 20 degrees either way, applied after
        // the rotation is reset to identity, so tilts never add up across uses.
        BonusTextMeshes[thisTextMeshIndex].transform.Rotate(new Vector3(0, Random.Range(-10f, 10f), Random.Range(-20f, 20f)));

        BonusTextMeshes[thisTextMeshIndex].transform.position = position + new Vector3(0, 0.2f, 0);
        BonusTextMeshes[thisTextMeshIndex].text = msg;

        while (Time.time < StartTime + SecondsBeforeDisappear)
        {

            // Both changes are per second. Over the 0.6 s lifetime the text rises about 1.8 units
            // and its x and y scale grow by about 0.18.
            BonusTextMeshes[thisTextMeshIndex].transform.position += TextMoveSpeed * Time.deltaTime;
            BonusTextMeshes[thisTextMeshIndex].transform.localScale += TextScaleSpeed * Time.deltaTime;

            yield return null;
        }

        BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(false);

    }//end of DisplayTextMesh function


    // called by other scripts if they want to send a bonus message
    public void SendNewMessage(string msg, Vector3 position)
    {
        // The slot index is passed by value, so the coroutine keeps its own slot even after
        // NextTextMeshIndex moves on.
        StartCoroutine(DisplayTextMesh(msg, NextTextMeshIndex, position));
        SetNextTextMeshIndex();
    }


    // to determine next text mesh that will be used
    private void SetNextTextMeshIndex()
    {
        // With 4 meshes the slots go 0, 1, 2, 3, 0, 1 and so on.
        if(NextTextMeshIndex >= BonusTextMeshes.Length - 1)
        {
            NextTextMeshIndex = 0;
        }
        else
        {
            NextTextMeshIndex += 1;
        }
    }

}

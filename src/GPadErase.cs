/*
 * Hides this object's sprite on every platform except Android and iPhone.
 */
using UnityEngine;

public class GPadErase : MonoBehaviour
{
    void Start()
    {
        if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) GetComponent<SpriteRenderer>().enabled = false;
    }
}

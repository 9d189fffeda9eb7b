/*
 * On every enable, moves this object under a camera found by FindObjectOfType, 50 units up, at
 * unit scale.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{
    void OnEnable()
    {
        transform.parent = FindObjectOfType<Camera>().transform;
        transform.localPosition = Vector3.zero + Vector3.up * 50f;
        transform.localScale = Vector3.one;
    }
}

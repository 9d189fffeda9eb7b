/*
 * Declares an empty MonoBehaviour component that has no fields, state or behavior.
 */
using UnityEngine;

public class DownloadObb : MonoBehaviour {

}

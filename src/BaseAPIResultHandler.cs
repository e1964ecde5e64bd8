/*
 * A Unity component whose Start and Update methods are both empty.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BaseAPIResultHandler : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }
}

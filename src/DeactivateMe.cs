/*
 * Hides its GameObject as soon as it awakes.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour {

    void Awake()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Holds a tween target and a box collider; Start and Update do nothing.
 */
using UnityEngine;

public class BoxScale : MonoBehaviour {

    public GameObject tweenTarget;
    public BoxCollider boxCollider;

    void Start()
    {
    }

    void Update()
    {
    }
}

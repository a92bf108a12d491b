/*
 * Gives the attached wheel collider a fixed motor torque when loaded.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
    public void Awake ()
    {
        WheelCollider wheel = GetComponent<WheelCollider>();
        wheel.motorTorque = 10000;
    }
    void Start () {

    }

    void Update () {

    }
}

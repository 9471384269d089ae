/*
 * Lets a component be given, and read back, the arm model it uses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IGvrArmModelReceiver {
    GvrBaseArmModel ArmModel { get; set; }
}

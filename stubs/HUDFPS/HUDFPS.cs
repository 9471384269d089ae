// Stands in for HUDFPS (the Unify Community frames-per-second display): switched on and off, it
// shows nothing.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
}

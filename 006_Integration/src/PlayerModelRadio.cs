/*
 * Holds a 3D player model value on its GameObject for other components.
 */
using UnityEngine;

public class PlayerModelRadio : MonoBehaviour
{
    public TeamModel.PLAYER_3D_MODEL model;
}

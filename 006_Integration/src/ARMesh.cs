/*
 * Declares the enum of item kinds that can be placed in a scene, and a serializable struct that
 * pairs a position with a flag.
 */
using UnityEngine;

public enum OBJECT_TYPE {
  BALL,
  CONE,
  PLAYER,
  DISC_BLUE,
  DISC_RED,
  DISC_YELLOW,
  STICK,
  STICK_FLAG,
  RING_BLUE,
  RING_RED,
  RING_YELLOW,
  LADDER_H,
  LADDER_V,
  COACH_BLACK,
  COACH_BROWN,
  COACH_YELLOW,
  HURDLE,
  SMALL_BALL,
  LARGE_BALL,
  MINIGOAL_SMALL,
  MINIGOAL_LARGE,
  GOAL_FRONT,
  GOAL_BACK,
  GOAL_LEFT,
  GOAL_RIGHT,
  GOAL_45,
  GOAL_135,
  GOAL_225,
  GOAL_315,
  TEXT,
  DISC_GREEN,
  MINIGOAL_FRONT,
  MINIGOAL_BACK,
  MINIGOAL_LEFT,
  MINIGOAL_RIGHT,
  GYM_MAT,
  VAULT_BOX,
  VAULT_BOX_90,
  REBOUNDER,
  TRAMPOLINE,
  GYMNASTIC_BENCH,
  GYMNASTIC_BENCH_90,
  STEP,
  STEP_90,
  BOSU,
  REACTION_BALL,
  QUAD,
  CUSTOM_ITEM,
  WEIGHT,
  HPOLE,
  RUGBY_BALL,
  TENNIS_BALL,
  VOLLEY_BALL,
  CROSS,
  REDGOAL,
  GREENGOAL,
  MARKER_CONE,
  MARKER_CONE_CROSS,
  MARKER_DOT,
  MARKER_DOT_BORDER,
  MARKER_GOAL,
  MARKER_MANNEQUIN,
  MARKER_PUCKET,
  MARKER_STICK,
  MARKET_CONE_HORIZONTAL,
  BUTTON_SHIRT,
  BUTTON_SHORT,
  AMERICAN_FOOTBALL,
  NONE,
  VANISHED,
  /// <summary>
  /// The members above take implicit values 0 to 69, so NUM_OF_ITEMS is 70, and NONE and VANISHED
  /// are included in that count.
  /// </summary>
  NUM_OF_ITEMS
};

/// <summary>
/// Serializable lets Unity save and show this struct's fields when the struct sits inside a
/// serialized component.
/// </summary>
[System.Serializable]
public struct StaticFrame {
  public bool isInField;
  public Vector3 position;
}

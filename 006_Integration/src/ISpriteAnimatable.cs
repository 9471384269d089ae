using UnityEngine;

/// <summary>
/// prev and next must be updated together; a link set on one side only breaks traversal of the
/// circular list.
/// </summary>
public interface ISpriteAnimatable
{
  /// <summary>method StepAnim
  ///   This function steps through the animation, and returns true if the animation has terminated.
  /// </summary>
  /// <param name="time">the amount of time to advance. 0 is initialize.</param>
  bool StepAnim( float time );

  /// <summary>
  /// This is a doubly linked circular list, used by SpriteRoot. set to null to delete.
  /// </summary>
  ISpriteAnimatable prev
  { get; set; }

  /// <summary>
  /// This is a doubly linked circular list, used by SpriteRoot. set to null to delete.
  /// </summary>
  ISpriteAnimatable next
  { get; set; }
}

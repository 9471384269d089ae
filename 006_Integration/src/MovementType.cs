/// <summary>
/// Kinds of movement (rotation, translation, elevation or none), with implicit values 0 to 3.
/// </summary>
public enum MovementType {
    Rotation,
    Translation,
    Elevation,
    None
}

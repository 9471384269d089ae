/*
 * Declares enums for movement constraints, wrap modes and the axes root motion is extracted on. It
 * also declares a guard interface that decides whether a transition from source to destination is
 * allowed.
 */
using UnityEngine;

public enum MoveConstraint { Time, Speed }

namespace Mixamo {
    public enum MixamoWrapMode { ClampForever, Loop }
    public enum RootMotionExtractionType { None, Z, X, Y, XY, YZ, XZ, XYZ }
    public enum RootMotionRotExtractionType { None, X, Y, Z }

    public interface TransitionHandler {
        string[] KeyControls();

        bool CanTransitionTo(string guard, string source, string destination);
    }
}

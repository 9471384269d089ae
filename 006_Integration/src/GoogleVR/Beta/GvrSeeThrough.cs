/*
 * Declares enums for see-through camera modes, scene types, safety-region shapes and recenter
 * flags, each member with an explicit number.
 */
using UnityEngine;
using GoogleVR.Beta;
using Gvr.Internal;

namespace GoogleVR.Beta {
  public enum GvrBetaSeeThroughCameraMode {
    Disabled = 0,
    RawImage = 1,
    ToneMap = 2
  };

  public enum GvrBetaSeeThroughSceneType {
    Virtual = 0,
    Augmented = 1
  };
}

public enum GvrSafetyRegionType {
  None = 0,
  Cylinder = 1
};

public enum GvrRecenterFlags {
  None = 0
};

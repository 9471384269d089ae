/*
 * Declares the internal contract a headset back end implements, along with enums of property IDs,
 * recenter flags and feature IDs. It has a positional-tracking flag, event polling into a state
 * the caller supplies, and Try getters for floor height, recenter pose and safety region. Each
 * getter writes through a ref argument and returns a bool.
 */
using Gvr.Internal;
using UnityEngine;

#region IHeadsetProvider Interface

namespace Gvr.Internal {
  enum gvr_property_type {
    TrackingFloorHeight = 1,
    RecenterTransform = 2,
    SafetyRegion = 3,
    SafetyCylinderInnerRadius = 4,
    SafetyCylinderOuterRadius = 5,
  }

  enum gvr_recenter_flags {
    None = 0,
  }

  enum gvr_feature {
    HeadPose6dof = 3,
  }

  interface IHeadsetProvider {
    bool SupportsPositionalTracking { get; }
    void PollEventState(ref HeadsetState outState);

    bool TryGetFloorHeight(ref float floorHeight);
    bool TryGetRecenterTransform(ref Vector3 position, ref Quaternion rotation);

    bool TryGetSafetyRegionType(ref GvrSafetyRegionType safetyType);
    bool TryGetSafetyCylinderInnerRadius(ref float innerRadius);
    bool TryGetSafetyCylinderOuterRadius(ref float outerRadius);
  }
}

#endregion

namespace GoogleVR.Beta {
  public enum GvrBetaFeature {
    SeeThrough = 1001,
  }
}

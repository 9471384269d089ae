/// <summary>
/// Reports whether scroll inertia is overridden, and gives an overriding deceleration rate.
/// </summary>
public interface IGvrScrollSettings {
    bool InertiaOverride { get; }
    float DecelerationRateOverride { get; }
}

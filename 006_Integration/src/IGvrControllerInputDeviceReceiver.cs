/// <summary>
/// A set-only hook through which a component is handed its controller input device.
/// </summary>
public interface IGvrControllerInputDeviceReceiver {
    GvrControllerInputDevice ControllerInputDevice { set; }
}

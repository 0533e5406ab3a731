/// <summary>
/// An input source giving pitch and yaw, in relative and absolute form, that can be processed and
/// calibrated.
/// </summary>
public interface UFPSInput
{
	float Pitch { get; }
	float Yaw { get; }
	float AbsolutePitch { get; }
	float AbsoluteYaw { get; }
	void Process();
	void Calibrate();
}

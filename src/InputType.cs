/// <summary>
/// Player steering modes; TouchPad is pinned to 1 and TiltControls is 0.
/// </summary>
public enum InputType
{
	TiltControls, TouchPad = 1
}

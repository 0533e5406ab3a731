/// <summary>
/// Subclasses vp_FPController without adding members; all behavior comes from the base.
/// </summary>
public class RunningGameController : vp_FPController
{
}

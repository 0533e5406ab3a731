/// <summary>
/// Plain data holder pairing a constraint type with one integer and one string parameter.
/// </summary>
public class Constraint
{
	public ConstraintType Type;
	public int ConstraintParamInt;
	public string ConstraintParamString;
}

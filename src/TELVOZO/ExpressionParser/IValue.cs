namespace TELVOZO.ExpressionParser
{
	/// <summary>
	/// A node of an expression tree: a number, a parameter or an operation on other nodes.
	/// </summary>
	public interface IValue
	{
		double Value { get; }
	}
}

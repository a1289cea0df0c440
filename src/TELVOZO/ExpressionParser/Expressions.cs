/*
 * Defines the nodes of an expression tree. Every node implements IValue and computes Value on
 * demand from its children, so changing a Parameter's value changes the result of the next read.
 * ToString writes each operation wrapped in parentheses. With only sum and product nodes, a
 * difference can be written as a sum with a negated term, and a quotient as a product with a
 * reciprocal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELVOZO.ExpressionParser
{
	public class Number : IValue
	{
		private double m_Value;
		public Number(double aValue)
		{
			m_Value = aValue;
		}

		public double Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		}
		public override string ToString()
		{
			return string.Empty + m_Value + string.Empty;
		}
	}
	public class OperationSum : IValue
	{
		private IValue[] m_Values;
		/// <summary>
		/// Flattens nested sums: Sum(a, Sum(b, c)) stores [a, b, c]. Inner sums were already
		/// flattened when they were built, so one level of flattening is enough.
		/// </summary>
		public OperationSum(params IValue[] aValues)
		{
			var l = new List<IValue>(aValues.Length);
			foreach (var v in aValues)
			{
				var op = v as OperationSum;
				if (op == null)
					l.Add(v);
				else
					l.AddRange(op.m_Values);
			}
			m_Values = l.ToArray();
		}

		public double Value
		{
			get
			{
				// An empty sum gives 0.
				return m_Values.Select(v => v.Value).Sum();
			}
		}
		public override string ToString()
		{
			return "( " + string.Join(" + ", m_Values.Select(v => v.ToString()).ToArray()) + " )";
		}
	}
	public class OperationProduct : IValue
	{
		private IValue[] m_Values;
		public OperationProduct(params IValue[] aValues)
		{
			m_Values = aValues;
		}

		public double Value
		{
			// Aggregate without a seed needs at least one factor; with none it throws
			// InvalidOperationException. Nested products are not flattened.
			get { return m_Values.Select(v => v.Value).Aggregate((v1, v2) => v1 * v2); }
		}
		public override string ToString()
		{
			return "( " + string.Join(" * ", m_Values.Select(v => v.ToString()).ToArray()) + " )";
		}
	}
	public class OperationPower : IValue
	{
		private IValue m_Value;
		private IValue m_Power;
		public OperationPower(IValue aValue, IValue aPower)
		{
			m_Value = aValue;
			m_Power = aPower;
		}
		public double Value
		{
			// Uses Math.Pow, so 2^3 gives 8 and a negative base with a fractional power gives NaN.
			get { return Math.Pow(m_Value.Value, m_Power.Value); }
		}
		public override string ToString()
		{
			return "( " + m_Value + "^" + m_Power + " )";
		}
	}
	public class OperationNegate : IValue
	{
		private IValue m_Value;
		public OperationNegate(IValue aValue)
		{
			m_Value = aValue;
		}

		public double Value
		{
			get { return -m_Value.Value; }
		}
		public override string ToString()
		{
			return "( -" + m_Value + " )";
		}
	}
	public class OperationReciprocal : IValue
	{
		private IValue m_Value;
		public OperationReciprocal(IValue aValue)
		{
			m_Value = aValue;
		}
		public double Value
		{
			// Uses double division, so a zero operand gives infinity instead of throwing.
			get { return 1.0 / m_Value.Value; }
		}
		public override string ToString()
		{
			return "( 1/" + m_Value + " )";
		}
	}
	public class MultiParameterList : IValue
	{
		private IValue[] m_Values;
		public MultiParameterList(params IValue[] aValues)
		{
			m_Values = aValues;
		}

		public IValue[] Parameters
		{
			get { return m_Values; }
		}
		public double Value
		{
			// Gives the first parameter's value, or 0 when the list is empty.
			get { return m_Values.Select(v => v.Value).FirstOrDefault(); }
		}
		public override string ToString()
		{
			return string.Join(", ", m_Values.Select(v => v.ToString()).ToArray());
		}
	}
	public class CustomFunction : IValue
	{
		private IValue[] m_Params;
		private Func<double[], double> m_Delegate;
		private string m_Name;

		public CustomFunction(string aName, Func<double[], double> aDelegate, params IValue[] aValues)
		{
			m_Delegate = aDelegate;
			m_Params = aValues;
			m_Name = aName;
		}
		public double Value
		{
			get
			{
				// A null parameter array is passed to the delegate as null, and ToString then
				// prints the name alone.
				if (m_Params == null)
					return m_Delegate(null);
				else
					return m_Delegate(m_Params.Select(p => p.Value).ToArray());
			}
		}
		public override string ToString()
		{
			if (m_Params == null)
				return m_Name;
			else
				return m_Name + "( " + string.Join(", ", m_Params.Select(v => v.ToString()).ToArray()) + " )";
		}
	}

	/// <summary>
	/// A named Number that starts at 0; its inherited settable Value lets callers change it after
	/// the tree is built, and ToString prints it as "x[3]".
	/// </summary>
	public class Parameter : Number
	{
		public Parameter(string aName) : base(0)
		{
			Name = aName;
		}
		public string Name { get; private set; }
		public override string ToString()
		{
			return Name + "[" + base.ToString() + "]";
		}
	}
}

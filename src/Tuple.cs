/*
 * An immutable pair compared by value: == matches both items with Equals and treats two nulls as
 * equal.
 */
using UnityEngine;
using System;

public class Tuple<A, B>
{
	#region Properties
	public A First { get; private set; }
	public B Second { get; private set; }
	#endregion Properties
	public Tuple(A a, B b)
	{
		this.First = a;
		this.Second = b;
	}

	#region Implementation 
	public override bool Equals(object o)
	{
		try
		{
			// An argument of another type makes the cast throw, which is caught and reported as
			// unequal.
			return this == (Tuple<A, B>)o;
		}
		catch
		{
			return false;
		}
	}

	public override int GetHashCode()
	{
		// Adds the two items' hashes, using 0 for null, so pairs that are equal under == get equal
		// hashes.
		return (First == null ? 0 : First.GetHashCode()) + (Second == null ? 0 : Second.GetHashCode());
	}

	public override string ToString()
	{
		return "(" + First + ", " + Second + ")";
	}

	public static bool operator ==(Tuple<A, B> t1, Tuple<A, B> t2)
	{
		// Casting to object compares references, which avoids a recursive call to this operator.
		if ((object) t1 == null)
		{
			return (object) t2 == null;
		}
		if ((object) t2 == null)
		{
			return false;
		}

		bool firstEquals;
		if (t1.First == null && t2.First == null)
		{
			firstEquals = true;
		}
		else if (t1.First == null)
		{
			firstEquals = false;
		}
		else
		{
			firstEquals = t1.First.Equals(t2.First);
		}

		bool secondEquals;
		if (t1.Second == null && t2.Second == null)
		{
			secondEquals = true;
		}
		else if (t1.Second == null)
		{
			secondEquals = false;
		}
		else
		{
			secondEquals = t1.Second.Equals(t2.Second);
		}
		return firstEquals && secondEquals;
	}

	public static bool operator !=(Tuple<A, B> t1, Tuple<A, B> t2)
	{
		return !(t1 == t2);
	}
	#endregion Implementation
}

using System.Collections.Generic;

/// <summary>
/// Two values with value equality (usable as a HashSet or Dictionary key); x and y are other
/// names for first and second.
/// </summary>
public class Pair<A, B>
{
	public A first;
	public B second;

	public Pair(A first, B second)
	{
		this.first = first;
		this.second = second;
	}

	public A x { get { return first; } }

	public B y { get { return second; } }

	public override bool Equals(object obj)
	{
		Pair<A, B> other = obj as Pair<A, B>;
		return other != null
			&& EqualityComparer<A>.Default.Equals(first, other.first)
			&& EqualityComparer<B>.Default.Equals(second, other.second);
	}

	public override int GetHashCode()
	{
		return EqualityComparer<A>.Default.GetHashCode(first) * 31 + EqualityComparer<B>.Default.GetHashCode(second);
	}

	public override string ToString()
	{
		return "(" + first + ", " + second + ")";
	}
}

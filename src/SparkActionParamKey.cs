/*
 * A named key typed by T. Two keys are equal only when both their names and their runtime types
 * match, so the same name with a different T is a different key.
 */
namespace RalveZa
{
	public class SparkActionParamKey<T>
	{
		public string name { get; private set; }

		public SparkActionParamKey(string name)
		{
			this.name = name;
		}

		#region Equality members
		protected bool Equals(SparkActionParamKey<T> other)
		{
			return string.Equals(name, other.name);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;

			if (ReferenceEquals(this, obj)) return true;

			if (obj.GetType() != GetType()) return false;

			return Equals((SparkActionParamKey<T>) obj);
		}

		public override int GetHashCode()
		{
			// A null name hashes to 0, which agrees with string.Equals treating two null names as
			// equal.
			return (name != null ? name.GetHashCode() : 0);
		}
		#endregion
	}
}

namespace SystemLibrary
{
	/// <summary>
	/// Singleton base class; the instance is created when the type is first used.
	/// Usage: public class theClient : SingletonNotFullLazy&lt;theClient&gt;
	/// </summary>
	public class SingletonNotFullLazy<T> where T : class, new()
	{
		/// <summary>
		/// Static initialiser runs once per closed generic type, so each T gets exactly one
		/// instance, built before the first access to any static member.
		/// </summary>
		private static readonly T instance = new T();

		/// <summary>
		/// An explicit static constructor stops the type being marked beforefieldinit, so the
		/// instance is not created earlier than the first use of the type.
		/// </summary>
		static SingletonNotFullLazy()
		{
		}

		/// <summary>
		/// Protected constructor for derived classes
		/// </summary>
		protected SingletonNotFullLazy()
		{
		}
		/// <summary>
		/// Return the singleton instance
		/// </summary>
		public static T Instance
		{
			get
			{
				return instance;
			}
		}
	}

	/// <summary>
	/// Fully lazy singleton
	/// </summary>
	public class SingletonFullLazy<T> where T : class, new()
	{
		/// <summary>
		/// declare private constructor
		/// </summary>
		private SingletonFullLazy() { }

		/// <summary>
		/// Return the singleton instance
		/// </summary>
		public static T Instance
		{
			// The first read of Instance triggers Nested's initialisation, so T is only
			// constructed when Instance itself is used.
			get { return Nested.instance; }
		}

		private class Nested
		{
			#region Expression definitions
			internal static readonly T instance = new T();
			#endregion

			/// <summary>
			/// The explicit static constructor keeps Nested's initialiser from running before
			/// Nested is first touched.
			/// </summary>
			static Nested()
			{

			}
		}
	}
}

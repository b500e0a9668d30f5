namespace GameCore
{
	/// <summary>
	/// Gives the one instance of a service (game context, settings, camera manager, store...),
	/// created the first time it is asked for.
	/// </summary>
	internal class ServiceLocator<T> where T : class, new()
	{
		private static T s_instance;

		/// <summary>
		/// The instance of the service, created on first use.
		/// </summary>
		internal static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new T();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// Whether the instance has been created.
		/// </summary>
		internal static bool IsInit
		{
			get { return s_instance != null; }
		}
	}
}

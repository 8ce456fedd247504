namespace SolvoTix
{
	/// <summary>
	/// A component of a pooled object that resets itself when the object goes back to its pool.
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Called before the pooled object is deactivated and returned to the pool.
		/// </summary>
		void OnReturnToPool();
	}
}

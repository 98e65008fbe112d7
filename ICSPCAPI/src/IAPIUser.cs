namespace ICSPCAPI
{
	/// <summary>
	/// A user class that wants to see the calculator's internals implements this interface.
	/// SaveAPI is called on the new instance before its button method runs.
	/// </summary>
	public interface IAPIUser
	{
		void SaveAPI(IAPI api);
	}
}

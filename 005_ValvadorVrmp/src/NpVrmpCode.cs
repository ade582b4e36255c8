namespace Valvador.Vrmp
{
	/// <summary>
	/// mc indexes of the VRMP frames that carry a typed body (see NpVrmpProtocolSystem's mc type table).
	/// </summary>
	public enum NpVrmpCode
	{
		/// <summary>
		/// The find-user answer, whose body is an NpVrmpFindUser.
		/// </summary>
		FIND_USER = 5
	}
}

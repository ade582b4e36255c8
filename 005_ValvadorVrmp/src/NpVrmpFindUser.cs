using System.Collections.Generic;

namespace Valvador.Vrmp{
	/// <summary>
	/// VRMP-3用のユーザー探しの返り値のクラス
	/// </summary>
	public class NpVrmpFindUser{
		/// <summary>
		/// オンになっているユーザー
		/// </summary>
		public List <uint> on;

		/// <summary>
		/// オフになっているユーザー
		/// </summary>
		public List <uint> off;
	}
}

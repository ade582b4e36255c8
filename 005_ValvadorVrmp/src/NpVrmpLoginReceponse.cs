namespace Valvador.Vrmp {
	/// <summary>
	/// VRMP-3用のログイン時の返信用のクラス
	/// </summary>
	internal class NpVrmpLoginReceponse : NpVrmpReceponseBase{

		/// <summary>
		/// JWTトークン
		/// </summary>
		public string body = "";
	}
}

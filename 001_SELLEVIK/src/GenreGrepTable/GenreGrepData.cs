using SELLEVIK.Chopin;

namespace GenreGrepTable
{
	/// <summary>
	/// 収集クエスト項目データ
	/// </summary>
	public partial class GenreGrepData 
	{
		/// <summary>
		/// 収集クエスト項目データ ID
		/// </summary>
		public int GenreGrepId;
		/// <summary>
		/// タイプ 1:デザイン 2:共通データ
		/// </summary>
		public int Type;
		/// <summary>
		/// 取得した共通データ番号を記載：有効なら表示・取得
		/// </summary>
		public string ArvalBytype;
		/// <summary>
		/// 種類
		/// </summary>
		public string Name;
		/// <summary>
		/// 表示順
		/// </summary>
		public int Sort;
	}

}

using System;
using System.Collections.Generic;
using Valvador.Common.Util;

namespace Valvador.Vrmp{
	/// <summary>
	/// VRMP-3ソケット受信時の返信用クラス
	/// </summary>
	public class NpVrmpResponse : NpVrmpReceponseBase {
		//! バイナリデータ
		internal object body = null;

		/// <summary>
		/// 返信データ
		/// </summary>
		/// <value>返信データ.</value>
		public object Body {
			get { return this.body; }
		}

		/// <summary>
		/// オプション
		/// </summary>
		/// <value>オプション.</value>
		public Dictionary <string, object> Option {
			get { return this.option; }
		}


		/// <summary>
		/// 結果コード
		/// </summary>
		/// <value>結果コード.</value>
		public string ResultCode {
			get { return this.resultCode; }
		}

		/// <summary>
		/// 送信結果メッセージ
		/// </summary>
		/// <value>結果メッセージ.</value>
		public string ResultMsg {
			get { return this.resultMsg; }
		}

		/// <summary>
		/// レスポンス時刻
		/// </summary>
		/// <value>レスポンス時刻.</value>
		public DateTime ResTime {
			// resTime holds milliseconds, and this property converts it to a DateTime.
			get { return NpTimestamp.MsTimestampToDateTime( this.resTime ); }
		}

		/// <summary>
		/// レスポンス時刻
		/// </summary>
		/// <value>レスポンス時刻(ms).</value>
		public long ResTimeMilliseconds {
			get { return this.resTime; }
		}


		/// <summary>
		/// 返してきたコマンド
		/// </summary>
		/// <value>命令.</value>
		public string Command {
			get { return this.command; }
		}

		/// <summary>
		/// 送り主
		/// </summary>
		/// <value>送信者</value>
		public object Sender {
			get { return this.sender; }
		}

		/// <summary>
		/// 送り主がシステムからかどうか
		/// </summary>
		/// <value>システムからならtrue</value>
		public bool IsSystem{
			// IsSystem is true only for index-6 system notices, whose userId moves from option
			// into Sender.
			get;
			internal set;
		}

		/// <summary>
		/// MCアクセスに対してかどうか
		/// </summary>
		/// <value>MCアクセスなら0以上</value>
		public int Mc {
			// This is -1 for command replies and the channel index for mc replies, so 0 means an
			// mc reply only when decoded on channel 0.
			get { return this.mc; }
		}
	}
}

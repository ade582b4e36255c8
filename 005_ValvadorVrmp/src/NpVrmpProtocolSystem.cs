/*
 * Turns outgoing requests into framed MessagePack buffers and turns received payloads into
 * NpVrmpResponse objects. Every send method wraps a command dictionary and the content in an
 * NpVrmpRequest, packs it, and passes the bytes to AddHeaderBuffer, which prefixes a 10-byte
 * header holding the big-endian total length and type byte 1. On receive, Desrialize sends index 0
 * and 6 to command parsing, where the body type comes from types registered through
 * RegisterCommandType under the command name. Every other index goes to MC parsing, where the type
 * comes from the fixed mMCType table. Registration therefore has to happen before matching
 * responses arrive if their bodies are to be typed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

using Valvador.MessagePack;


namespace Valvador.Vrmp {
	/// <summary>
	/// VRMPのプロトコルシステム
	/// </summary>
	internal class NpVrmpProtocolSystem {

        //! ヘッダーのデータタイプサイズ
        internal const UInt16 HEADER_DATA_SIZE = 4;
		//! ヘッダーのデータバッファタイプ
		internal const UInt16 HEADER_DATA_TYPE_SIZE = 1;
		//! ヘッダーのその他の情報
		internal const UInt16 HEADER_OTHER_SIZE = 5;
		//! ヘッダーのデータタイプのインデックス
		internal const UInt16 HEADER_DATA_INDEX = 4;
		//! ヘッダーバッファタイプのインデックス
		internal const UInt16 HEADER_TYPE_INDEX = 5;
		//! ヘッダー全体サイズ
		internal const UInt16 HEADER_SIZE = HEADER_DATA_SIZE + HEADER_DATA_TYPE_SIZE + HEADER_OTHER_SIZE;

		//! MessagePackのバッファで使用
		internal const byte BUFFER_TYPE_MSG_PACK = (byte)1;
		//! 常駐コマンドの値
		private const String TCP_VALUE = "value";
		//! TCP送信時の値
		private const String TCP_VALUE_SEND = "send";
		//! TCPログイン時の値
		private const String TCP_VALUE_LOGIN = "login";
		//! リクエストのコマンド
		private const String TCP_CTRL = "ctrl";
		//! 直接だよ
		private const String TCP_TYPE_DIRECT = "direct";
		//! 共通だよ
		private const String TCP_TYPE_COMMON = "common";
		//! Optionだよ
		private const String TCP_OPTION = "option";
		//! mcだよ
		private const String TCP_OPTION_MC = "mc";
		//! 送信データ
		private const String TCP_BODY = "body";

		//! MessagePack本体
		protected NpMessagePack mMessagepack;
		//! MCタイプ探索
		private Dictionary <byte, Type> mMCType;
		//! リクエストタイプ探索
		private Dictionary <string, Type> mCommandType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NpVrmpProtocolSystem()
        {
            // MessagePack初期化
            mMessagepack = new NpMessagePack();
            mMCType = new Dictionary <byte, Type> ();
            mCommandType = new Dictionary <string, Type> ();

			// MC indices 0 to 9 are the only keys, and 6 to 9 carry no body type; index 6 never
			// reaches this table because Desrialize sends it down the command path.
			mMCType.Add((byte)0, typeof (Dictionary <string, object>));
			mMCType.Add((byte)1, typeof (Vector2));
			mMCType.Add((byte)2, typeof (Vector3));
			mMCType.Add((byte)3, typeof (Vector4));
			mMCType.Add((byte)4, typeof (Quaternion));
			mMCType.Add((byte)5, typeof (NpVrmpFindUser));
			mMCType.Add((byte)6, null);
			mMCType.Add((byte)7, null);
			mMCType.Add((byte)8, null);
			mMCType.Add((byte)9, null);
        }

        /// <summary>
        /// ログイン用のデータをシリアライズする（Buffer取得用）
        /// </summary>
        /// <param name="content">ログインデータ</param>
        /// <param name="header">ヘッダー</param>
        /// <param name="buffer">出力するバッファ</param>
        internal void LoginSerialize(object content, object header, out byte[] buffer)
		{
			// コマンド組み立て
			Dictionary <string, object> command = new Dictionary <string, object>();
			// Login requests are marked by value login and carry no ctrl entry.
			command.Add(TCP_VALUE, TCP_VALUE_LOGIN);

			// ヘッダーがnullでなかったらヘッダーを設定
			if(header != null){
				command.Add(TCP_OPTION, header);
			}

			// リクエスト作成
			NpVrmpRequest request = new NpVrmpRequest();
			request.content = content;
			request.command = command;
			// Login uses the direct delivery type, while the two-argument Serialize uses common.
			request.type	= TCP_TYPE_DIRECT;

			// バッファ用のMemoryStreamを作成
			MemoryStream stream = new MemoryStream();

			// MessagePackを生成し、パック
			NpMessagePack messagepack = new NpMessagePack();
			messagepack.Pack(request, stream);

			// ToArray returns only the packed data, which is then framed and sent.
			buffer = AddHeaderBuffer( stream.ToArray() );

			// ストリーム閉じる
			stream.Close();
		}


		/// <summary>
		/// データをシリアライズする（Buffer取得用）
		/// </summary>
		/// <param name="command">コマンド</param>
		/// <param name="content">コンテント</param>
		/// <param name="buffer">出力するバッファ</param>
		internal void Serialize(String command, object content, out byte[] buffer)
		{
			// コマンド組み立て
			Dictionary <String, object> msg = new Dictionary <String, object>();
			msg.Add(TCP_VALUE, TCP_VALUE_SEND);
			msg.Add(TCP_CTRL, command);

			// リクエスト作成
			NpVrmpRequest request	= new NpVrmpRequest();
			request.command			= msg;
			request.content			= content;
			request.type 			= TCP_TYPE_COMMON;

			// バッファ用のMemoryStreamを作成
			MemoryStream stream = new MemoryStream();

			mMessagepack.Pack(request, stream);

			// ToArray returns only the packed request, which is then framed.
			buffer = AddHeaderBuffer( stream.ToArray() );

			// ストリーム閉じる
			stream.Close();
		}

		/// <summary>
		/// データをシリアライズする（Buffer取得用）
		/// </summary>
		/// <param name="command">コマンド文字列</param>
		/// <param name="content">シリアライズするデータ</param>
		/// <param name="value">送信方法</param>
		/// <param name="type">送信の種類</param>
		/// <param name="option">オプション</param>
		/// <param name="buffer">出力先</param>
		internal void Serialize(string command, object content, string value, string type, object option, out byte[] buffer)
		{
			// コマンド組み立て
			Dictionary <string, object> msg = new Dictionary<string, object>();
			msg.Add(TCP_VALUE, value);

			// MC以外では使用する
			if(command != ""){
				// An empty string leaves the ctrl key out of the packed dictionary rather than
				// sending an empty value.
				msg.Add(TCP_CTRL, command);
			}

			// オプションがnullでなかったらオプションを設定
			if(option != null){
				msg.Add(TCP_OPTION, option);
			}

			// リクエスト作成
			NpVrmpRequest request = new NpVrmpRequest();
			request.command		  = msg;
			request.content		  = content;
			request.type		  = type;

			// バッファ用のMemoryStreamを作成
			MemoryStream stream = new MemoryStream();

			// MessagePackを生成し、パック
			mMessagepack.Pack(request, stream);

			// ToArray returns only the packed request, which is then framed.
			buffer = AddHeaderBuffer( stream.ToArray() );

			// ストリーム閉じる
			stream.Close();
		}


		/// <summary>
		/// XxxReceponse<T>で使用するデータタイプを登録
		/// </summary>
		/// <returns>登録成功かどうか.</returns>
		/// <param name="command">登録対象.</param>
		/// <param name="type">登録するクラス.</param>
		internal bool RegisterCommandType(String command, Type type)
		{
			// 登録済みなら失敗
			if(mCommandType.ContainsKey(command)){
				// A duplicate command keeps its first registered type, and the new one is ignored.
				return false;
			}

			// タイプ登録
			mCommandType.Add(command, type);

			return true;
		}


		/// <summary>
		/// 受信したデータを展開してコマンドIDを取得
		/// </summary>
		/// <returns>値取得</returns>
		internal int Desrialize(byte index, byte[] buffer, out NpVrmpResponse body)
		{
			// システム通知の場合はそのまま返す
			if(index == 6){
				// System notifications return here, so they skip the error re-unpack below even
				// when resultCode is not "0".
				return DesrializeCommand(index, buffer, out body);
			}

			// 常駐以外はMCをぶちこむよ
			int result = 0;
			// Any nonzero index other than 6 is treated as an MC number; for example, 2 unpacks
			// the body as a Vector3.
			if(index != 0){
				result = DesrializeMC(index, buffer, out body);
			} else {
				result = DesrializeCommand(index, buffer, out body);
			}

            // エラーだったら全リクエスト結果
            if(body.resultCode != "0")
			{
				// エラーコード用の解析型設定
                Dictionary<string, Type> option = new Dictionary<string, Type>()
                {
                    {TCP_BODY, typeof(Dictionary<string, object>)}
                };

				// 再解析
				body = mMessagepack.Unpack<NpVrmpResponse>(buffer, option);
            }
			// On an error code the body is unpacked again as a plain dictionary, but the returned
			// id still comes from the first parse.
			return result;
		}

		/// <summary>
		/// MC用の解析
		/// </summary>
		/// <returns>mcの値.</returns>
		/// <param name="index">mc値</param>
		/// <param name="buffer">解析元バッファ</param>
		/// <param name="response">出力先</param>
		private int DesrializeMC(byte index, byte[] buffer, out NpVrmpResponse response)
		{
			// An index above 9 has no key, so this lookup throws KeyNotFoundException.
			Type type = mMCType[index];

			// 解析方法決め
			Dictionary <string, Type> option = new Dictionary<string, Type>();
            option.Add(TCP_BODY, type);

			// 解析
			response = mMessagepack.Unpack<NpVrmpResponse>(buffer, option);
			response.command = "";
			// Recording the index as mc with an empty command lets callers tell MC replies apart
			// by Mc being 0 or more.
			response.mc = index;
			response.IsSystem = false;

			return index;
		}

		/// <summary>
		/// コマンド用の解析
		/// </summary>
		/// <returns>コマンドIDのindex.</returns>
		/// <param name="index">visitorの値.</param>
		/// <param name="buffer">解析元バッファ</param>
		/// <param name="response">解析先.</param>
		private int DesrializeCommand(int index, byte[] buffer, out NpVrmpResponse response)
		{
			// Responseの解析
			NpMessagePack messagepack = mMessagepack;
			// This first unpack, done without a body type, only serves to read the command name.
			NpVrmpResponse ret = messagepack.Unpack<NpVrmpResponse>(buffer);
			string[] command   = ret.command.Split(':');
			// Only the part after the first colon names the command: "a:chat" gives "chat",
			// "a:b:c" gives "b", and a name without a colon gives an empty string.
			string now_command = command.Length > 1 ? command[1] : "";

            // コマンドリストから解析先型を取得
            int            result = 0;
			Type               t = null;
			Dictionary <string, Type>       request;

            // Unregistered names fall back to a string-keyed dictionary body, so unknown replies
            // still parse.
            if (mCommandType.TryGetValue(now_command, out t) == false)
            {
                // 見つからなかったら辞書型にしておく
                t = typeof(Dictionary <string, object>);
            }

            // 型を含めて解析内容リクエスト作成
            request = new Dictionary <string, Type> ();
            request.Add(TCP_BODY, t);

            // 解析してみる
            response = messagepack.Unpack<NpVrmpResponse>(buffer, request);
			response.command = now_command;
			// -1 marks a command reply, distinct from MC indices 0 and up.
			response.mc = -1;
			response.IsSystem = false;

			// システム通知だったら送り主を設定
			if(index == 6){

				// 送ったデータのIDを送り主に設定
				response.sender = response.option["userId"];

				// システム通知はtrue
				response.IsSystem = true;

				// 中身からUserIDは削除しておく
				response.option.Remove("userId");
			}

			// The command path always returns 0, and the name is reported through response.command
			// instead.
			return result;
		}


        /// <summary>
        /// 送信用バッファ先頭にVRMPヘッダを付ける
        /// </summary>
        /// <returns>編集後のバッファ</returns>
        /// <param name="buffer">編集先バッファ</param>
        private static byte[] AddHeaderBuffer(byte[] buffer)
		{
			MemoryStream stream = new MemoryStream( buffer.Length + HEADER_SIZE );

			// The length counts the header too, so a 20-byte payload gives 30, written as 00 00 00
			// 1E. A negative sum, reachable only through int overflow, makes the method return
			// null.
			int length = buffer.Length + HEADER_SIZE;
			if(length < 0){
				return null;
			}

			uint release = (uint)IPAddress.HostToNetworkOrder(length);
			byte[] headrerBuffer = new byte[4];
			headrerBuffer = System.BitConverter.GetBytes (release);
			byte[] headerMsgBuffer = new byte[HEADER_SIZE];
			System.Array.Copy ( headrerBuffer, headerMsgBuffer, HEADER_DATA_SIZE );
			// The type byte sits at index 4, and bytes 5 to 9 stay zero.
			headerMsgBuffer[HEADER_DATA_SIZE] = BUFFER_TYPE_MSG_PACK;

			// ストリームに書き込んで終わり
			// データサイズ
			stream.Write( headerMsgBuffer, 0, HEADER_SIZE );

			// 送りたいデータ
			stream.Write( buffer, 0, buffer.Length );

			byte[] result = stream.ToArray();
			stream.Close();

			return result;
		}
	}
}

/*
 * Wraps an NpVrmpSystem as the disposable public entry point, forwarding each call to that peer,
 * and after disposal the members that go through the Peer property throw ObjectDisposedException
 * instead. The constructor builds the peer from the listener and an optional log. The finalizer
 * and Dispose() both lead into Dispose(bool), which releases the peer once. Update differs from
 * the other members: it returns silently after disposal, so a per-frame caller can keep calling
 * it.
 */
using System;
using Valvador.Common.Exception;
using Valvador.Common.Log;

namespace Valvador.Vrmp
{
    public class NpVrmp : IDisposable
    {
        /// <summary>
        /// Created in the constructor and never replaced; members read it through the Peer property
        /// so that use after disposal is caught before reaching the peer.
        /// </summary>
        private NpVrmpSystem mPeer;

        /**
         *  フラグを持っています。
         *  True 開放済み/False 未開放 の場合分岐処理を行う
         */
        private bool mIsDispose = false;

        /**
         * コンストラクタ
         * @param listener リクエストデータ受けとるイベント
         * @param debugLog ログ出力
         */
        public NpVrmp(INpVrmpPeer listener, INpDebugLog debugLog = null)
        {
            // debugLog may be left null here; it can be supplied later through the DebugLog
            // setter.
            mPeer = new NpVrmpSystem(listener,debugLog);
        }

        /**
         * End Of Life
         */
        ~NpVrmp()
        {
            // Finalizer path passes false; it does not run after Dispose(), because Dispose()
            // suppresses finalization.
            Dispose(false);
        }

        /////////////////////////////////////////////////////////////////////
        // プロパティ

        // -----------------------------------------------------------------
        /// <summary>コア機能のプロパティ</summary>
        private NpVrmpSystem Peer
        {
            get
            {
                // Throws ObjectDisposedException once disposed, so every member routed through
                // this getter fails fast instead of touching a released peer.
                IsDispose();
                return mPeer;
            }
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 接続状態、通信可能かどうかを取得するプロパティ
        /// True 接続確立, False 未接続
        /// </summary>
        public bool Active
        {
            get
            {
                IsDispose();
                // Forwards the socket layer's own check; reading this after disposal throws rather
                // than returning false.
                return Peer.Socket.Active;
            }
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// PingPongの送受信間隔を設定する
        /// </summary>
        public int PingIntervalTime
        {
            // Write-only; the value is handed to the peer's socket object, which holds the ping
            // interval.
            set{ Peer.Socket.IntervalTime = value;}
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// NpVrmpの処理ログ実装部
        /// </summary>
        public INpDebugLog DebugLog{
            // Lets a log be attached after construction when none was passed to the constructor.
            set{ Peer.DebugLog = value;}
        }


        /////////////////////////////////////////////////////////////////////
        // 公開メソッド

        // -----------------------------------------------------------------
        /// <summary>
        /// VRMPサーバとの接続を行う
        /// </summary>
        public void Connect(string url, NpVrmpUserIdType type, object header = null)
        {
            Peer.Connect(url,type,header);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// VRMPサーバへリダイレクトを行う
        /// </summary>
        public void Sharding(string msg)
        {
            Peer.Sharding(msg);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// VRMPサーバとの切断を行う
        /// </summary>
        public void Disconnect()
        {
            Peer.Disconnect();
        }

        // -----------------------------------------------------------------
        /// VRMPサーバとの切断を行う
        /// NpExceptionを引数にとり切断要因をイベントに伝えます
        public void Disconnect(NpException exception)
        {
            Peer.Disconnect(exception);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 通信状態を更新する
        /// </summary>
        public void Update()
        {
            // Silent return instead of the ObjectDisposedException the other members give, so a
            // loop that keeps calling Update after Dispose does not fail.
            if (mIsDispose) return;

            Peer.Update();
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// ルーム内のユーザIDを要求する。
        /// </summary>
        public void FindUser(string roomId)
        {
            Peer.FindUser(roomId);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// リクエストを送信する
        /// </summary>
        public void Request(string command, object content)
        {
            Peer.Request(command,content);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// ルームへのリクエストを送信する
        /// </summary>
        public void Request(string command, object content, string value, string type, object option = null)
        {
            Peer.Request(command,content,value, type,option);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 受信したレスポンスを取得する
        /// </summary>
        public int Response(out NpVrmpResponse[] list)
        {
           // Returns the peer's int result unchanged and fills list through the out parameter.
           return Peer.Response(out list);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 切断されたネットワークを再開する
        /// </summary>
        public void Resume()
        {
            Peer.Resume();
        }

        // -----------------------------------------------------------------
        /// <summary>
        ///　接続を一時的に断つ
        /// </summary>
        public void Suspend()
        {
            Peer.Suspend();
        }

        /// <summary>
        /// 解析コマンドの追加
        /// </summary>
        public bool RegisterCommandType(string command, Type type)
        {
            // Returns the peer's result as is; what false means is decided by the peer.
            return Peer.RegisterCommandType(command,type);
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// インスタンスの破壊
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Guard makes a repeated Dispose call a no-op.
            if (mIsDispose) return;

            //　リソースの開放を行う。
            Peer.Dispose(disposing);
            // Set only after the peer is released, because the Peer getter used just above would
            // throw if the flag were set first.
            mIsDispose = true;
        }

        /**
         * Dispose() に実装
         */
        public void Dispose()
        {
            // Finalization is suppressed before the release so the finalizer will not call
            // Dispose(false) later.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /**
         *  開放されているかチェックする
         *  @exception ObjectDisposedException 開放されている場合に引き起こす
         */
        internal void IsDispose()
        {
            if(mIsDispose)
                throw new ObjectDisposedException("NpVrmpPeer");
        }

        /**
         * クリアを行う。
         */
        public void Clear()
        {
            IsDispose();

            // Uses mPeer directly after the explicit check, which has the same effect as going
            // through Peer.
            mPeer.Clear();
        }

    }
}

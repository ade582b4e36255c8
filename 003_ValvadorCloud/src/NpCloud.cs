using System;
using System.Collections.Generic;

using NpException = Valvador.Common.Exception.NpException;
using INpDebugLog = Valvador.Common.Log.INpDebugLog;

namespace Valvador.Cloud
{
    /**
     * @~japanese
     * @brief サーバー接続クラス
     * @~english
     * @brief Server Connection Class
     */
    public class NpCloud : IDisposable
    {
        /// <summary>
        /// Bit flags held in mBitCode; only BIT_CODE_DISPOSE is ever set or tested.
        /// </summary>
        private const byte BIT_CODE_NONE = 0;
        private const byte BIT_CODE_DISPOSE = (1 << 0);

        private byte mBitCode;
        private INpCloud mListener;

        public NpCloud(INpCloud listener, INpDebugLog debugtLog = null)
        {
            mListener = listener;
            // Listener and debug log go to the shared NpCloudSystem singleton, so callbacks for
            // every NpCloud are routed through that one instance.
            NpCloudSystem.Instance.SetListener(listener, debugtLog);
        }

        /// <summary>
        /// Finalizer path passes false so DeleteInstance knows the call comes from the collector
        /// rather than an explicit Dispose.
        /// </summary>
        ~NpCloud()
        {
            Dispose(false);
        }

        /**
         * @~japanese
         * @brief Pingの送信間隔を設定する。
         * @~english
         * @brief Sets the ping interval.
         */
        public int PingIntervalTime
        {
            set
            {
                NpCloudSystem.Instance.Vrmp.PingIntervalTime = value;
            }
        }

        /**
         * @~japanese
         * @brief サーバーに接続する。
         * @param url 接続先URL
         * @param uid ユーザーID
         * @param header 接続時に送るヘッダー
         * @~english
         * @brief Connects to the server.
         * @param url Server URL
         * @param uid User Id
         * @param header Header sent when connecting
         */
        public void Connect(string url, uint uid, Dictionary<string, object> header = null)
        {
            IsDispose();
            NpCloudSystem.Instance.Connect(url, uid, header);
        }

        /**
         * @~japanese
         * @brief サーバーから切断する。接続されていない場合は "800"エラーが返る。
         * @~english
         * @brief Disconnects from the server. If not connected, an "800" error is returned.
         */
        public void Disconnect()
        {
            IsDispose();
            // When not connected, error 800 is reported through the listener instead of thrown,
            // and no disconnect is attempted.
            if (!NpCloudSystem.Instance.Active)
            {
                mListener.OnException(new NpException(800));
                return;
            }
            NpCloudSystem.Instance.Vrmp.Disconnect();
        }

        /// <summary>
        /// Update, Resume and Suspend return quietly after disposal, while Connect, Disconnect and
        /// FindUser throw ObjectDisposedException.
        /// </summary>
        public void Update()
        {
            if (IsDisposeFlg())
            {
                return;
            }
            NpCloudSystem.Instance.Update();
        }

        public void Resume()
        {
            if (IsDisposeFlg())
            {
                return;
            }
            NpCloudSystem.Instance.Resume();
        }

        public void Suspend()
        {
            if (IsDisposeFlg())
            {
                return;
            }
            NpCloudSystem.Instance.Suspend();
        }

        /**
         * @~japanese
         * @brief ルーム内のユーザーを検索する。
         * @param roomId 検索するルームのID
         * @~english
         * @brief Finds the users in a room.
         * @param roomId Id of the room to search
         */
        public void FindUser(string roomId)
        {
            IsDispose();
            NpCloudSystem.Instance.Vrmp.FindUser(roomId);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            // The shared NpCloudSystem instance is deleted on both the explicit and the finalizer
            // path.
            NpCloudSystem.DeleteInstance(disposing);
            this.mBitCode |= BIT_CODE_DISPOSE;
        }

        public void Dispose()
        {
            // Finalizer is suppressed first so this object does not run DeleteInstance again from
            // the collector.
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        private void IsDispose()
        {
            if ((this.mBitCode & BIT_CODE_DISPOSE) != 0)
            {
                throw new ObjectDisposedException("NpCloud");
            }
        }

        private bool IsDisposeFlg()
        {
            return (this.mBitCode & BIT_CODE_DISPOSE) != 0;
        }
    }//NpCloud
}

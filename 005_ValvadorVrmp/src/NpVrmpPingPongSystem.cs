/*
 * Keeps a connection alive by sending a 10-byte ping frame every interval and counting the
 * intervals that pass without an answer. The caller calls Update regularly with the socket and
 * passes each received frame's type byte to CheckPingPong, whose pong bit allows the next ping to
 * go out. Update returns false once the misses reach MaxPongCount, and Clear resets the timer, the
 * count and the bit for a new connection.
 */
using System;
using System.Net;
using System.Net.Sockets;


namespace Valvador.Vrmp {

    /// <summary>
    /// VRMPのPing/Pong処理で使用するクラス
    /// </summary>
    internal class NpVrmpPingPongSystem {
        //! ビットなし
        private const byte BIT_CODE_NONE = (byte) 0;
        //! Pongが来たかどうかのビットフラグ
        private const byte BIT_CODE_PONG = (byte) 1;

        //! Pingのバッファタイプ
        private const byte BUFFER_TYPE_PING = (byte) 0xFF;
        //! Pongのバッファタイプ
        private const byte BUFFER_TYPE_PONG = (byte) 0xFE;
        //! Pingメッセージバッファ
        private byte[] mPingMsgBuffer;

        //! Ping開始のシステム開始からの時間
        private int mPingStartTime;
        //! Pongカウンタ
        private int mPongCount;
        //! Pong最大回数（初期値５回、プロパティから設定可能）
        private int mMaxPongCount = 5;
        //! Pingを飛ばす間隔時間（初期値１秒、プロパティから設定可能）
        private int mIntervalTime = 1000;

        //! Pingの送信Pong確認ビットフラグ
        private byte mBitFlg;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal NpVrmpPingPongSystem()
        {
            Clear();
        }

        /// <summary>
        /// 送信時間インターバルプロパティ
        /// ※単位をmillisecondにしたいのでプロパティ
        /// </summary>
        /// <value>IntervalTime.</value>
        internal int IntervalTime {

            get {
                return mIntervalTime;
            }

            set {
                // Takes seconds but stores milliseconds, so setting 3 makes the getter return
                // 3000.
                mIntervalTime = 1000*value;
            }
        }

        /// <summary>
        /// PingPong最大回数
        /// </summary>
        internal int MaxPongCount {
            get {
                return mMaxPongCount;
            }
        }

        /// <summary>
        /// Ping状態初期化
        /// ※再接続する場合は必須
        /// </summary>
        internal void Clear()
        {
            CreatePingMessage();
            mPingStartTime = Environment.TickCount;
            mPongCount = 0;
            // Marks a pong as received so the first due Update sends a ping instead of counting a
            // miss.
            mBitFlg = (byte)(mBitFlg | BIT_CODE_PONG);
        }

        /// <summary>
        /// Pingメッセージを作成.
        /// </summary>
        private void CreatePingMessage()
        {
            // ヘッダーサイズ/データタイプ
            // 0000000A FF
            uint release = (uint)IPAddress.HostToNetworkOrder(10);
            // Combining HostToNetworkOrder with GetBytes gives the big-endian bytes 00 00 00 0A on
            // any host, and the header bytes after the 0xFF type byte stay zero.
            byte[] headrerBuffer = new byte[4];
            headrerBuffer = System.BitConverter.GetBytes (release);
            mPingMsgBuffer = new byte[NpVrmpProtocolSystem.HEADER_SIZE];
            System.Array.Copy ( headrerBuffer, mPingMsgBuffer, NpVrmpProtocolSystem.HEADER_DATA_SIZE );
            mPingMsgBuffer[NpVrmpProtocolSystem.HEADER_DATA_SIZE] = BUFFER_TYPE_PING;
        }

        /// <summary>
        /// OK判定
        /// </summary>
        /// <returns><c>true</c>, if ok was checked, <c>false</c> otherwise.</returns>
        /// <param name="type">Type.</param>
        internal bool CheckPingPong(byte type)
        {
            // Any byte with a bit of 0xFE set counts as a pong; only 0x00 and 0x01 return false.
            if((type & BUFFER_TYPE_PONG) > 0) {
                mBitFlg = (byte)(mBitFlg | BIT_CODE_PONG);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Update処理 毎度呼びたい
        /// </summary>
        /// <param name="socket">使用ソケット.</param>
        internal bool Update(Socket socket)
        {
            // Until IntervalTime milliseconds have passed since the last check, nothing is sent or
            // counted.
            if(Environment.TickCount < mPingStartTime + IntervalTime){
                return true;
            }

            // Resetting the timer here allows at most one ping or one miss per interval.
            mPingStartTime = Environment.TickCount;
            // A ping goes out only if the previous one was answered and a zero-timeout poll
            // reports the socket as writable.
            if((mBitFlg & BIT_CODE_PONG) > 0
                && socket.Poll(0, SelectMode.SelectWrite) == true)
            {
                mPongCount = 0;
                mBitFlg = (byte)(mBitFlg & ~BIT_CODE_PONG);

                // ここでメッセージ作成
                socket.Send(mPingMsgBuffer);
                return true;
            }

            // With the defaults, five one-second checks after an unanswered ping bring the count
            // to 5, and Update then returns false.
            ++mPongCount;
            if(mPongCount >= MaxPongCount){
                return false;
            }
            return true;
        }
    }
}

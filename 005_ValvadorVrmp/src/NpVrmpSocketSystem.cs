/*
 * Runs a TCP connection to a VRMP server on one background thread and hands parsed frames to a
 * listener. Connect stores the settings and starts the thread, whose Loop resolves the host,
 * connects, logs in and then polls the socket, appending bytes to mReceiveStream and cutting them
 * into frames with a 10-byte header. The owner must call Update regularly: it turns the worker's
 * OPEN_END state into ACTIVE plus the OnConnect event, sends queued buffers, and turns an
 * exception stored by the worker into Disconnect. mStateBitCode holds the connection state,
 * mBitCode the run flag, and LOCK_SOCKET_OBJECT serialises socket use between the two threads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using Valvador.Queue;
using Valvador.Common.Exception;
using Valvador.Common.Log;


namespace Valvador.Vrmp
{
    internal class NpVrmpSocketSystem
    {
        /// <summary>
        /// Parse state for mReceiveStream: mReadPoint marks the start of unparsed bytes,
        /// mWritePoint the end of received ones, mReceponseSize the payload length of the current
        /// frame and mResponseStateFlg which parsing step comes next.
        /// </summary>
        private class ReceiveData {
            internal byte[] mHeaderBuffer;
            internal byte[] mDataSizeBuffer;
            internal long mWritePoint;
            internal long mReadPoint;
            internal uint mReceponseSize;
            internal byte mResponseStateFlg;
        }

        //////////////////////////////////////////////////////////
        // 定数定義
        #region BITFLG

        //　ビットフラグのパスメタビットコード
        private const byte BIT_CODE_NONE = 0; // 0,0000 クリア

        // スレッドを稼働しているか
        private const byte BIT_CODE_THREAD_ACTIVE = 0x01; // 0,00001

        // 接続状態を判別するビットコード
        private const byte BIT_CODE_STATE_OPEN_START= 0x01; // 0,0001
        /// <summary>
        /// Values stored in mStateBitCode, mostly through BitFlgClear, which replaces the whole
        /// byte, so in practice one state holds at a time and the masks test which one.
        /// </summary>
        private const byte BIT_CODE_STATE_OPEN_END  = 0x02; // 0,0010
        private const byte BIT_CODE_STATE_ACTIVE    = 0x04; // 0,0100 Socketが有効か
        private const byte BIT_CODE_STATE_CLOSE_START  = 0x08; // 0,1000
        private const byte BIT_CODE_STATE_CLOSE_END    = 0x10; // 1,0000
        /// <summary>
        /// Set by Suspend; Resume restarts the worker only while the state is this value.
        /// </summary>
        private const byte BIT_CODE_STATE_SUSPEND    = 0x20;
        #endregion // BITFLG

        // レスポンスして処理する状態
        private const byte BIT_CODE_RESPONSE_STATE_HEADER   = 0x01;
        /// <summary>
        /// Steps of the frame parser: HEADER reads the 10-byte header, DATA waits for the payload,
        /// and DATA_END lets ResponseEnd advance the read point and return to HEADER.
        /// </summary>
        private const byte BIT_CODE_RESPONSE_STATE_DATA     = 0x02;
        private const byte BIT_CODE_RESPONSE_STATE_DATA_END = 0x04;
        private const byte BIT_CODE_RESPONSE_STATE_END   = 0x08;

        /// <summary>
        /// Stages of the login reply read in LoginReceive: first the 10-byte header, then the rest
        /// of the frame.
        /// </summary>
        private const byte BIT_CODE_CONNECT_HEADER = 0;
        private const byte BIT_CODE_CONNECT_DATA = 1;


        // ロック解除に必要なオブジェクト
        private readonly object LOCK_SOCKET_OBJECT = new object();
        /// <summary>
        /// LOCK_SOCKET_OBJECT serialises mSocket use between the worker and the callers of Update
        /// and Disconnect; LOCK_STATE_OBJECT guards writes made through BitFlgClear and
        /// BitFlgTurnOn.
        /// </summary>
        private readonly object LOCK_STATE_OBJECT = new object();


        //////////////////////////////////////////////////////////
        // 変数宣言
        // 受信ストリーム
        internal MemoryStream mReceiveStream;

        // 送信ストリーム
        private NpMessageQueue mSendStream;

        // ソケット
        private Socket mSocket = null;

        // 送受信処理用スレッド
        private Thread mThread = null;

        // スレッドから投げられる例外
        private NpException mThreadException;

        //　VRMPTCPの設定
        private NpVrmpTcpSetting mSetting = null;

        // 受信データ
        private ReceiveData mReceiveData;

        //　スレッドののスリープタイム
        private int mSleepTime;

        /// <summary>
        /// Holds only BIT_CODE_THREAD_ACTIVE; the receive loop runs while it is set, and StopThread
        /// clears it before joining.
        /// </summary>
        private byte mBitCode;
        private byte mStateBitCode; //　ビットフラグの接続状態のフラグ


        // ログ出力に使用する
        private INpDebugLog mDebugLog;

        // イベントを呼び出すのに使う
        private INpVrmpSocketSystem mListener;

        // ソケットの利用者が確立しているか
        // もしくは正常に送受信処理ができているか
        internal NpVrmpPingPongSystem mPingPong;
        

        /////////////////////////////////////////////////////////////////////
        // 公開メソッド

        // -----------------------------------------------------------------
        /// <summary>コンストラクタ</summary>
        /// <param name="listener">イベントメソッド</param>
        internal NpVrmpSocketSystem(INpVrmpSocketSystem listener,INpDebugLog debugLog)
        {
            mReceiveStream = new MemoryStream();
            mReceiveData = new ReceiveData();
            // Bytes 0-3 of the header hold the big-endian frame size including the header, byte 4
            // is checked by the ping-pong system and byte 5 becomes the index given to
            // AddResponseList.
            mReceiveData.mHeaderBuffer = new byte[10];
            mReceiveData.mDataSizeBuffer = new byte[4];
            mReceiveData.mWritePoint = 0L;
            mReceiveData.mReadPoint = 0L;
            mReceiveData.mReceponseSize = 0;
            mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_HEADER;
            // Pause of the receive loop between passes, in milliseconds; Clear resets it to the
            // same value.
            mSleepTime = 50;
            mListener  = listener;
            mDebugLog  = debugLog;
            mPingPong  = new NpVrmpPingPongSystem();
            mSendStream= new NpMessageQueue();
            // Seconds LoginReceive waits for the login reply; 5 gives a limit of 5000 ms.
            LoginTimeOut = 5;
        }

        // -----------------------------------------------------------------
        /// <summary>デストラクタ</summary>
        ~NpVrmpSocketSystem()
        {
            Dispose(false);
        }

        /////////////////////////////////////////////////////////////////////
        // プロパティ

        // -----------------------------------------------------------------
        /// <summary>
        /// 接続状態、通信可能かどうかを取得するプロパティ
        /// True 接続確立, False 未接続
        /// </summary>
        internal bool Active
        {
            get
            {
                if(mSocket == null)
                {
                    return false;
                }
                // Both must hold: the ACTIVE state, which Update sets after login, and the
                // socket's own Connected flag.
                return (mStateBitCode & BIT_CODE_STATE_ACTIVE) != 0
                && mSocket.Connected == true;
            }
        }


        // -----------------------------------------------------------------
        /// <summary>
        /// VRMPサーバからのログイン情報待受時間
        /// </summary>
        internal int LoginTimeOut
        {
            get;
            set;
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// PingPongの送受信間隔を設定する
        /// </summary>
        internal int IntervalTime
        {
            set{ mPingPong.IntervalTime = value;}
        }

        /////////////////////////////////////////////////////////////////////
        // 公開メソッド

        // -----------------------------------------------------------------
        /// <summary>
        /// 送信スレッド開始
        /// </summary>
        private void StartThread()
        {
            // The run flag is set before Start so the receive loop does not exit at its first
            // check.
            BitFlgTurnOn(ref mBitCode, BIT_CODE_THREAD_ACTIVE);
            if(mThread == null)
            {
                // StopThread sets mThread back to null, so each start after a stop builds a new
                // Thread object.
                mThread = new Thread(new ThreadStart(Loop));
            }
            mThread.Name = "Valvador Socket Recive Thrad";
            mThread.IsBackground = true;
            mThread.Start();
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// スレッド停止
        /// </summary>
        private void StopThread()
        {
            // Clearing the flag ends ReceiveThreadAction's loop at its next check; Join then
            // blocks the caller until Loop returns.
            BitFlgTurnOff(ref mBitCode, BIT_CODE_THREAD_ACTIVE);

            // Thread stop
            if(mThread != null)
            {
                // join で、スレッドが終わるまでブロック
                mThread.Join();

                mThread = null;
            }
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// VPMPサーバとの接続処理を行う
        /// </summary>
        internal void Connect(ConnectData param)
        {
            // Ping-pong state is reset even when the call returns early below.
            mPingPong.Clear();
            // ログイン中だったら接続済み返す
            if((mStateBitCode & BIT_CODE_STATE_OPEN_START) != 0
            || (mStateBitCode & BIT_CODE_STATE_OPEN_END) != 0)
            {
                // A connect or login is already under way: return without an event, since Update
                // reports OnConnect when it finishes.
                return;
            }

            // 接続済みだったら、直接イベントを返します
            else if((mStateBitCode & BIT_CODE_STATE_ACTIVE) != 0)
            {
                // Already active: the listener gets OnConnect again at once, on the caller's
                // thread.
                mListener.OnConnect();
                return;
            }

            // A null or empty URL fails with code 720 before any thread starts.
            if(param.URL == null || param.URL.Length == 0)
            {
                throw new NpException(720);
            }

            // The settings are kept after a disconnect, so Sharding and Resume reuse them.
            mSetting = new NpVrmpTcpSetting(param.UserIdType,param.URL,param.Header);

            // スレッド開始
            StartThread();
            
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// VPMPサーバへのリダイレクト処理を行う
        /// </summary>
        internal void Sharding(string msg)
        {
            // Stops the worker and leaves the state at CLOSE_END before the setting is changed;
            // mSetting must already exist from an earlier Connect.
            Disconnect(new NpException(702));

            mSetting.Sharding(msg);

            // The new thread runs Loop again, connecting and logging in with the changed setting.
            StartThread();
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 通信スレッド
        /// 1. UnityクラスのDNS.GetHostAddressesAPIで名前解決
        /// 2. TCPSocketを生成
        /// 3. VRMPサーバとのログイン処理
        /// </summary>
        private void ConnectThreadAction()
        {
            try{
                // Replaces the whole state with OPEN_START; Disconnect replacing it meanwhile is
                // what ends the login wait.
                BitFlgClear(ref mStateBitCode,BIT_CODE_STATE_OPEN_START);

                // IPアドレスの名前解決
                mSetting.SerchHostAddress();

                // The socket lock is held for the whole connect and login, so RequestUpdate and
                // the private Disconnect wait on it until login ends.
                lock(LOCK_SOCKET_OBJECT)
                {
                    // VRMPサーバへ接続
                    mSocket = mSetting.SocketConnect();

                    // VRMPサーバへログイン
                    Login();
                }

                // ソケット開通していなかったらループ抜ける
                if((mStateBitCode & BIT_CODE_STATE_OPEN_START) == 0)
                {
                    // The state is no longer OPEN_START, so it was replaced during login, for
                    // example by Disconnect setting CLOSE_START; OPEN_END is then not published.
                    return;
                }

                // ログインフラグを折る
                BitFlgClear(ref mStateBitCode,BIT_CODE_STATE_OPEN_END);
            }
            catch(Exception e)
            {
                // Any failure, including the login timeout code 722, is stored as
                // mThreadException, and Update later disconnects with it; Loop still calls
                // ReceiveThreadAction after this.
                CommonException(723,e);
            }
        }

        /// <summary>
        /// Runs inside ConnectThreadAction under the socket lock: sends the listener-built login
        /// buffer, waits for the reply and passes it to mListener.LoginResponse. An empty stream
        /// means the wait ended because the state left OPEN_START, and then nothing is parsed.
        /// </summary>
        private void Login()
        {
            MemoryStream stream = new MemoryStream();
            // リクエスト送信
            LoginRequest();
            // レスポンス待受
            LoginReceive(stream);
            // レスポンスがないなら返す。
            if(stream.Length <= 0) return;

            // レスポンスパースして判定するメソッドへ
            mListener.LoginResponse(stream);
        }

        private void LoginRequest()
        {
            // The login bytes come from the listener, built from mSetting.
            mSocket.Send(mListener.GetLoginBuffer(mSetting));
        }

        private void LoginReceive(MemoryStream stream)
        {
            // ログイン確認処理
            // タイムアウトを設定
            int timeOut = Environment.TickCount;
            // Starts at 10 bytes for the header; LoginReceiveHeader swaps in a buffer sized for
            // the rest of the frame.
            byte[] buffer = new byte[10];
            byte receiveStateFlg = BIT_CODE_CONNECT_HEADER;
            uint resLength = 0;
            // The loop ends without data if another thread changes the state away from OPEN_START.
            while((mStateBitCode & BIT_CODE_STATE_OPEN_START) != 0)
            {
                // タイムアウト
                if(Environment.TickCount >= timeOut + 1000 * LoginTimeOut)
                {
                    // With the default LoginTimeOut of 5, this fires once 5000 ms have passed
                    // since entry.
                    throw new NpException(722);
                }

                // 受信の準備ができていない
                if(!mSocket.Poll(0,SelectMode.SelectRead) || mSocket.Available <= 0)
                {
                    // Nothing to read yet: poll again after 50 ms.
                    Thread.Sleep(50);
                    continue;
                }

                switch(receiveStateFlg)
                {
                    // レスポンスヘッダの受信
                    case BIT_CODE_CONNECT_HEADER:
                        if(LoginReceiveHeader(stream,ref buffer))
                        {
                            receiveStateFlg = BIT_CODE_CONNECT_DATA;
                            // Total frame length from the first four bytes of the collected
                            // stream, header included, matching the stream position compared in
                            // LoginReceiveData; a size of 26 means 16 payload bytes, done when the
                            // stream holds 26 bytes.
                            resLength = (uint)LoginDataSize(stream.GetBuffer());
                        }
                        break;
                    // レスポンスデータを受信
                    case BIT_CODE_CONNECT_DATA:
                        if(LoginReceiveData(stream,resLength,ref buffer))
                        {
                            // The complete reply is in stream, rewound to 0 for Login.
                            return;
                        }
                        break;
                }

                Thread.Sleep(50);
            }
        }

        private bool LoginReceiveHeader(MemoryStream stream,ref byte[] receiveBuffer)
        {
            // 受信開始
            int resSize = mSocket.Receive(receiveBuffer);
            stream.Write(receiveBuffer, 0, resSize);
            // Fewer than 10 bytes so far: stay in the header stage and receive again.
            if(stream.Position < 10) return false;

            // ペイロードのサイズを取る
            int dataSize = LoginDataSize(receiveBuffer);
            // A size below 10 cannot cover the header; the exception ends the connect attempt
            // through CommonException with code 723.
            if(dataSize < 10)
            {
                throw new InvalidDataException();
            }

            // ヘッダーデータの解析
            int length = dataSize - 10;
            // The caller's buffer is replaced through ref so the next Receive reads at most the
            // payload length, 16 bytes for a size of 26.
            receiveBuffer = new byte[length];
            return true;
        }

        private bool LoginReceiveData(MemoryStream stream,uint dataSize,ref byte[] receiveBuffer)
        {
            // 受信開始
            int resSize = mSocket.Receive(receiveBuffer);
            stream.Write(receiveBuffer, 0, resSize);
            // Position counts the header too, so it is compared against the full frame size.
            if(stream.Position < dataSize) return false;

            // 終了報を受け取ったら確立
            stream.Seek(0L, SeekOrigin.Begin);
            return true;
        }

        /// <summary>
        /// ヘッダーからデータサイズを取得する。
        /// </summary>
        internal int LoginDataSize(byte[] buffer)
        {
            byte[] data = new byte[4];
            Array.Copy(buffer,data,4);
            // Bytes are in network order, so 00 00 00 1A gives 26 on any host.
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data,0));
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// VRMPサーバとの切断を行う
        /// </summary>
        internal void Disconnect(NpException exception)
        {
            // 二重切断チェック
            if((mStateBitCode & BIT_CODE_STATE_CLOSE_START) != 0)
            {
                // A close is already in progress: return without a second event.
                return;
            }

            // 通知が来ない場合の、切断済みチェック
            else if((mStateBitCode & BIT_CODE_STATE_CLOSE_END) != 0)
            {
                // Already closed: report the disconnect again with the new cause, without touching
                // the socket.
                mListener.OnDisconnect(exception);
                return;
            }

            // Setting CLOSE_START before stopping the thread also ends a pending login wait, since
            // LoginReceive loops only while the state is OPEN_START, so Join does not wait for the
            // login timeout.
            BitFlgClear(ref mStateBitCode,BIT_CODE_STATE_CLOSE_START);
            Disconnect();

            // CLOSE_END lets a later Connect proceed, since no open or active state remains.
            BitFlgClear(ref mStateBitCode,BIT_CODE_STATE_CLOSE_END);
            mListener.OnDisconnect(exception);
        }

        // -----------------------------------------------------------------
        /// <summary>
        ///　切断処理
        /// </summary>
        private void Disconnect()
        {
            // The worker is joined first, so it no longer uses the socket while it is shut down.
            StopThread();

            lock(LOCK_SOCKET_OBJECT)
            {
                if(mSocket == null)
                {
                    return;
                }
                if(mSocket.Connected == true)
                {
                    try
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                        mSocket.Close();
                    }
                    catch
                    {
                        // If Shutdown or Close throws, the socket is dropped anyway and the error
                        // is not reported.
                        mSocket = null;
                    }
                }

                mSocket = null;
            }
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 非同期送信
        /// </summary>
        internal void SendAsync(byte[] buffer)
        {
            // スレッドメッセージキューで、送信キューの実装
            if(buffer == null) return;
            // Only queued here; the bytes go out when Update finds the connection active and calls
            // RequestUpdate.
            mSendStream.Enqueue(buffer);


        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 送信メソッド
        /// </summary>
        private void RequestUpdate()
        {
            byte[] list = null;
            // Runs on the thread calling Update and shares the socket lock with the receive loop.
            lock(LOCK_SOCKET_OBJECT)
            {
                // 送信が可能でなければ返す。
                if(!mSocket.Poll(0,SelectMode.SelectWrite))
                {
                    // Not writable right now: the queue is kept for the next Update.
                    return;
                }

                while(mSendStream.Peek(out list))
                {
                    // An item is dequeued only after Send reports bytes written, so one call
                    // drains the queue in order.
                    if(mSocket.Send(list) != 0)
                        mSendStream.Dequeue();
                }
            }
        }


        // -----------------------------------------------------------------
        /// <summary>
        /// 受信スレッド
        /// </summary>
        private void ReceiveThreadAction()
        {
            try
            {
                byte[] buffer = null;
                byte index = 0;

                // One pass per mSleepTime ms: read what is available, parse at most one frame,
                // then sleep.
                while((mBitCode & BIT_CODE_THREAD_ACTIVE) != 0)
                {
                    lock(LOCK_SOCKET_OBJECT)
                    {
                        // ソケットがヌルになったら終了
                        if(mSocket == null)
                        {
                            // Disconnect sets the socket to null under this lock, which ends the
                            // worker here.
                            return;
                        }

                        // 応答がなかったら切断を呼ぶ
                        if(!mPingPong.Update(mSocket))
                        {
                            // A ping-pong failure is stored rather than handled here; Update later
                            // turns it into Disconnect with code 740.
                            mThreadException = new NpException(740);
                            break;
                        }
                        Receive();
                    }

                    // レスポンスパース
                    Response(ref buffer,ref index);
                    // buffer is non-null only when a full payload was read in this pass.
                    if(buffer != null)
                    {
                        // The listener gets the payload with the index from header byte 5; the
                        // array is then zeroed and dropped, so the listener must copy whatever it
                        // keeps.
                        mListener.AddResponseList(buffer,index);
                        Array.Clear(buffer,0,buffer.Length);
                        buffer = null;
                        index = 0;
                    }

                    System.Threading.Thread.Sleep(mSleepTime);
                }
            }
            catch(Exception e)
            {
                // Exceptions from receiving or parsing, such as InvalidDataException for a bad
                // size, end the worker and are stored for Update with base code 745.
                CommonException(745,e);
            }
        }

        private void Receive()
        {
            // Returns unless data is waiting; the non-blocking poll keeps the socket lock short.
            if(!mSocket.Poll(0,SelectMode.SelectRead) || mSocket.Available <= 0)
            {
                return;
            }
            // 受信位置の指定
            mReceiveStream.Seek(mReceiveData.mWritePoint,SeekOrigin.Begin);


            // 受信開始
            byte[] buffer = new byte[1024];
            // Appends at mWritePoint, after any bytes not yet parsed, 1024 bytes at a time until
            // the socket reports none left.
            while(mSocket.Available > 0)
            {
                int resSize = mSocket.Receive(buffer);
                mReceiveStream.Write(buffer, 0, resSize);
            }
            // Marks where the next Receive appends; parsing seeks separately from mReadPoint.
            mReceiveData.mWritePoint = mReceiveStream.Position;
        }

        // レスポンスの解析
        private void Response(ref byte[] buffer, ref byte index)
        {
            // レスポンスで切ったレスポンスヘッダーだったら受信
            if(!ReceponseHeader()) return;

            // レスポンスで切ったレスポンスデータだったら受信
            if(!ReceponseData(ref buffer, ref index)) return;

            // 末尾パース
            ResponseEnd();
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// レスポンスで切ったレスポンスヘッダーだったら受信
        /// 最初は10byteの配列を用意して呼ぶので、navtiveに
        /// なると、Array.Copyだと読みにくいと思ったのでMemoryStream
        /// にwriteしました
        /// </summary>
        private bool ReceponseHeader()
        {
            // In the DATA or DATA_END step the current frame's header is already parsed, so this
            // step is skipped.
            if((mReceiveData.mResponseStateFlg & BIT_CODE_RESPONSE_STATE_DATA)
            != 0 || (mReceiveData.mResponseStateFlg & BIT_CODE_RESPONSE_STATE_DATA_END) != 0)
            {
                return true;
            }

            // StreamからMemoryStreamに変更したのでPositionを進める方法で
            // iOSの実装を真似る
            mReceiveStream.Seek(mReceiveData.mReadPoint,SeekOrigin.Begin);

            // ヘッダーからデータサイズを取る
            int len = mReceiveStream.Read(mReceiveData.mHeaderBuffer,0,10);
            // Fewer than 10 bytes: mReadPoint is not advanced, so the same header is read again
            // once more bytes arrive.
            if(len < 10)
            {
                // 壊れた受信データなので、配列クリアして
                // 次の受信物を待つ
                Array.Clear(mReceiveData.mHeaderBuffer,0,10);
                return false;
            }

            // データサイズを取る
            Array.Copy(mReceiveData.mHeaderBuffer,mReceiveData.mDataSizeBuffer,4);
            // Header bytes 00 00 00 1A give 26, so mReceponseSize becomes 16.
            int dataSize = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(mReceiveData.mDataSizeBuffer,0));
            // A size below 10 cannot cover its own header; the exception ends the worker.
            if(dataSize < 10)
            {
                throw new InvalidDataException();
            }
            mReceiveData.mReceponseSize = (uint)dataSize - 10;

            // Ping-pong frames are not handed on: DATA_END makes ReceponseData pass, and
            // ResponseEnd moves mReadPoint to just after these 10 header bytes.
            if(mPingPong.CheckPingPong(mReceiveData.mHeaderBuffer[4]))
            {
                // PingPongのデータなので、配列クリアして
                // 次の受信物を待つ
                Array.Clear(mReceiveData.mHeaderBuffer,0,10);
                mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_DATA_END;
                return true;
            }

            // The read point now sits at the payload start, so a payload split across receives is
            // awaited from there.
            mReceiveData.mReadPoint = mReceiveStream.Position;
            mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_DATA;
            return true;
        }

        private bool ReceponseData(ref byte[] buffer, ref byte index)
        {
            if((mReceiveData.mResponseStateFlg & BIT_CODE_RESPONSE_STATE_DATA_END)
                != 0)
            {
                return true;
            }

            // StreamからMemoryStreamに変更したのでPositionを進める方法で
            // iOSの実装を真似る
            mReceiveStream.Seek(mReceiveData.mReadPoint,SeekOrigin.Begin);

            // デコードのためのストリームのサイズ確認
            if(mReceiveStream.Length - mReceiveStream.Position
                < mReceiveData.mReceponseSize)
            {
                // Payload incomplete: the step stays DATA, so the next pass skips the header and
                // checks the length again.
                return false;
            }

            // A payload size of 0 yields an empty array, which is still handed to the listener.
            buffer = new byte[mReceiveData.mReceponseSize];
            mReceiveStream.Read(buffer, 0, buffer.Length);
            index = mReceiveData.mHeaderBuffer[5];

            mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_DATA_END;
            return true;
        }

        private void ResponseEnd()
        {
            // The read point moves past the frame just consumed, ready for the next header.
            mReceiveData.mReadPoint = mReceiveStream.Position;
            // Once every received byte is parsed, the stream is truncated and both points reset,
            // so it does not grow across frames; bytes of a following frame keep it as is.
            if(mReceiveStream.Position >= mReceiveStream.Length)
            {
                mReceiveStream.Seek(0, SeekOrigin.Begin);
                mReceiveStream.SetLength(0);
                mReceiveData.mReadPoint = 0;
                mReceiveData.mWritePoint = 0;
            }

            mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_HEADER;
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// ネットワーク情報を更新する
        /// </summary>
        internal void Update()
        {
            // スレッド上でエラーが起きていたら切断
            if(mThreadException != null)
            {
                // Runs on the caller's thread: the worker's stored exception becomes Disconnect
                // and its OnDisconnect event here, then it is cleared.
                Disconnect(mThreadException);
                mThreadException = null;
                return;
            }

            // 接続完了の通知
            if((mStateBitCode & BIT_CODE_STATE_OPEN_END) != 0)
            {
                // アクティブ状態にして、receive開始。
                BitFlgClear(ref mStateBitCode, BIT_CODE_STATE_ACTIVE);

                // The state becomes ACTIVE, so OnConnect fires once per completed login, on the
                // thread calling Update.
                mListener.OnConnect();
            }

            // アクティブ状態ならリクエストを送信
            if((mStateBitCode & BIT_CODE_STATE_ACTIVE) != 0)
            {
                 // Queued sends go out only while active.
                 RequestUpdate();
            }
        }

        // -----------------------------------------------------------------
        /// <summary>
        /// 送受信用スレッドループ
        /// 毎回ソケットのロックを外すことで、処理を停滞させない
        /// </summary>
        internal void Loop()
        {
            // Runs on the worker thread: connect and login first, then the receive loop, which
            // starts even if the connect step failed.
            ConnectThreadAction();
            ReceiveThreadAction();
        }

        internal void Resume()
        {
            // Only Suspend sets this state; the restarted Loop reconnects and logs in with the
            // saved mSetting.
            if((mStateBitCode & BIT_CODE_STATE_SUSPEND) != 0)
            {
                StartThread();
            }
        }

        /**
         * 切断に遷移する。
         * ユーザーが認識しているのと、実際の切断している状態が異なる状況を
         * スリープモードなどで、ソケットが予期せぬ切断をされた際に起こるのを防止する
         */
        internal void Suspend()
        {
            // 再起動は onConnect後、　切断後もないので、キャンセル
            if((mStateBitCode & BIT_CODE_STATE_CLOSE_START) != 0
            || (mStateBitCode & BIT_CODE_STATE_CLOSE_END) != 0)
            {
                // Nothing to suspend once a close has started or finished.
                return;
            }

            StopThread();
            // The private overload raises no OnDisconnect event, and the state becomes SUSPEND
            // instead of CLOSE_END.
            Disconnect();
            BitFlgClear(ref mStateBitCode,BIT_CODE_STATE_SUSPEND);
        }

        /// <summary>
        /// Assigns bitcode as the entire value under the state lock, so all other bits are dropped.
        /// </summary>
        private void BitFlgClear(ref byte bitFlg, byte bitcode)
        {
            lock(LOCK_STATE_OBJECT)
            {
                bitFlg = bitcode;
            }
        }

        /// <summary>
        /// Adds bitcode while keeping the other bits, under the state lock.
        /// </summary>
        private void BitFlgTurnOn(ref byte bitFlg, byte bitcode)
        {
            lock(LOCK_STATE_OBJECT)
            {
                bitFlg |= bitcode;
            }
        }

        /// <summary>
        /// Removes bitcode and keeps the rest; unlike the two methods above, it takes no lock.
        /// </summary>
        private void BitFlgTurnOff(ref byte bitFlg, byte bitcode)
        {
            bitFlg &= (byte)~bitcode;
        }

        // -----------------------------------------------------------------
        /// SocketException
        /// OutOfMemoryException
        /// をNpExceptionに変換します。
        /// ErrorCodeは、System.Net.Sockets.ErrorCodeに対応付けされる
        private void CommonException(int baseCode, System.Exception e)
        {
            // An NpException passes through unchanged, a SocketException keeps its ErrorCode as
            // the code, OutOfMemoryException maps to 750, and anything else gets baseCode.
            NpException exception = e as NpException;
            if(exception == null)
            {
                SocketException sockEx = e as SocketException;
                if(sockEx != null)
                {
                    exception = new NpException(sockEx.ErrorCode, e);
                }
                else if(e is OutOfMemoryException)
                {
                    exception = new NpException(750, e);
                }
                else
                {
                    exception = new NpException(baseCode, e);
                }
            }
            mDebugLog.Error(exception.ToString());

            // Stored, not thrown: the worker ends and Update reports the error through Disconnect.
            mThreadException = exception;
        }

        /// <summary>
        /// Drops unparsed and unsent data and resets the parser and ping-pong state; the socket,
        /// the thread and the connection state are left as they are.
        /// </summary>
        internal void Clear()
        {
            if(mReceiveStream != null)
                mReceiveStream.Dispose();
            if(mSendStream != null)
                mSendStream.Dispose();

            mReceiveStream = new System.IO.MemoryStream();
            mSendStream = new NpMessageQueue();
            Array.Clear(mReceiveData.mHeaderBuffer, 0, mReceiveData.mHeaderBuffer.Length);
            Array.Clear(mReceiveData.mDataSizeBuffer, 0, mReceiveData.mDataSizeBuffer.Length);
            mReceiveData.mWritePoint = 0;
            mReceiveData.mReadPoint = 0;
            mReceiveData.mReceponseSize = 0;
            mReceiveData.mResponseStateFlg = BIT_CODE_RESPONSE_STATE_HEADER;
            mSleepTime = 50;
            mPingPong.Clear();
        }



        /////////////////////////////////////////////////////////////////////
        // IDisposableI/F

        // -----------------------------------------------------------------
        /// <summary>インスタンスの破棄</summary>
        internal void Dispose(bool disposing)
        {
            // Tears down in order: stop the thread, close and drop the socket, then release both
            // streams.
            GC.SuppressFinalize(this);
            StopThread();
            Disconnect();

            // Disconnect() normally leaves mSocket null already, so this Close runs only if it is
            // still set.
            if(mSocket != null)
            {
                mSocket.Close();
            }

            mSendStream.Dispose();
            mReceiveStream.Dispose();
            mSocket = null;
        }

        /// <summary>
        /// Arguments for Connect; URL must be set to a non-empty value, or Connect throws
        /// NpException(720).
        /// </summary>
        internal class ConnectData{
            internal string URL = "";
            internal NpVrmpUserIdType UserIdType = NpVrmpUserIdType.Uint;
            internal object Header = null;
        }
    }
}

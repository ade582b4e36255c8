/*
 * Runs one shared connection layer over NpVrmp: Instance creates it on first use, Connect opens
 * the link with the user id added to the url, and Update must be called repeatedly to pump NpVrmp
 * and dispatch what it returns. Each successful response is offered to registered response actions
 * in order, and the first that returns true claims it. An unclaimed response goes to the listener
 * as a found user or a plain response. Failed responses either reconnect to a sharding server or
 * are reported to the listener. A byte of flags tracks socket activity and whether the current
 * response was claimed, and a listener must be set before Update or the connection callbacks run,
 * since mListener is used without a null check.
 */
using System;
using System.Collections.Generic;
using Valvador.Common.Log;
using Valvador.Common.Exception;
using Valvador.Vrmp;

namespace Valvador.Cloud
{
    /// <summary>
    /// Also serves as the fallback debug log, whose methods do nothing, and as the peer whose
    /// OnConnect and OnDisconnect update state.
    /// </summary>
    internal class NpCloudSystem : INpDebugLog, INpVrmpPeer
    {
        private const Byte BIT_CODE_NONE			= 0;
        /// <summary>
        /// Set while the response being dispatched has been claimed by a response action.
        /// </summary>
        private const Byte BIT_CODE_IS_ON_COMMAND	= 1 << 0;
        /// <summary>
        /// Set by OnConnect and cleared by Suspend and OnDisconnect.
        /// </summary>
        private const Byte BIT_CODE_SOCKET_ACTIVE	= 1 << 1;

        /// <summary>
        /// Compared as strings against NpVrmpResponse.ResultCode; the sharding code makes
        /// ResponseUpdate reconnect to the server named under SHARDING_KEY in the body.
        /// </summary>
        private const string SUCCESS_RESULT_CODE  = "0";
        private const string SHARDING_RESULT_CODE = "406";
        private const string SHARDING_KEY = "shardingServ";

        /// <summary>
        /// Shared instance, created on the first Instance read and cleared by DeleteInstance.
        /// </summary>
        private static NpCloudSystem instance = null;
        private NpVrmp mVrmp;
        /// <summary>
        /// Tried in registration order for each successful response; a true return claims it and
        /// stops the search.
        /// </summary>
        private List<Func<NpVrmpResponse, bool>> mResponseActions;
        private INpCloud mListener;
        private INpDebugLog mDebugLog;
        private Byte mBitCode = BIT_CODE_NONE;
        /// <summary>
        /// Filled by NpVrmp.Response on each pump; only the first count entries are read.
        /// </summary>
        private NpVrmpResponse[] mResponseList;

        private NpCloudSystem()
        {
            mResponseActions = new List<Func<NpVrmpResponse, bool>>();
            mVrmp = new NpVrmp( this, this );
        }


        internal static NpCloudSystem Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = new NpCloudSystem();
                }
                return instance;
            }
        }


        internal static void DeleteInstance(bool disposing)
        {
            // Every NpCloud deletes the one shared instance when it ends: the second to end, on
            // the collector's thread too, finds it already gone. The instance is taken and cleared
            // in one step, so two ends at once cannot both dispose it or read it after it cleared.
            NpCloudSystem cloud = System.Threading.Interlocked.Exchange(ref instance, null);
            if (cloud == null)
            {
                return;
            }
            // Disposes with true, so actions and listener are released along with NpVrmp.
            cloud.Dispose(true);
        }

        /// <summary>
        /// Finalizer path: disposes only NpVrmp and leaves the managed list and listener alone.
        /// </summary>
        ~NpCloudSystem()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// After Suspend this stays false until the next OnConnect, because Resume does not set the
        /// active flag.
        /// </summary>
        public bool Active
        {
            get
            {
                return ((this.mBitCode & BIT_CODE_SOCKET_ACTIVE) != 0)
                        && (this.Vrmp.Active == true);
            }
        }
        internal NpVrmp Vrmp
        {
            get { return this.mVrmp; }
        }
        internal INpDebugLog DebugLog
        {
            get { return this.mDebugLog; }
        }

        internal UInt32 UserID { get; set; }


        public void Connect(String url, UInt32 uid, Dictionary<string, object> header)
        {
            this.UserID = uid;
            // Example: url "base?a=1" and uid 42 give "base?a=1&me=42"; the '&' join only forms a
            // valid query if the url already has one.
            string query = string.Format("{0}&me={1}", url, uid);
            this.mVrmp.Connect( query, NpVrmpUserIdType.Uint, header);
        }

        /// <summary>
        /// Any exception from pumping or dispatch is logged and turned into a disconnect, with 812
        /// as the code for exceptions that are not NpException.
        /// </summary>
        internal void Update()
        {
            try
            {
                mVrmp.Update();
                this.ResponseUpdate();
            }
            catch (Exception e)
            {
                this.Exception(812, e);
            }
        }
        private void ResponseUpdate()
        {
            mResponseList = null;

            BitFlgTurnOff(ref mBitCode, BIT_CODE_IS_ON_COMMAND);
            int count = this.Vrmp.Response(out mResponseList);
            for (int i = 0; i < count; i++)
            {
                if (mResponseList[i].ResultCode != SUCCESS_RESULT_CODE)
                {
                    if (mResponseList[i].ResultCode == SHARDING_RESULT_CODE)
                    {
                        /// sharding 일 경우 vrmp에 있는 sharding을 재접속 하기 위해 여기서 처리
                        var body = mResponseList[i].Body as Dictionary<string, object>;
                        this.mVrmp.Sharding((string)body[SHARDING_KEY]);
                    }
                    else
                    {
                        mListener.RequestException(mResponseList[i]);
                    }
                }
                else
                {
                    // Cleared again for each response so that a claim of an earlier response does
                    // not stop this one from reaching the listener.
                    BitFlgTurnOff(ref mBitCode, BIT_CODE_IS_ON_COMMAND);
                    for (int j = 0; j < this.mResponseActions.Count; j++)
                    {
                        if (this.mResponseActions[j](mResponseList[i]))
                        {
                            BitFlgTurnOn(ref mBitCode, BIT_CODE_IS_ON_COMMAND);
                            break;
                        }
                    }

                    if ((this.mBitCode & BIT_CODE_IS_ON_COMMAND) == BIT_CODE_NONE)
                    {
                        if (mResponseList[i].Mc == (Int32)NpVrmpCode.FIND_USER)
                        {
                            // The body passes through an 'as' cast, so a body of another type
                            // reaches OnFindUser as null.
                            mListener.OnFindUser(mResponseList[i].Body as NpVrmpFindUser );
                        }
                        else
                        {
                            mListener.Response(mResponseList[i]);
                        }
                    }
                }
            }
        }
        public void Resume()
        {
            NpCloudSystem.Instance.Vrmp.Resume();
        }
        public void Suspend()
        {
            BitFlgTurnOff(ref mBitCode, BIT_CODE_SOCKET_ACTIVE);
            NpCloudSystem.Instance.Vrmp.Suspend();
        }


        internal void OnException(NpException ex)
        {
            this.mListener.OnException(ex);
        }

        /// <summary>
        /// Removal uses delegate equality, so pass the same target and method; List.Remove drops
        /// only the first match.
        /// </summary>
        internal void AddResponseAction(Func<NpVrmpResponse, Boolean> action)
        {
            this.mResponseActions.Add(action);
        }

        internal void RemoveResponseAction(Func<NpVrmpResponse, Boolean> action)
        {
            this.mResponseActions.Remove(action);
        }


        internal void SetListener(INpCloud listener, INpDebugLog debugLog)
        {
            this.mListener = listener;
            // A null debugLog falls back to this instance, whose log methods do nothing, while
            // NpVrmp receives the argument as given.
            this.mDebugLog = (debugLog != null) ? debugLog : this;
            this.mVrmp.DebugLog = debugLog;
        }


        private void Exception(Int32 baseCode, Exception e)
        {
            // An NpException is kept as it is; any other exception is wrapped with baseCode before
            // it is logged and the connection is closed.
            NpException exception = e as NpException;
            if (exception == null)
            {
                exception = new NpException(baseCode, e);
            }
            this.mDebugLog.Error(exception.ToString());
            NpCloudSystem.Instance.Vrmp.Disconnect(exception);
        }

        #region INpVrmpPeer
        public void OnConnect()
        {
            this.BitFlgTurnOn(ref mBitCode, BIT_CODE_SOCKET_ACTIVE);
            this.mListener.OnConnect();
        }
        public void OnDisconnect(NpException ex)
        {
            // The flag is cleared and NpVrmp cleared before the listener is told, so the listener
            // already sees Active as false.
            this.BitFlgTurnOff(ref mBitCode, BIT_CODE_SOCKET_ACTIVE);
            this.mVrmp.Clear();
            this.mListener.OnDisconnect(ex);
        }
        #endregion


        internal void Dispose(bool disposing)
        {
            // Suppressed first so the finalizer does not dispose a second time after an explicit
            // call.
            GC.SuppressFinalize(this);

            if (disposing)
            {
                this.mResponseActions.Clear();
                this.mResponseActions = null;
                this.mListener = null;
            }
            this.mVrmp.Dispose();
            this.mVrmp = null;
        }


        private void BitFlgTurnOn(ref Byte bitFlg, Byte bitcode)
        {
            bitFlg |= bitcode;
        }
        private void BitFlgTurnOff(ref Byte bitFlg, Byte bitcode)
        {
            // Example: flags 0b11 with code 0b10 give 0b01; the cast is needed because ~ on a byte
            // yields an int.
            bitFlg &= (Byte)~bitcode;
        }


        #region INpDebugLog


        /// <summary>
        /// Empty methods: log calls routed here produce no output.
        /// </summary>
        public void Error(string msg)
        {
        }

        public void ErrorFormat(string msg, params object[] param)
        {
        }

        public void Log(string msg)
        {
        }

        public void LogFormat(string msg, params object[] param)
        {
        }

        public void Warning(string msg)
        {
        }

        public void WarningFormat(string msg, params object[] param)
        {
        }

        #endregion
    }
}

/*
 * Wraps errors as exceptions carrying an integer code, built from a caught exception, from a
 * server code string mapped through ServerMap, or from a bare code whose message GetMessage
 * supplies. Each constructor also records its code in the shared NpExceptionCode.LastCode, and
 * ToString prints the type, code, message and stack trace.
 */
namespace Valvador.Common.Exception
{
  public class NpException : System.Exception
  {
    int mErrorCode;
    System.Type mExceptionType;

    public NpException(int code, System.Exception e) : base(e.Message)
    {
      mErrorCode = code;
      mExceptionType = e.GetType();
      ExceptionStackTrace = e.StackTrace;
      NpExceptionCode.LastCode = code;
    }

    public NpException(string code, string message) : base(message)
    {
      // The indexer throws KeyNotFoundException for a string absent from ServerMap, such as "403",
      // so no NpException is built.
      mErrorCode = NpExceptionCode.ServerMap[code];
      mExceptionType = typeof(NpException);
      ExceptionStackTrace = "";
      NpExceptionCode.LastCode = NpExceptionCode.ServerMap[code];
    }

    public NpException(int code) : base(NpExceptionCode.GetMessage(code))
    {
      mErrorCode = code;
      mExceptionType = typeof(NpException);
      ExceptionStackTrace = "";
      NpExceptionCode.LastCode = code;
    }

    public int ErrorCode
    {
      get{return mErrorCode;}
    }

    public string ExceptionStackTrace
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      string ret;
      ret = "Type : " + mExceptionType;
      ret += "\nCode : " + mErrorCode;
      ret += "\nMessage : " + Message;
      ret += "\nStactrace\n" + ExceptionStackTrace;
      return ret;
    }
  }
}

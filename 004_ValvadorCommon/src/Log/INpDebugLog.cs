namespace Valvador.Common.Log
{
  /// <summary>
  /// Logging contract for normal, warning and error output. Each level has a plain form and a
  /// Format form whose params are supplied with the message template; how they are combined is left
  /// to the implementation.
  /// </summary>
  public interface INpDebugLog
  {
    /// <summary>
    /// 通常ログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    void Log(string msg);

    /// <summary>
    /// 通常ログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    /// <param name="param">param</param>
    void LogFormat(string msg, params object[] param);

    /// <summary>
    /// エラーログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    void Error(string msg);

    /// <summary>
    /// エラーログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    /// <param name="param">param</param>
    void ErrorFormat(string msg, params object[] param);

    /// <summary>
    /// 警告ログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    void Warning(string msg);

    /// <summary>
    /// 警告ログを出力する関数
    /// </summary>
    /// <param name="msg">出力するメッセージ</param>
    /// <param name="param">param</param>
    void WarningFormat(string msg, params object[] param);
  }
}

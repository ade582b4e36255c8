/*
 * Holds the integer error codes, the table that turns server status strings into them, and the
 * table of display messages, all read through static members. NpException looks codes up in
 * ServerMap and GetMessage and writes each new code into LastCode, so the class works as shared
 * static state rather than something instantiated.
 */
using System.Collections.Generic;

namespace Valvador.Common.Exception
{
  public class NpExceptionCode
  {
    public const int E000 = 0;
    public const int E001 = 1;
    public const int E002 = 2;
    public const int E003 = 3;
    public const int E004 = 4;
    public const int E005 = 5;
    public const int E006 = 6;
    public const int E007 = 7;
    public const int E008 = 8;
    public const int E009 = 9;
    public const int E010 = 10;

    /// <summary>
    /// Written by each NpException constructor, so it holds only the code of the most recently
    /// constructed one, whether or not that exception was thrown.
    /// </summary>
    internal static int LastCode = 0;

    /// <summary>
    /// Maps server status strings onto E001 to E010; for example "510" becomes E005, whose ErrorMap
    /// text is "Web api response format invalid". NpException reads this with the indexer, so keys
    /// must match exactly, with no trimming or numeric parsing.
    /// </summary>
    internal static readonly Dictionary<string, int> ServerMap
    = new Dictionary<string, int>()
    {
  { "401",E001 },
  { "402",E002 },
  { "405",E003 },
  { "406",E004 },
  { "510",E005 },
  { "511",E006 },
  { "512",E007 },
  { "200",E008 },
  { "201",E009 },
  { "202",E010 }
    };

    /// <summary>
    /// According to their ErrorMap messages, the 700 and 800 series are client-side connection,
    /// request and input-check failures, and none of them can be reached through ServerMap.
    /// </summary>
    public const int E700 = 700;
    public const int E701 = 701;
    public const int E702 = 702;
    public const int E720 = 720;
    public const int E721 = 721;
    public const int E722 = 722;
    public const int E723 = 723;
    public const int E725 = 725;
    public const int E726 = 726;
    public const int E727 = 727;
    public const int E740 = 740;
    public const int E741 = 741;
    public const int E743 = 743;
    public const int E745 = 745;
    public const int E747 = 747;
    public const int E749 = 749;
    public const int E750 = 750;
    public const int E751 = 751;
    public const int E752 = 752;
    public const int E760 = 760;
    public const int E762 = 762;
    public const int E800 = 800;
    public const int E801 = 801;
    public const int E802 = 802;
    public const int E803 = 803;
    public const int E804 = 804;
    public const int E805 = 805;
    public const int E806 = 806;
    public const int E807 = 807;
    public const int E808 = 808;
    public const int E809 = 809;
    public const int E810 = 810;
    public const int E811 = 811;
    public const int E812 = 812;



    /// <summary>
    /// Keys must be distinct, because a duplicate in this initializer would throw during type
    /// initialization and break every use of the class. E747 has a constant but no entry here, so
    /// its message resolves to an empty string. The entries after E812 are keyed by raw numbers
    /// with no named constant, so they are reachable only by passing that number to GetMessage or
    /// to NpException(int).
    /// </summary>
    internal static readonly Dictionary<int, string> ErrorMap
    = new Dictionary<int, string>()
    {
  { E000, "" },
  { E001, "User authenticate failed" },
  { E002, "Password is not matched" },
  { E003, "User Id can not be 0" },
  { E004, "接続サーバ正しくない。" },
  { E005, "Web api response format invalid" },
  { E006, "Web api connnet timeout" },
  { E007, "Web api response timeout" },
  { E008, "Login ok" },
  { E009, "ユーザ重複ログインClose。" },
  { E010, "ユーザ接続idle timeout,Close。" },
  { E700, "通信が切れた" },
  { E701, "接続状態のタイムアウト" },
  { E702, "シャーディング処理中" },
  { E720, "URLが存在しない" },
  { E721, "ログインに失敗" },
  { E722, "ログインのタイムアウト" },
  { E723, "接続時の想定外のエラー" },
  { E725, "URLを整形の際のエラー" },
  { E726, "IPAddressが取得できなかった" },
  { E727, "ログインのAvailableが0" },
  { E740, "PingPongでの切断" },
  { E741, "リクエスト時の想定外のエラー" },
  { E743, "Update処理の想定外のエラー" },
  { E745, "受信処理の想定外のエラー" },
  { E749, "型変換失敗" },
  { E750, "メモリー異常" },
  { E751, "ConnectionResetByPeer" },
  { E752, "接続が切れている" },
  { E760, "resume時の想定外のエラー" },
  { E762, "suspend時の想定外のエラー" },
  { E800, "TCPに未接続" },
  { E801, "Exceptionが発生" },
  { E802, "ルームネームに絵文字が含まれています。" },
  { E803, "チャットに絵文字が含まれています。" },
  { E804, "チャットメッセージがNullです。" },
  { E805, "Exceptionが発生。" },
  { E806, "Exceptionが発生。" },
  { E807, "Exceptionが発生。" },
  { E808, "Exceptionが発生。" },
  { E809, "Exceptionが発生。" },
  { E810, "Exceptionが発生。" },
  { E811, "Exceptionが発生。" },
  { E812, "Exceptionが発生。" },



  { 10004,"関数呼び出しに割り込みがありました。"},
  { 10013,"アクセスは拒否されました。"},
  { 10014,"アドレスが正しくありません。"},
  { 10022,"無効な引数です。 "},
  { 10024,"開いているファイルが多すぎます。 "},
  { 10035,"リソースが一時的に利用できなくなっています。 "},
  { 10036,"操作は現在実行中です。 "},
  { 10037,"操作は既に実行中です。 "},
  { 10038,"非ソケットに対してソケット操作を試みました。 "},
  { 10039,"送信先のアドレスが必要です。 "},
  { 10040,"メッセージが長すぎます。 "},
  { 10041,"プロトコルの種類がソケットに対して正しくありません。 "},
  { 10042,"プロトコルのオプションが正しくありません。 "},
  { 10043,"プロトコルがサポートされていません。 "},
  { 10044,"サポートされていないソケットの種類です。 "},
  { 10045,"操作がソケット上でサポートされていません。 "},
  { 10046,"プロトコル ファミリがサポートされていません。 "},
  { 10047,"プロトコル ファミリはアドレス ファミリをサポートしていません。"},
  { 10048,"アドレスは既に使用中です。 "},
  { 10049,"要求されたアドレスを割り当てられません。 "},
  { 10050,"ネットワークがダウンしています。 "},
  { 10051," ICMP ネットワークに到達できません。 "},
  { 10052,"ネットワークがリセットされたため切断されました"},
  { 10053,"ソフトウェアによって接続が中止されました。 "},
  { 10054," ピアによって接続がリセットされました。 "},
  { 10055,"バッファ領域がサポートされていません。 "},
  { 10056,"ソケットは既に接続されています。 "},
  { 10057,"ソケットが接続されていません。 "},
  { 10058,"ソケットのシャットダウン後に送信できません。 "},
  { 10060,"接続がタイムアウトになりました。 "},
  { 10061,"接続が拒否されました。 "},
  { 10064,"ホストがダウンしています。 "},
  { 10065,"ホストに到達するためのルートがありません。"},
  { 10067,"プロセスが多すぎます。 "},
  { 10091,"ネットワーク サブシステムが利用できません。 "},
  { 10092,"このバージョンの Winsock.dll はサポートされていません。"},
  { 10093,"WSAStartup の実行に成功していません。 "},
  { 10101,"正常なシャットダウン処理が進行中です。 "},
  { 10109,"この種類のクラスが見つかりません。 "},
  { 11001,"ホストが見つかりません。そのようなホストはありません。 "},
  { 11002,"ホストが見つかりません。権限を持つサーバーからの応答がありません。 "},
  { 11003,"回復不可能なエラーが発生しました。 "},
  { 11004,"要求された名前は有効ですが、要求された種類のデータ レコードがありません。 "}
    };

    /// <summary>
    /// Returns the ErrorMap text for code, or an empty string when the code is absent. Because E000
    /// also maps to an empty string, callers cannot tell a missing code from E000 by the result.
    /// </summary>
    public static string GetMessage(int code)
    {
      string cord;
      if (ErrorMap.TryGetValue(code, out cord) == false)
      {
        return "";
      }
      return cord;
    }
  }
}

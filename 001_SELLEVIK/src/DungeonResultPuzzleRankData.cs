/// <summary>
/// ダンジョン報酬のパズル上手用のパラメータをもつクラス
/// </summary>
public class DungeonResultPuzzleRankData {
    /// <summary>
    /// Both ranks start at zero and are plain values. Nothing here compares them, so any
    /// before/after difference has to be worked out outside this class.
    /// </summary>
    private int puzzle_rank_before;
    private int puzzle_rank_after;

    public DungeonResultPuzzleRankData() {
        puzzle_rank_before = 0;
        puzzle_rank_after  = 0;
    }

    /// <summary>
    /// パズル上手 挑戦前のランク
    /// </summary>
    public int PuzzleRankBefore {
        get { return puzzle_rank_before; }
        set { puzzle_rank_before = value; }
    }

    /// <summary>
    /// パズル上手 挑戦後のランク
    /// </summary>
    public int PuzzleRankAfter {
        // Set independently of PuzzleRankBefore; no check keeps the two in any order.
        get { return puzzle_rank_after; }
        set { puzzle_rank_after = value; }
    }

    //================================================================
    //	デバッグ
    //================================================================

    /// <summary>
    /// ログ出力
    /// </summary>
    public void DumpLog(){
    }
}

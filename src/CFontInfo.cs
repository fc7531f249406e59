namespace enumchar {
    /// <summary>出力データ</summary>
    public class CFontInfo {
        /// <summary>ttcか</summary>
        public bool bttc { get; set; }
        /// <summary>パス</summary>
        public string strpath { get; set; }

        /// <summary>ttc数</summary>
        public uint nttcnum { get; set; }
    }
}

/*
 * Prints one tab-separated line per command-line path, giving the path, whether the font count
 * read through CFontFileMan is above zero, and that count.
 */
using System;

namespace enumchar {

    /// <summary>
    /// プログラムの開始。
    /// </summary>
    static class Program {

        /// <summary>
        /// 指定されたfontファイルごとに、ttcかとフォント数を出力する
        /// </summary>
        /// <param name="args">fontファイルのパス</param>
        [STAThread]
        static void Main(string[] args) {
            foreach (string spath in args) {
                //出力データ
                CFontInfo info = new CFontInfo();
                info.strpath = spath;
                // The reader is disposed before the line is printed and before the next path is
                // opened.
                using (CFontFileMan fontfile = new CFontFileMan(spath)) {
                    info.nttcnum = fontfile.GetFontNumber();
                }
                ///読み出し失敗、ttcでないときは0
                info.bttc = info.nttcnum > 0;
                Console.WriteLine(info.strpath + "\t" + info.bttc + "\t" + info.nttcnum);
            }
        }
    }
}

/*
 * Runs the program's entry point in-process on temporary files and compares its captured console
 * lines with the expected path, flag and count. A WinForms timer closes any open forms every 200
 * ms and counts them in m_boxnum, so dialogs are counted instead of blocking the test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace enumchar {

    /// <summary>
    /// Program.Mainのテスト
    /// </summary>
    public class ProgramTest {

        /// <summary>閉じたエラーのMessageBoxの数</summary>
        int m_boxnum;

        /// <summary>
        /// テスト用のファイルを書く
        /// </summary>
        /// <returns>パス</returns>
        static string Write(string sname, params byte[] data) {
            // WriteAllBytes overwrites leftovers from earlier runs with the same name.
            string spath = Path.Combine(Path.GetTempPath(), "enumchar_" + sname);
            File.WriteAllBytes(spath, data);
            return spath;
        }

        /// <summary>
        /// Mainを呼び、出力の行を返す。MessageBoxは閉じて数える
        /// </summary>
        string[] Run(params string[] args) {
            StringWriter sw = new StringWriter();
            TextWriter outold = Console.Out;
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) => {
                // OpenForms is copied first because closing a form removes it from that
                // collection.
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms)) {
                    m_boxnum++;
                    form.Close();
                }
            };
            timer.Start();
            Console.SetOut(sw);
            try {
                // EntryPoint is Main of the assembly holding CFontInfo, and args goes in as its
                // one string[] parameter.
                typeof(CFontInfo).Assembly.EntryPoint.Invoke(null, new object[] { args });
            } finally {
                Console.SetOut(outold);
                timer.Dispose();
            }
            return sw.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// ttcはフォント数を、ttfは0を出力する
        /// </summary>
        [Fact]
        public void PrintsTtcAndCount() {
            // After the ttcf tag and version 0 1 0 0, the big-endian count 0 0 1 2 is 258; the ttf
            // lacks the tag.
            string sttc = Write("a.ttc", (byte)'t', (byte)'t', (byte)'c', (byte)'f', 0, 1, 0, 0, 0, 0, 1, 2);
            string sttf = Write("b.ttf", 0, 1, 0, 0, 0, 12, 0, 128);
            Assert.Equal(new[] { sttc + "\tTrue\t258", sttf + "\tFalse\t0" }, Run(sttc, sttf));
            Assert.Equal(0, m_boxnum);
        }

        /// <summary>
        /// 読めないファイルはエラーを表示して0を出力し、次のファイルに進む
        /// </summary>
        [Fact]
        public void ReportsFailureAndGoesOn() {
            string smissing = Path.Combine(Path.GetTempPath(), "enumchar_missing.ttf");
            // The missing file and cut.ttc, which ends before its count, are the two expected
            // failures.
            string scut = Write("cut.ttc", (byte)'t', (byte)'t', (byte)'c', (byte)'f', 0, 1, 0, 0, 0, 0);
            string sttc = Write("c.ttc", (byte)'t', (byte)'t', (byte)'c', (byte)'f', 0, 2, 0, 0, 0, 0, 0, 3);
            Assert.Equal(new[] { smissing + "\tFalse\t0", scut + "\tFalse\t0", sttc + "\tTrue\t3" },
                Run(smissing, scut, sttc));
            Assert.Equal(2, m_boxnum);
        }
    }
}

/*
 * Opens a font file read-only and checks whether its first four bytes are the TrueType Collection
 * tag "ttcf". If they are, it reads the big-endian font count that follows the tag and a version
 * field. The constructor does all the reading on the shared stream m_infs, and GetFontNumber only
 * returns the stored m_fontnum. Dispose closes the stream.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace enumchar {

    /// <summary>
    /// fontファイル関連の処理。
    /// </summary>
    class CFontFileMan:IDisposable {

        /// <summary>開いたファイル</summary>
        FileStream m_infs;

        /// <summary>ttcファイルのフォント数</summary>
        uint  m_fontnum;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CFontFileMan(string sfontfile) {

            // Any exception from opening or reading, such as a file shorter than the bytes read,
            // is shown in a message box and the stream is released, so construction does not throw
            // and m_fontnum stays 0.
            try {
                //ファイルを開く
                m_infs = new System.IO.FileStream(sfontfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // Only collection files have a count to read; for any other font m_fontnum keeps
                // its default of 0.
                if (IsTTC() == true) {
                    ///TTC探して、フォント数を読み出す。
                    ReadFontNumber();
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show
                    ("[原因]\n" + e.Message + "\n[stack]\n" + e.StackTrace,
                        "例外 FontFile関連", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ///初期化失敗
                Dispose();
            }
        }


        /// <summary>
        /// ファイル閉じる
        /// </summary>
        public void Dispose() {
            try {
                // m_infs is null when the FileStream constructor threw, so there is nothing to
                // close.
                if (m_infs != null) {
                    m_infs.Close();
                    m_infs.Dispose();
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show
                    ("[原因]\n" + e.Message + "\n[stack]\n" + e.StackTrace,
                        "例外 FontFile関連", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ttcファイルか
        /// </summary>
        /// <returns>true ttc</returns>
        bool IsTTC() {
            //先頭にシークする
            m_infs.Seek(0,System.IO.SeekOrigin.Begin);

            // Reads from the position just set to 0; a file under four bytes throws
            // EndOfStreamException, which the constructor catches.
            System.IO.BinaryReader br = new System.IO.BinaryReader(m_infs);
            byte[] buf = new byte[4];
            buf[0] = br.ReadByte();
            buf[1] = br.ReadByte();
            buf[2] = br.ReadByte();
            buf[3] = br.ReadByte();

            bool b = false;
            // Each byte is compared with a char literal by numeric code, so this matches the ASCII
            // tag exactly and is case-sensitive.
            if (buf[0] == 't' && buf[1] == 't' && buf[2] == 'c' && buf[3] == 'f') {
                b = true;
            } else {
                b = false;
            }
            return b;
        }

        /// <summary>
        /// 開いているttcファイルのフォント数を読み込む
        /// </summary>
        void ReadFontNumber() {

            //先頭にシークする
            m_infs.Seek(0, System.IO.SeekOrigin.Begin);
            //binaryreadするためのclass
            System.IO.BinaryReader br = new System.IO.BinaryReader(m_infs);

            //タグ
            byte[] buf = new byte[4];
            // Skips the tag that IsTTC already checked so the reader sits at offset 4.
            buf[0] = br.ReadByte();
            buf[1] = br.ReadByte();
            buf[2] = br.ReadByte();
            buf[3] = br.ReadByte();

            //バージョン
            B2L(br.ReadUInt32());

            //フォント数
            m_fontnum = B2L(br.ReadUInt32());
        }

        /// <summary>
        /// ttcのフォント数読み出し
        /// </summary>
        /// <returns>フォント数</returns>
        public uint GetFontNumber() {
            // Returns 0 for a non-collection file or after a failed read, since the field is only
            // set by ReadFontNumber.
            return m_fontnum;
        }

        /// <summary>
        /// 整数型のbigendian->littleendian
        /// </summary>
        /// <param name="ubig">*big endian</param>
        /// <returns>little endian</returns>
        uint B2L(uint ubig) {
            // BinaryReader reads little-endian, so the file's big-endian bytes 00 00 00 02 arrive
            // as 0x02000000 and this byte swap turns them into 2.
            return ((ubig << 24) | ((ubig << 8) & 0x00FF0000) | ((ubig >> 8) & 0x0000FF00) | (ubig >> 24));
        }
    }
}

/*
 * Reads a property value of a parsed message item as raw bytes and turns multi-valued properties
 * into one string. getBinaryValue resolves the value through readRefValuefull, then either copies
 * a slice from one of the item's byte pages or takes data already attached to the entry.
 * getMultiValue calls it and, by reference type, either hex-encodes the bytes or splits a
 * count-and-offset table into strings joined with "; ". Both methods log exceptions to
 * m_objLogFile and do not rethrow them.
 */
namespace PrinoVex.Recovery.Email
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Diagnostics;
    using System.Text;

    public partial class PSTReader64Bit : PSTReaderManager
    {
        private void getBinaryValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref byte[] arrBuffer)
        {
            try
            {
                // Starting empty gives callers a non-null array when neither branch below applies.
                arrBuffer = new byte[0];
                readRefValuefull(ref p_contItemObj, ref p_data);
                // A page slice is taken only when the entry has no inline Data and the page
                // number, offset and size fit the page, with the slice end strictly below the page
                // length.
                if ((p_data.Data == null) && p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count && p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])(p_contItemObj.ByteArrPages[p_data.PageNo])).Length)
                {
                    arrBuffer = new byte[p_data.ItemSize];
                    Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, arrBuffer, 0, p_data.ItemSize);
                }
                else if (p_data.Data != null)
                {
                    arrBuffer = (byte[])p_data.Data;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }

        private void getMultiValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                p_strValue = string.Empty;
                // Any other reference type leaves the result as an empty string.
                if (p_data.RefType == 0x101E || p_data.RefType == 0x101F || p_data.RefType == 0x1102 || p_data.RefType == 0x1003)
                {
                    byte[] arrBuffer = null;
                    MemoryStream memStream = null;
                    BinaryReader reBinaryReader = null;
                    int length;
                    int nStart;
                    int nCount;
                    int nOffSet;
                    int nMultiOffSet = 0;
                    string strValue = string.Empty;
                    System.Text.StringBuilder sb = new StringBuilder();
                    ArrayList arrMultiOffsets = null;
                    getBinaryValue(ref p_contItemObj, ref p_data, ref arrBuffer);
                    // Fewer than 4 bytes cannot hold the leading entry count.
                    if (arrBuffer == null || arrBuffer.Length < 4)
                        return;
                    if (p_data.RefType == 0x1102 || p_data.RefType == 0x1003)
                    {
                        // These two types return the whole buffer as uppercase hex with no
                        // separators; for example, bytes 0x0A and 0xFF give "0AFF".
                        p_strValue = arrBuffer != null ? BitConverter.ToString(arrBuffer).Replace("-", "") : "";
                        return;
                    }
                    memStream = new MemoryStream(arrBuffer);
                    reBinaryReader = new BinaryReader(memStream);
                    // The first little-endian Int32 is the entry count, and that many Int32
                    // offsets follow it.
                    length = reBinaryReader.ReadInt32();
                    // The count and the table must end before the buffer does; for example, a
                    // count of 3 needs a buffer longer than 16 bytes.
                    if ((length * 4) + 4 >= arrBuffer.Length)
                        return;
                    arrMultiOffsets = new ArrayList();
                    for (int i = 0; i < length; i++)
                    {
                        nOffSet = reBinaryReader.ReadInt32();
                        if (nOffSet > 0 && nOffSet <= arrBuffer.Length)
                        {
                            // The first offset is always accepted, and each later one must not be
                            // smaller than the last; equal offsets give empty entries.
                            if (nOffSet >= nMultiOffSet || i == 0)
                            {
                                arrMultiOffsets.Add(nOffSet);
                                nMultiOffSet = nOffSet;
                            }
                        }
                    }
                    // Offsets that are out of range, zero or decreasing are dropped (an empty
                    // entry repeats the next offset, or the buffer end), so any mismatch with the
                    // count means the table is unusable and nothing is returned.
                    if (length != arrMultiOffsets.Count)
                        return;
                    // Each entry runs from its offset to the next one, and the last runs to the
                    // buffer end; for example, offsets 12 and 20 in a 30-byte buffer give lengths
                    // 8 and 10.
                    for (int i = 0; i < arrMultiOffsets.Count; i++)
                    {
                        nStart = (int)arrMultiOffsets[i];
                        if (i == arrMultiOffsets.Count - 1)
                            nCount = arrBuffer.Length - (int)arrMultiOffsets[i];
                        else
                            nCount = (int)arrMultiOffsets[i + 1] - (int)arrMultiOffsets[i];
                        if (p_data.RefType == 0x101E)
                        {
                            byte[] outputBytes = new byte[nCount];
                            Array.Copy(arrBuffer, nStart, outputBytes, 0, nCount);

                            // Decoding as ISO-8859-1 maps each byte to one character, which
                            // survives the round trip through UTF-8.
                            strValue = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("iso-8859-1"), System.Text.Encoding.UTF8, outputBytes));
                        }
                        else if (p_data.RefType == 0x101F)
                        {
                            // This type is read as UTF-16 little-endian text.
                            strValue = System.Text.Encoding.Unicode.GetString(arrBuffer, nStart, nCount);

                        }
                        // Empty entries are skipped, so separators never appear twice in a row.
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            if (sb.ToString() == "")
                                sb.Append(strValue);
                            else
                            {
                                sb.Append("; ");
                                sb.Append(strValue);
                            }
                        }
                    }
                    p_strValue = sb.ToString();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }
    }
}

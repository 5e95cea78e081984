using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime.CompilerServices;
using PrinoVex;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region "Read multivalue property value"
        /// <summary>
        /// Method to read multivalue property value
        /// </summary>
        /// <param name="p_contItemObj">ref MessageItem class object</param>
        /// <param name="p_data">ref MessageItem.listdata class object</param>
        /// <param name="p_strValue">ref string - value which will read as multivalue property value</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getMultiValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            // Variable declarations
            p_strValue = string.Empty;
            byte[] arrBytes = null;
            MemoryStream objMemStream = null;
            BinaryReader objBinaryReader = null;
            ArrayList arrOffsets = null;
            int iCount = 0;
            int iOffSet = 0;
            int iTempValue = 0;
            int iTempData = 0;
            int iPreviousOffset = 0;
            string strTempValue = string.Empty;

            StringBuilder stbldr = new StringBuilder();

            // Check if property is multiivalue property
            if (p_data.RefType != 4126 && p_data.RefType != 4127 && p_data.RefType != 4354 && p_data.RefType != 4099)
            {
                // Any other property type is not a list, so the value stays an empty string.
                return;
            }

            try
            {
                // Get multivalue property in bytes
                getBinaryValue(ref p_contItemObj, ref p_data, ref arrBytes);

                // If property bytes are empty 
                if (arrBytes == null || arrBytes.Length < 4)
                {
                    // Fewer than 4 bytes cannot even hold the count, so the value stays empty.
                    return;
                }

                // Check for multivalue type to get its string value
                if (p_data.RefType == 4354 || p_data.RefType == 4099)
                {
                    // These list kinds are not split into items; the whole buffer becomes one hex
                    // string, e.g. bytes 01 0A FF give "010AFF".
                    p_strValue = arrBytes != null ? BitConverter.ToString(arrBytes).Replace("-", "") : "";
                    return;
                }

                // Create objects to deal with multivalue property bytes
                objMemStream = new MemoryStream(arrBytes);
                objBinaryReader = new BinaryReader(objMemStream);

                // Read number of count in property bytes
                iCount = objBinaryReader.ReadInt32();

                // If offsets is more then byte length return
                if (iCount * 4 + 4 >= arrBytes.Length)
                {
                    return;
                }

                // Read and save offset details from property bytes
                arrOffsets = new ArrayList();

                for (int i = 0; i < iCount; i++)
                {
                    iOffSet = objBinaryReader.ReadInt32();

                    // An offset is kept only if it lies inside the buffer (or at its end, for an
                    // empty last item) and is not below the last kept one.
                    if (iOffSet > 0 && iOffSet <= arrBytes.Length)
                    {
                        if (iOffSet >= iPreviousOffset || i == 0)
                        {
                            arrOffsets.Add(iOffSet);
                            iPreviousOffset = iOffSet;
                        }
                    }
                }

                // If any offset was dropped, the whole property is abandoned rather than showing a
                // partial list.
                if (iCount != arrOffsets.Count)
                {
                    return;
                }
                for (int i = 0; i < arrOffsets.Count; i++)
                {
                    iTempValue = (int)arrOffsets[i];

                    // Each item runs to the next offset, and the last runs to the end. For
                    // example, offsets 12 and 20 in a 30-byte buffer give lengths 8 and 10.
                    if (i == arrOffsets.Count - 1)
                    {
                        iTempData = arrBytes.Length - (int)arrOffsets[i];
                    }
                    else
                    {
                        iTempData = (int)arrOffsets[i + 1] - (int)arrOffsets[i];
                    }
                    if (p_data.RefType == 4126)
                    {
                        byte[] b = new byte[iTempData];
                        Array.Copy(arrBytes, iTempValue, b, 0, iTempData);

                        // Reading the bytes as Latin-1 maps each byte to the character with the
                        // same code.
                        strTempValue = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding("iso-8859-1"), System.Text.Encoding.UTF8, b));
                    }
                    else if (p_data.RefType == 4127)
                    {
                        // Items of this type are UTF-16 little-endian.
                        strTempValue = System.Text.Encoding.Unicode.GetString(arrBytes, iTempValue, iTempData);
                    }

                    // Empty items are skipped, so no doubled "; " separators appear.
                    if (!string.IsNullOrEmpty(strTempValue))
                    {
                        // read multivalue property and save in string
                        if (stbldr.ToString() == "")
                            stbldr.Append(strTempValue);
                        else
                        {
                            stbldr.Append("; ");
                            stbldr.Append(strTempValue);
                        }
                    }
                }
                p_strValue = stbldr.ToString();
            }
            catch (Exception ex)
            {
                // On any exception the value stays empty, because it is only assigned after the
                // loop finishes.
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
            }

        }
        #endregion
    }
}

/*
 * Opens a PST file with a reader picked by format detection, or by the user when detection fails,
 * and passes the reader's progress on as percentages through UpdateProgEvent. scanPST stores the
 * reader in the static pstReaderGenericObj, subscribes pstReaderObj_ItemFound to its ItemFound
 * event and then calls Open. CheckFileFormat reads that same field, so it returns a reader only
 * after scanPST has set one.
 */
using System;
using PrinoVex.Recovery;
using PrinoVex.Recovery.Email;
using Outlook_Reporter.Common;

namespace Outlook_Reporter.BAL
{
    class Scan
    {
        /// <summary>
        /// Static, so every Scan instance shares the reader last set by scanPST; CheckFileFormat
        /// casts this field to one of the two concrete reader types.
        /// </summary>
        internal static PSTReaderManager pstReaderGenericObj;
        PSTReader64Bit PSTunicodeObject;
        PSTReader32Bit PSTAsciiObject;

        #region PstScanning Section

        //Events fired to show the progress bar & status
        public delegate void UpdateProgress(int Persent);
        public event UpdateProgress UpdateProgEvent;

        /// <summary>
        /// Returns true once Open succeeds. A cancelled or failed open, or a rejected format
        /// choice, returns false. A caught exception is logged, and the method returns whatever
        /// IsReadPST held at that point.
        /// </summary>
        public bool scanPST(string p_strPSTFileName)
        {
            bool IsReadPST = false;
            bool IsSkipEntered = false;
            try
            {
                // When detection fails or gives no reader, the user picks a format in
                // FileFormatSelector. Choice 1 or 2 sets the format label and lets setFileFormat
                // fill the reader; any other choice records an error and leaves the reader null.
                if (!PSTReaderManager.CheckFileFormat(p_strPSTFileName, out pstReaderGenericObj) || pstReaderGenericObj == null)
                {
                    FileFormatSelector formatSelector = new FileFormatSelector();
                    formatSelector.ShowDialog();
                    if (formatSelector.FileFormat == 1)
                    {
                        PSTReaderManager.m_StrFileFormat = "Outlook 97-2000 File format detected";
                        PSTReaderManager.setFileFormat(ref pstReaderGenericObj);
                        IsSkipEntered = true;
                    }
                    else if (formatSelector.FileFormat == 2)
                    {
                        PSTReaderManager.m_StrFileFormat = "Outlook 2003/2007/2010 File format detected";
                        PSTReaderManager.setFileFormat(ref pstReaderGenericObj);
                        IsSkipEntered = true;
                    }
                    else if (!IsSkipEntered)
                    {
                        pstReaderGenericObj = null;
                        PSTReaderManager.m_RecoveryError = "Invalid PST file format";
                        IsSkipEntered = false;
                    }
                    formatSelector.Dispose();
                    // Only the rejected-choice path leaves IsSkipEntered false, so only that path
                    // returns here.
                    if (pstReaderGenericObj == null && !IsSkipEntered)
                    {
                        return false;
                    }
                }

                // Subscribed before Open so that percentages reported during the scan reach
                // pstReaderObj_ItemFound.
                pstReaderGenericObj.ItemFound += new PSTReaderManager.OnItemFound(pstReaderObj_ItemFound);
                if (pstReaderGenericObj.Open(p_strPSTFileName, false, true))
                {
                    IsReadPST = true;
                    ExceptionLogger.LogInformation("PST File Open Successfully.");
                }
                else if (pstReaderGenericObj.Stop)
                {
                    IsReadPST = false;
                    ExceptionLogger.LogInformation("Scan aborted by User.");
                    // Clears the flag so the stop request for this run is no longer set on the
                    // reader for a later call.
                    pstReaderGenericObj.Stop = false;
                }
                else
                {
                    ExceptionLogger.LogInformation("Unable to scan this PST File.");
                    IsReadPST = false;
                    return false;
                }
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("ProgressDetailsUserControl::", "ReadPST", Ex);
            }
            return IsReadPST;
        }
        public object CheckFileFormat()
        {
            try
            {
                // The 64-bit cast is tried first. If it throws, the 64-bit field is cleared and
                // the 32-bit cast is tried, so a reader of an earlier call is not returned.
                PSTunicodeObject = (PSTReader64Bit)pstReaderGenericObj;
            }
            catch (Exception)
            {
                PSTunicodeObject = null;
                try
                {
                    PSTAsciiObject = (PSTReader32Bit)pstReaderGenericObj;
                }
                catch (Exception Ex)
                {
                    ExceptionLogger.LogError("Scan::", "CheckFileFormat", Ex);
                }
            }
            if (PSTunicodeObject != null)
            {
                return PSTunicodeObject;
            }
            else
            {
                return PSTAsciiObject;
            }

        }
        //method for making the GUI updation
        private void pstReaderObj_ItemFound(int Percentage, long BytesRead)
        {
            // Negative percentages are dropped and BytesRead is not used; the null check avoids
            // raising the event when nothing is subscribed.
            if (Percentage >= 0)
            {
                //Raising & invoking the Event
                if (UpdateProgEvent != null)
                {
                    UpdateProgEvent(Percentage);
                }
            }
        }
        #endregion
    }
}

using System;
using System.Collections;
using PrinoVex.Recovery.Email;
using System.Data.OleDb;
using System.IO;
using Outlook_Reporter.Common;
using Outlook_Reporter.DAL;

namespace Outlook_Reporter.BAL
{
    /// <summary>
    /// Walks a mail store folder tree and writes folder, item and attachment rows through
    /// Operation.
    /// </summary>
    class ReadPST
    {
        Outlook_Reporter.DAL.Operation objOperation = null;
        public ReadPST()
        {
            objOperation = new Outlook_Reporter.DAL.Operation(); 
        }
        #region Iterate all top folder(Mail+Calendar+Contact+Task+Sticky..)
        /// <summary>
        /// Records the folder and each item it can read, then recurses into every sub folder. A
        /// folder with no recoverable items gets no row, but the folders below it are walked.
        /// </summary>
        public void IterateFolder(Folder p_folder,int p_intMasterID)
        {
            try
            {
                #region "Code for reading a particular folder"

                if (p_folder.TotalRecoverableEmails > 0)
                {
                    string[] FieldArray = null;

                    // Folder row: master id, path without its "IPMRoot\" prefix, default folder
                    // type, name. For example "IPMRoot\Inbox" is stored as "Inbox".
                    FieldArray = new string[] { p_intMasterID.ToString(), p_folder.AbsolutePath.Replace("IPMRoot\\", ""), p_folder.DefaultFolderType.ToString(), p_folder.Name.ToString() };

                    // The id returned here links every item row from this folder to the folder
                    // row.
                    int intLastInsertedId = objOperation.creatreDatabaseFolderTable(FieldArray);

                    Object genericObject = null;

                    int iItemType = 0;

                    // Items are fetched by index 0 to TotalRecoverableEmails - 1. When GetItem
                    // returns false, that index is skipped without a row.
                    for (int i = 0; i < p_folder.TotalRecoverableEmails; i++)
                    {
                        genericObject = null;
                        if (p_folder.GetItem(i, out genericObject, ref iItemType))
                        {
                            FieldArray = null;
                            // Add record to table date in Add Record Database item table per folder type
                            MapObjectByItemType(genericObject, ref iItemType, intLastInsertedId,p_intMasterID);
                        }
                        genericObject = null;
                    }

                    // Called once per folder, after all of its items, with null data and the flag
                    // set to true.
                    objOperation.creatreDatabaseEmailTable(null,true);
                }

                    if (p_folder.HasSubFolder)
                    {
                        Folder nextFolder = null;

                        // GetNextSubFolder gives the sub folders one after another; each one is
                        // walked in turn.
                        while (p_folder.GetNextSubFolder(out nextFolder))
                        {
                            if (nextFolder != null)
                            {
                                // Recursive call to read sub folder items for the current folder.
                                IterateFolder(nextFolder,p_intMasterID);
                            }
                        }
                    }
                #endregion

            }
            catch (System.Exception ex)
            {
                ExceptionLogger.LogError("ProgressDetailsUserControl", "IterateFolder", ex);
            }
        }
        #endregion

        #region Serach Supporting function
        /// <summary>
        /// Builds one nine-field row for an item and passes it to creatreDatabaseEmailTable, then
        /// records its attachments. An item type not listed below writes nothing.
        /// </summary>
        private void MapObjectByItemType(Object p_genericObject, ref int p_iItemType, int p_FolderID,int p_intMasterID)
        {
            try
            {
                string[] FieldArray = null;
                System.Collections.ArrayList objAttachmentsList = null;

                EmailItem objEmailItem = null;

                ContactItem objContactItem = null;

                AppointmentItem objAppointmentItem = null;

                NoteItem objNoteItem = null;

                TaskItem objTaskItem = null;

                JournalItem objJournalItem = null;

                DistListItem objDistListItem = null;

                int iAttachmentCount = 0, j = 0;

                // Slot order: folder id, type label, size, attachment count, sender, recipient,
                // sent time, read flag, master id.
                int count = 9;

                FieldArray = new string[count];



                switch (p_iItemType)
                {
                    case (int)PrinoVex.Recovery.Email.ItemTypes.EMail:
                        objEmailItem = (EmailItem)p_genericObject;

                        FieldArray[j++] = Convert.ToString(p_FolderID);



                        FieldArray[j++] = "E-MAIL";



                        FieldArray[j++] = objEmailItem.Size.ToString();



                        try
                        {

                            if (objEmailItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objEmailItem.Attachments.Count;
                            }

                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            // Advancing j when a read fails leaves that slot null but keeps the
                            // later fields in their fixed slots.
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            if ((objEmailItem.SenderEmailAddress == null) ||
                                (objEmailItem.SenderEmailAddress == ""))
                            {
                                // An empty or missing sender is stored as "No-Sender", so the
                                // column is never blank for mail.
                                FieldArray[j++] = "No-Sender";
                            }
                            else
                            {
                                FieldArray[j++] = objEmailItem.SenderEmailAddress;

                            }
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ReadPST::", "MapObjectByItemType", ex);
                        }
                        if ((objEmailItem.To == null) || (objEmailItem.To == ""))
                        {
                            FieldArray[j++] = "No-Recipient";
                        }
                        else
                        {
                            try
                            {
                                string tmpTo = null;
                                tmpTo = objEmailItem.To.Replace("<", "");
                                tmpTo = tmpTo.Replace(">", "");
                                FieldArray[j++] = tmpTo.ToLower();
                            }
                            catch (Exception ex)
                            {
                                j++;
                                ExceptionLogger.LogError("ReadPST::", "MapObjectByItemType", ex);
                            }
                        }
                        try
                        {
                            FieldArray[j++] = objEmailItem.SentOn.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ReadPST::", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            FieldArray[j++] = objEmailItem.Read.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ReadPST::", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            FieldArray[j++] = Convert.ToString(p_intMasterID);

                        }
                        catch (Exception Ex)
                        {
                            ExceptionLogger.LogError("ReadPST::", "MapObjectByItemType", Ex);
                        }
                        // Add record to table date in Add Record Database table.
                        objOperation.creatreDatabaseEmailTable(FieldArray, false);
                        objAttachmentsList = objEmailItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.Contact:
                        objContactItem = (ContactItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        FieldArray[j++] = "CONTACT";
                        try
                        {
                            FieldArray[j++] = objContactItem.Size.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            if (objContactItem.Attachments == null)
                            { iAttachmentCount = 0; }
                            else
                            {
                                iAttachmentCount = objContactItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            FieldArray[j++] = objContactItem.SenderEmailAddress;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objContactItem.To;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objContactItem.SentOn.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objContactItem.Read.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }

                        FieldArray[j++] = Convert.ToString(p_intMasterID);
                        // Add record to table date in Add Record Database table.
                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objContactItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.Appointment:
                        objAppointmentItem = (AppointmentItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        FieldArray[j++] = "APPOINTMENT";
                        try
                        {
                            FieldArray[j++] = objAppointmentItem.Size.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            if (objAppointmentItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objAppointmentItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ReadPST", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            if ((objAppointmentItem.SenderEmailAddress == null) ||
                                (objAppointmentItem.SenderEmailAddress == ""))
                            {
                                FieldArray[j++] = "No-Sender";
                            }
                            else
                            {
                                FieldArray[j++] = objAppointmentItem.SenderEmailAddress;
                            }
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            if ((objAppointmentItem.To == null) ||
                                (objAppointmentItem.To == ""))
                            {
                                FieldArray[j++] = "No-Recipent";
                            }
                            else
                            {
                                FieldArray[j++] = objAppointmentItem.To;
                            }
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objAppointmentItem.SentOn.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objAppointmentItem.Read.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        FieldArray[j++] = Convert.ToString(p_intMasterID);

                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objAppointmentItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.StickyNote:
                        objNoteItem = (NoteItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        FieldArray[j++] = "STIKYNOTE";
                        try
                        {
                            FieldArray[j++] = objNoteItem.Size.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            if (objNoteItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objNoteItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        // These reads have no try block. An exception here skips the row and the
                        // attachments for this note, and the outer catch logs it.
                        FieldArray[j++] = objNoteItem.SenderEmailAddress;
                        FieldArray[j++] = objNoteItem.To;
                        FieldArray[j++] = objNoteItem.SentOn.ToString();
                        FieldArray[j++] = objNoteItem.Read.ToString();
                        FieldArray[j++] = Convert.ToString(p_intMasterID);

                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objNoteItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.Task:
                        objTaskItem = (TaskItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        FieldArray[j++] = "TASK";
                        try
                        {
                            FieldArray[j++] = objTaskItem.Size.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            if (objTaskItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objTaskItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            FieldArray[j++] = objTaskItem.SenderEmailAddress;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objTaskItem.To;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objTaskItem.SentOn.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objTaskItem.Read.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        FieldArray[j++] = Convert.ToString(p_intMasterID);

                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objTaskItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.Journal:
                        objJournalItem = (JournalItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        FieldArray[j++] = "JOURNAL";
                        FieldArray[j++] = objJournalItem.Size.ToString();
                        try
                        {
                            if (objJournalItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objJournalItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        try
                        {
                            FieldArray[j++] = objJournalItem.SenderEmailAddress;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objJournalItem.To;
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objJournalItem.SentOn.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        try
                        {
                            FieldArray[j++] = objJournalItem.Read.ToString();
                        }
                        catch (Exception)
                        {
                            j++;
                        }
                        FieldArray[j++] = Convert.ToString(p_intMasterID);

                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objJournalItem.Attachments;
                        break;
                    case (int)PrinoVex.Recovery.Email.ItemTypes.DistList:
                        objDistListItem = (DistListItem)p_genericObject;
                        FieldArray[j++] = Convert.ToString(p_FolderID);
                        // Distribution lists are stored with the same "CONTACT" label as contacts.
                        FieldArray[j++] = "CONTACT";
                        FieldArray[j++] = objDistListItem.Size.ToString();
                        try
                        {
                            if (objDistListItem.Attachments == null)
                            {
                                iAttachmentCount = 0;
                            }
                            else
                            {
                                iAttachmentCount = objDistListItem.Attachments.Count;
                            }
                            FieldArray[j++] = iAttachmentCount.ToString();
                        }
                        catch (Exception ex)
                        {
                            j++;
                            ExceptionLogger.LogError("ProgressUserControl", "MapObjectByItemType", ex);
                        }
                        FieldArray[j++] = objDistListItem.SenderEmailAddress;
                        FieldArray[j++] = objDistListItem.To;
                        FieldArray[j++] = objDistListItem.SentOn.ToString();
                        FieldArray[j++] = objDistListItem.Read.ToString();
                        FieldArray[j++] = Convert.ToString(p_intMasterID);

                        objOperation.creatreDatabaseEmailTable(FieldArray, false);

                        objAttachmentsList = objDistListItem.Attachments;
                        break;
                }

                if (objAttachmentsList != null)
                {
                    string[] AttachmentFieldArray = null;
                    // Each attachment has its own try block, so one bad attachment does not stop
                    // the rest.
                    foreach (Attachment objAttachement in objAttachmentsList)
                    {
                        // To skip error attachment pointer.
                        try
                        {
                            // Attachments with no content are skipped entirely, with no row and no
                            // flush call.
                            if (objAttachement.AsArray == null || objAttachement.AsArray.Length == 0)
                            {
                                continue;
                            }
                            // Record attachment information in database.
                            if (objAttachement.Hidden == false && objAttachement.ContentID == null)
                            {
                                // The row holds the extension including the dot, for example
                                // ".pdf", then the size and the master id.
                                AttachmentFieldArray = new string[] { Path.GetExtension(objAttachement.FileName), objAttachement.FileSize.ToString(), Convert.ToString(p_intMasterID) };

                                objOperation.AddRecordDatabaseAttachmentTable(AttachmentFieldArray, false);
                            }

                            AttachmentFieldArray = null;
                            // Called after every attachment that has content, whether or not a row
                            // was added.
                            objOperation.AddRecordDatabaseAttachmentTable(AttachmentFieldArray, true);

                        }

                        catch (Exception ex1)
                        {
                            ExceptionLogger.LogError("ProgressDetailUserControl", "MapObjectByItemType", ex1);
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                // A failure logged here drops the rest of this item, including any rows not yet
                // written.
                ExceptionLogger.LogError("ProgressDetailUserControl", "MapObjectByItemType", Ex);
            }
        }
        #endregion
    }
}

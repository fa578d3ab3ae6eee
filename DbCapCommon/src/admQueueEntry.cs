/*
 * Holds the state of one queued document and decides which queue view it belongs to. Almost every
 * member is a plain get/set pair. The logic lies in two methods. IsMemberOfQueue compares DBCState
 * and Reject against a fixed queue name, or against a number carried in a TBC or ONHOLD name.
 * admdbcStateData.SetData reads three consecutive values from a string array and moves a shared
 * index forward.
 */
using System;
using DbCapRemote;


namespace DbCapCommon
{
   public class admQueueEntry
   {
      public string RejectMsg
      {
         get { return m_rejectmsg; }
         set { m_rejectmsg = value; }  
      }

      #region Private Members
      private string m_version = "";
      private admDocument m_document;
      private string m_primarypage = "";
      private string m_primarytext = "";
      private string m_secondaryleft = "";
      private string m_secondarytop = "";
      private string m_secondarywidth = "";
      private string m_secondaryheight = "";
      private string m_secondarypage = "";
      private string m_secondarytext = "";
      private string m_secondaryidentifier = "";
      private admProfile m_profile;
      private string m_rejectmsg = "";
      private string m_validationscript = "";
      private string m_exportscript = "";
      /// <summary>
      /// These have no initializer, so DateScanned and DateModified return null until set, while
      /// the other string fields start empty.
      /// </summary>
      private string m_datescanned;
      private string m_datemodified;
      private double m_datescannedseconds = 0;
      private double m_datemodifiedseconds = 0;
      private string m_templatedisplayname = "";
      private string m_templateidformat = "";
      private string m_templatecountry = "";
      private string m_templatetype = "";
      private string m_templatesubtype = "";
      private string m_templateidentifier = "";
      private bool m_dataextracted = false;
      private int m_datavalid = 0;
      private string m_primaryleft = "";
      private string m_primarytop = "";
      private string m_primarywidth = "";
      private string m_primaryheight = "";
      private bool m_manualcheckneeded = false;
      private bool m_manuallyaccepted = false;
      private bool m_reject = false;
      private int m_dbcstate = 0;
      
      private bool m_ocrperformed = false;
      private int m_ocrconfidence = 0;
      private int m_ocrminconfidence = 0;
      private string m_scannerprofile = "";
      private string m_dbcaptureprofile = "";
      private int m_slot = 0;
      private bool m_templateidentified = false;
      private int m_pagecount = 0;
      private int m_docid = 0;
      #endregion

      #region Constructor
      /// <summary>
      /// Sets only the document and profile; every other field keeps its initializer.
      /// </summary>
      public admQueueEntry(admDocument document, admProfile profile)
      {
         m_document = document;
         m_profile = profile;
      }
      #endregion

      #region Public Properties
      public admProfile Profile
			{
			  get { return m_profile; }
			  set { m_profile = value; }
			}

      public admDocument Document
			{
			  get { return m_document; }
			  set { m_document = value; }
			}

      public string DateScanned
			{
			  get { return m_datescanned; }
			  set { m_datescanned = value; }
			}

      public string DateModified
			{
			  get { return m_datemodified; }
			  set { m_datemodified = value; }
			}

      public string Version
			{
			  get { return m_version; }
			  set { m_version = value; }
			}

      public int DocId
			{
			  get { return m_docid; }
			  set { m_docid = value; }
			}
      
      public string ScannerProfile
			{
			  get { return m_scannerprofile; }
			  set { m_scannerprofile = value; }
			}
      
      public string DbCaptureProfile
			{
			  get { return m_dbcaptureprofile; }
			  set { m_dbcaptureprofile = value; }
			}

      public bool OCRPerformed
			{
			  get { return m_ocrperformed; }
			  set { m_ocrperformed = value; }
			}
      
      public int OCRConfidence
			{
			  get { return m_ocrconfidence; }
			  set { m_ocrconfidence = value; }
			}

      public int OCRMinConfidence
			{
			  get { return m_ocrminconfidence; }
			  set { m_ocrminconfidence = value; }
			}

      public bool TemplateIdentified
			{
			  get { return m_templateidentified; }
			  set { m_templateidentified = value; }
			}
      
      public int PageCount
			{
			  get { return m_pagecount; }
			  set { m_pagecount = value; }
			}
      
      public string ValidationScript
			{
			  get { return m_validationscript; }
			  set { m_validationscript = value; }
			}
      
      public string ExportScript
			{
			  get { return m_exportscript; }
			  set { m_exportscript = value; }
			}
      
      public string TemplateDisplayName
			{
			  get { return m_templatedisplayname; }
			  set { m_templatedisplayname = value; }
			}
      
      public string TemplateIdFormat
			{
			  get { return m_templateidformat; }
			  set { m_templateidformat = value; }
			}

      public string TemplateCountry
			{
			  get { return m_templatecountry; }
			  set { m_templatecountry = value; }
			}
      
      public string TemplateType
			{
			  get { return m_templatetype; }
			  set { m_templatetype = value; }
			}

      public string TemplateSubType
			{
			  get { return m_templatesubtype; }
			  set { m_templatesubtype = value; }
			}

      public string TemplateIdentifier
			{
			  get { return m_templateidentifier; }
			  set { m_templateidentifier = value; }
			}
      
      public string PrimaryLeft
			{
			  get { return m_primaryleft; }
			  set { m_primaryleft = value; }
			}

      public string PrimaryTop
			{
			  get { return m_primarytop; }
			  set { m_primarytop = value; }
			}

      public string PrimaryWidth
			{
			  get { return m_primarywidth; }
			  set { m_primarywidth = value; }
			}

      public string PrimaryHeight
			{
			  get { return m_primaryheight; }
			  set { m_primaryheight = value; }
			}
      
      public string PrimaryPage
			{
			  get { return m_primarypage; }
			  set { m_primarypage = value; }
			}
      
      public string PrimaryText
			{
			  get { return m_primarytext; }
			  set { m_primarytext = value; }
			}

      public string SecondaryLeft
			{
			  get { return m_secondaryleft; }
			  set { m_secondaryleft = value; }
			}

      public string SecondaryTop
			{
			  get { return m_secondarytop; }
			  set { m_secondarytop = value; }
			}

      public string SecondaryWidth
			{
			  get { return m_secondarywidth; }
			  set { m_secondarywidth = value; }
			}

      public string SecondaryHeight
			{
			  get { return m_secondaryheight; }
			  set { m_secondaryheight = value; }
			}
      
      public string SecondaryPage
			{
			  get { return m_secondarypage; }
			  set { m_secondarypage = value; }
			}
      
      public string SecondaryText
			{
			  get { return m_secondarytext; }
			  set { m_secondarytext = value; }
			}
      
      public string SecondaryIdentifier
			{
			  get { return m_secondaryidentifier; }
			  set { m_secondaryidentifier = value; }
			}

      public bool DataExtracted
			{
			  get { return m_dataextracted; }
			  set { m_dataextracted = value; }
			}
      
      public int DataValid
			{
			  get { return m_datavalid; }
			  set { m_datavalid = value; }
			}

      public bool ManualCheckNeeded
			{
			  get { return m_manualcheckneeded; }
			  set { m_manualcheckneeded = value; }
			}
      
      public bool ManuallyAccepted
			{
			  get { return m_manuallyaccepted; }
			  set { m_manuallyaccepted = value; }
			}

      public bool Reject
			{
			  get { return m_reject; }
			  set { m_reject = value; }
			}
      
      /// <summary>
      /// IsMemberOfQueue compares this against the queue state constants and the 100 threshold.
      /// </summary>
      public int DBCState
			{
			  get { return m_dbcstate; }
			  set { m_dbcstate = value; }
			}

      public int Slot
			{
			  get { return m_slot; }
			  set { m_slot = value; }
			}
      #endregion

      #region Public Methods
      /// <summary>
      /// Queue names match case-sensitively. With viewAllDocuments, an entry whose DBCState is 100
      /// or more qualifies in addition to the exact-state match, still subject to each case's
      /// Reject test. A name matching no case and no prefix returns false.
      /// </summary>
      public bool IsMemberOfQueue(string queueName, bool viewAllDocuments)
      {            
         bool ret = false;
         int nState = 0;
         switch (queueName)
         {
            case "ON_HOLD":
               // && binds tighter than ||, so this reads (viewAll and state >= 100) or Reject. A
               // rejected entry is on hold in any state, even without viewAllDocuments. With
               // viewAllDocuments, an unrejected entry in state 150 is on hold too.
               ret = (viewAllDocuments == true && DBCState >= 100 || (Reject == true));
               break;
            case "BEING_PROCESSED":
               // The four named queues share one form: the exact state constant, or any state of
               // 100 or more when viewing all, and never a rejected entry. For example, an
               // unrejected entry in state 150 appears in all four when viewAllDocuments is true.
               ret = ((DBCState == Globals.DBCAP_QUEUE_STATE_BEING_PROCESSED || viewAllDocuments == true && DBCState >= 100) && Reject == false);
               break;
            case "TO_BE_CHECKED":
               ret = ((DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED || viewAllDocuments == true && DBCState >= 100) && Reject == false);
               break;
            case "EXPORTED":
               ret = ((DBCState == Globals.DBCAP_QUEUE_STATE_EXPORTED || viewAllDocuments == true && DBCState >= 100) && Reject == false);
               break;
            case "TO_BE_EXPORTED":
               ret = ((DBCState == Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED || viewAllDocuments == true && DBCState >= 100) && Reject == false);
               break;
            default:
               nState = 0;
               // The prefix needs at least one more character after it, so a bare "TBC" falls
               // through with ret still false.
               if (queueName.Length > 3)
               {
                  if (queueName.Substring(0, 3) == "TBC")
                  {
                     string strnum = queueName.Substring(3);
                     nState = 0;
                     // This matches DBCState == n, and with viewAllDocuments also any
                     // DBCState >= 100. A non-numeric suffix leaves the result false.
                     if (Int32.TryParse(strnum, out nState))
                        ret = ((DBCState == nState || viewAllDocuments == true && DBCState >= 100) && Reject == false);
                  }
               }
               // A name cannot start with both prefixes, so at most one block sets ret. ONHOLDn is
               // the reverse of TBCn on Reject: ONHOLD7 matches DBCState 7, or 100 and above when
               // viewing all, only for rejected entries. A bare "ONHOLD" matches nothing.
               if (queueName.Length > 6)
               {
                  if (queueName.Substring(0, 6) == "ONHOLD")
                  {
                     string strnum = queueName.Substring(6);
                     nState = 0;
                     if (Int32.TryParse(strnum, out nState))
                        ret = ((DBCState == nState || viewAllDocuments == true && DBCState >= 100) && Reject == true);
                  }
               }
               break;
         }
         return ret;
      }
      #endregion
   }

   /// <summary>
   /// Display data for one state. SetData fills only State and the two messages; within this class,
   /// Visible, TcbCount and OnHoldCount are written only by their setters.
   /// </summary>
   public class admdbcStateData
   {
      #region Public Properties
      public bool Visible
      {
         get { return visible; }
         set { visible = value; }
      }
      public int TcbCount
      {
         get { return tcbcount; }
         set { tcbcount = value; }
      }
      public int OnHoldCount
      {
         get { return onholdcount; }
         set { onholdcount = value; }
      }

      public int State
			{
			  get { return m_state; }
			  set { m_state = value; }
			}

      public string TbcDisplayMessage
			{
			  get { return m_tbcdisplaymessage; }
			  set { m_tbcdisplaymessage = value; }
			}

      public string OnHoldDisplayMessage
			{
			  get { return m_onholddisplaymessage; }
			  set { m_onholddisplaymessage = value; }
			}
      #endregion

      #region Private Members
      private int m_state = 0;
      private int tcbcount;
      private int onholdcount;
      private bool visible;
      private string m_tbcdisplaymessage = "";
      private string m_onholddisplaymessage = "";
      #endregion

      #region Public Methods
      /// <summary>
      /// Consumes three consecutive entries starting at dataidx and leaves dataidx past them, so
      /// several objects can be filled from one array in turn. For strdata {"5","Msg A","Msg B"}
      /// and dataidx 0, State becomes 5, the two messages are set and dataidx ends at 3. A
      /// non-numeric first entry keeps the previous State but still advances the index. Fewer than
      /// three remaining entries throw IndexOutOfRangeException.
      /// </summary>
      public void SetData(string[] strdata, ref int dataidx)
      {
         int nnum = 0;
         if (Int32.TryParse(strdata[dataidx++], out nnum))
            m_state = nnum;
         m_tbcdisplaymessage = strdata[dataidx++];
         m_onholddisplaymessage = strdata[dataidx++];
      }
      #endregion
   }
}

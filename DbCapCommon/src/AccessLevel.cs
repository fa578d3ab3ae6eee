/*
 * Data contract holding one named permission set: twenty boolean flags plus a name and a
 * description, exchanged over WCF. Callers either set flags one by one or apply a preset
 * (read-only, levels 1 to 5, full control), which overwrites every flag. PermissionCatagory()
 * condenses the flags into none, all or mixed, and ReadOnlyAccess is derived from it rather than
 * stored. Copy moves all public values between instances through the setters, so any flag added
 * later has to be wired into the presets, PermissionCatagory and Copy by hand.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DbCapCommon
{
	/// <summary>
	/// Permission set sent over WCF; every member is optional, so a member missing from the message
	/// keeps its field initialiser value (false or empty string).
	/// </summary>
	[DataContract]
	public class AccessLevel
	{
		/// <summary>
		/// Name and Description start as empty strings, not null, for an instance built with new.
		/// </summary>
		string m_name = "";
		string m_description = "";
		/// <summary>
		/// The twenty permission flags below are the ones every preset, PermissionCatagory and Copy
		/// go through; m_readonlyaccess is not one of them.
		/// </summary>
		bool m_administrationaccess = false;
		bool m_deletedocument = false;
		bool m_acceptdocument = false;
		bool m_changedbcstate = false;
		bool m_onholddocument = false;
		bool m_reinstatedocument = false;
		bool m_reprocessdocument = false;
		bool m_viewalldbcstates = false;
		bool m_allowhiddenfields = false;
		bool m_readonlyaccess = false;
		bool m_templatemanager = false;
		bool m_modifyheaderdata = false;
		bool m_modifylinedata = false;
		bool m_addlines = false;
		bool m_deletelines = false;
		bool m_modifytemplateextraction = false;
		bool m_edittemplates = false;
		bool m_documentlockmaintenance = false;
		bool m_showexporteddocuments = false;
        bool m_reorderlines = false;
        bool m_extractlines = false;
		/// <summary>
		/// Each data member's wire name is its property name, so renaming a property such as
		/// EditTemplate changes the contract both ends must share, even though its field is
		/// m_edittemplates.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool AdministrationAccess
		{
			get
			{
				return m_administrationaccess;
			}
			set
			{
				m_administrationaccess = value;
			}
		}
		/// <summary>
		/// The getter ignores m_readonlyaccess and reports read-only only when PermissionCatagory()
		/// is 0, meaning every permission flag is false.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool ReadOnlyAccess
		{
			// Reading this evaluates all twenty flags each time; nothing is cached, so it always
			// reflects the latest setter or preset call.
			get
			{
				// Example: a fresh instance has every flag false, so the category is 0 and
				// ReadOnlyAccess is true; setting AddLines alone gives category 2 and false.
				int permissioncatagory = PermissionCatagory();
				if (permissioncatagory == 0)
				{
					return true;
				}
				return false;
			}
			// The stored value is never read back by the getter, so setting this does not change
			// what ReadOnlyAccess returns.
			set
			{
				m_readonlyaccess = value;
			}
		}
		/// <summary>
		/// Among the presets, TemplateManager is set only by the all-true ones, ApplyLevel5 and
		/// ApplyFullControl.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool TemplateManager
		{
			get
			{
				return m_templatemanager;
			}
			set
			{
				m_templatemanager = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ModifyHeaderData
		{
			get
			{
				return m_modifyheaderdata;
			}
			set
			{
				m_modifyheaderdata = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ModifyLineData
		{
			get
			{
				return m_modifylinedata;
			}
			set
			{
				m_modifylinedata = value;
			}
		}
		/// <summary>
		/// AddLines, DeleteLines, ModifyHeaderData, ModifyLineData and OnHoldDocument are granted
		/// together from level 2 upward, and no preset splits them.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool AddLines
		{
			get
			{
				return m_addlines;
			}
			set
			{
				m_addlines = value;
			}
		}
        /// <summary>
        /// ReorderLines and ExtractLines follow AddLines in every preset: all three are true in
        /// levels 2 to 5 and false in level 1.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ReorderLines
        {
            get
            {
                return m_reorderlines;
            }
            set
            {
                m_reorderlines = value;
            }
        }
        [DataMember(IsRequired = false)]
        public bool ExtractLines
        {
            get
            {
                return m_extractlines;
            }
            set
            {
                m_extractlines = value;
            }
        }
		[DataMember(IsRequired = false)]
		public bool DeleteLines
		{
			get
			{
				return m_deletelines;
			}
			set
			{
				m_deletelines = value;
			}
		}
		/// <summary>
		/// ModifyTemplateExtraction is the one right that level 2 has and level 3 drops, so the
		/// levels are not strictly nested.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool ModifyTemplateExtraction
		{
			get
			{
				return m_modifytemplateextraction;
			}
			set
			{
				m_modifytemplateextraction = value;
			}
		}
		/// <summary>
		/// EditTemplate is true only after ApplyLevel4, ApplyLevel5 or ApplyFullControl.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool EditTemplate
		{
			get
			{
				return m_edittemplates;
			}
			set
			{
				m_edittemplates = value;
			}
		}
		/// <summary>
		/// Name and Description take part in Copy but never in PermissionCatagory, so two sets with
		/// different names but equal flags report the same category.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		[DataMember(IsRequired = false)]
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
			}
		}
		/// <summary>
		/// DeleteDocument, ChangeDBCState, ReinstateDocument, ViewAllDBCStates, AllowHiddenFields,
		/// DocumentLockMaintenance, ShowExportedDocuments and AdministrationAccess are false in
		/// every level from 1 to 4 and only come on with level 5 or full control.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool DeleteDocument
		{
			get
			{
				return m_deletedocument;
			}
			set
			{
				m_deletedocument = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool AcceptDocument
		{
			get
			{
				return m_acceptdocument;
			}
			set
			{
				m_acceptdocument = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ChangeDBCState
		{
			get
			{
				return m_changedbcstate;
			}
			set
			{
				m_changedbcstate = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool OnHoldDocument
		{
			get
			{
				return m_onholddocument;
			}
			set
			{
				m_onholddocument = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ReinstateDocument
		{
			get
			{
				return m_reinstatedocument;
			}
			set
			{
				m_reinstatedocument = value;
			}
		}
		/// <summary>
		/// ReprocessDocument is granted from level 4 upward, one step after AcceptDocument comes on
		/// at level 3.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool ReprocessDocument
		{
			get
			{
				return m_reprocessdocument;
			}
			set
			{
				m_reprocessdocument = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ViewAllDBCStates
		{
			get
			{
				return m_viewalldbcstates;
			}
			set
			{
				m_viewalldbcstates = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool AllowHiddenFields
		{
			get
			{
				return m_allowhiddenfields;
			}
			set
			{
				m_allowhiddenfields = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool DocumentLockMaintenance
		{
			get
			{
				return m_documentlockmaintenance;
			}
			set
			{
				m_documentlockmaintenance = value;
			}
		}
		[DataMember(IsRequired = false)]
		public bool ShowExportedDocuments
		{
			get
			{
				return m_showexporteddocuments;
			}
			set
			{
				m_showexporteddocuments = value;
			}
		}
		/// <summary>
		/// Turns on all twenty permission flags, so PermissionCatagory() then returns 1.
		/// </summary>
		public void ApplyFullControl()
		{
			// m_readonlyaccess is written only to keep it in step; the flag values set next are
			// what ReadOnlyAccess and PermissionCatagory report.
			m_readonlyaccess = false;
			ApplyOverallState(true);
		}
		/// <summary>
		/// Turns off all twenty permission flags, so ReadOnlyAccess then reports true.
		/// </summary>
		public void ApplyReadOnly()
		{
			m_readonlyaccess = true;
			ApplyOverallState(false);
		}
		/// <summary>
		/// Any new permission flag must also be added here, in each ApplyLevel method, in
		/// PermissionCatagory and in Copy, or presets and category checks will ignore it.
		/// </summary>
		private void ApplyOverallState(bool benabled)
		{
			// Every flag receives the same value, so the order of these assignments does not
			// matter.
			m_acceptdocument = benabled;
			m_addlines = benabled;
			m_administrationaccess = benabled;
			m_allowhiddenfields = benabled;
			m_changedbcstate = benabled;
			m_deletedocument = benabled;
			m_deletelines = benabled;
			m_documentlockmaintenance = benabled;
			m_modifyheaderdata = benabled;
			m_modifylinedata  = benabled;
			m_modifytemplateextraction = benabled;
			m_edittemplates = benabled;
			m_onholddocument = benabled;
			m_reinstatedocument = benabled;
			m_reprocessdocument = benabled;
			m_templatemanager = benabled;
			m_viewalldbcstates = benabled;
            m_reorderlines = benabled;
            m_extractlines = benabled;
			m_showexporteddocuments = benabled;
		}
		/// <summary>
		/// Same result as ApplyReadOnly for the flags, but m_readonlyaccess is left as it was.
		/// </summary>
		public void ApplyLevel1()
		{
			// Example: after this, PermissionCatagory() returns 0 and ReadOnlyAccess reports true,
			// whatever ReadOnlyAccess was last set to.
			m_acceptdocument = false;
			m_addlines = false;
            m_reorderlines = false;
            m_extractlines = false;
			m_administrationaccess = false;
			m_allowhiddenfields = false;
			m_changedbcstate = false;
			m_deletedocument = false;
			m_deletelines = false;
			m_documentlockmaintenance = false;
			m_modifyheaderdata = false;
			m_modifylinedata  = false;
			m_modifytemplateextraction = false;
			m_edittemplates = false;
			m_onholddocument = false;
			m_reinstatedocument = false;
			m_reprocessdocument = false;
			m_templatemanager = false;
			m_viewalldbcstates = false;
			m_showexporteddocuments = false;

		}
		/// <summary>
		/// Line editing, header editing, template extraction changes and on-hold, with no accept,
		/// delete or admin rights.
		/// </summary>
		public void ApplyLevel2()
		{
			// Eight flags end true here (AddLines, ReorderLines, ExtractLines, DeleteLines,
			// ModifyHeaderData, ModifyLineData, ModifyTemplateExtraction, OnHoldDocument), so
			// PermissionCatagory() returns 2.
			m_acceptdocument = false;
			m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
			m_administrationaccess = false;
			m_allowhiddenfields = false;
			m_changedbcstate = false;
			m_deletedocument = false;
			m_deletelines = true;
			m_documentlockmaintenance = false;
			m_modifyheaderdata = true;
			m_modifylinedata  = true;
			m_modifytemplateextraction = true;
			m_edittemplates = false;
			m_onholddocument = true;
			m_reinstatedocument = false;
			m_reprocessdocument = false;
			m_templatemanager = false;
			m_viewalldbcstates = false;
			m_showexporteddocuments = false;
		}
		/// <summary>
		/// Like level 2 plus accept, but without template extraction changes.
		/// </summary>
		public void ApplyLevel3()
		{
			// Level 2 with AcceptDocument turned on and ModifyTemplateExtraction turned off leaves
			// eight flags true, so the category is still 2.
			m_acceptdocument = true;
			m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
			m_administrationaccess = false;
			m_allowhiddenfields = false;
			m_changedbcstate = false;
			m_deletedocument = false;
			m_deletelines = true;
			m_documentlockmaintenance = false;
			m_modifyheaderdata = true;
			m_modifylinedata  = true;
			m_modifytemplateextraction = false;
			m_edittemplates = false;
			m_onholddocument = true;
			m_reinstatedocument = false;
			m_reprocessdocument = false;
			m_templatemanager = false;
			m_viewalldbcstates = false;
			m_showexporteddocuments = false;
		}
		/// <summary>
		/// Like level 3 plus template extraction changes, template editing and reprocessing.
		/// </summary>
		public void ApplyLevel4()
		{
			// Eleven of the twenty flags end true, so the category is 2; the nine left false are
			// AdministrationAccess, AllowHiddenFields, ChangeDBCState, DeleteDocument,
			// DocumentLockMaintenance, ReinstateDocument, TemplateManager, ViewAllDBCStates and
			// ShowExportedDocuments.
			m_acceptdocument = true;
			m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
			m_administrationaccess = false;
			m_allowhiddenfields = false;
			m_changedbcstate = false;
			m_deletedocument = false;
			m_deletelines = true;
			m_documentlockmaintenance = false;
			m_modifyheaderdata = true;
			m_modifylinedata  = true;
			m_modifytemplateextraction = true;
			m_edittemplates = true;
			m_onholddocument = true;
			m_reinstatedocument = false;
			m_reprocessdocument = true;
			m_templatemanager = false;
			m_viewalldbcstates = false;
			m_showexporteddocuments = false;
		}
		/// <summary>
		/// Every flag set, so this is equal to ApplyFullControl and gives category 1.
		/// </summary>
		public void ApplyLevel5()
		{
			// Unlike ApplyFullControl, this leaves m_readonlyaccess unchanged.
			m_acceptdocument = true;
			m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
			m_administrationaccess = true;
			m_allowhiddenfields = true;
			m_changedbcstate = true;
			m_deletedocument = true;
			m_deletelines = true;
			m_documentlockmaintenance = true;
			m_modifyheaderdata = true;
			m_modifylinedata  = true;
			m_modifytemplateextraction = true;
			m_edittemplates = true;
			m_onholddocument = true;
			m_reinstatedocument = true;
			m_reprocessdocument = true;
			m_templatemanager = true;
			m_viewalldbcstates = true;
			m_showexporteddocuments = true;
		}
		/// <summary>
		/// Returns 0 when every flag is false, 1 when every flag is true and 2 for any mix; Name,
		/// Description and m_readonlyaccess are not considered.
		/// </summary>
		public int PermissionCatagory()
		{
            // The two tests exclude each other, since one flag cannot be both false and true, so
            // swapping them would not change the result.
            if ((m_acceptdocument == false) &&
                (m_addlines == false) &&
                (m_administrationaccess == false) &&
                (m_allowhiddenfields == false) &&
                (m_changedbcstate == false) &&
                (m_deletedocument == false) &&
                (m_deletelines == false) &&
                (m_reorderlines == false) &&
                (m_extractlines == false) &&
                (m_documentlockmaintenance == false) &&
                (m_modifyheaderdata == false) &&
                (m_modifylinedata == false) &&
                (m_modifytemplateextraction == false) &&
                (m_edittemplates == false) &&
                (m_onholddocument == false) &&
                (m_reinstatedocument == false) &&
                (m_reprocessdocument == false) &&
                (m_templatemanager == false) &&
                (m_viewalldbcstates == false)&&
                (m_showexporteddocuments == false)
                )
            {
				return 0;
			}
			if ((m_acceptdocument == true)&&
				(m_addlines == true) &&
				(m_administrationaccess == true) &&
				(m_allowhiddenfields == true) &&
				(m_changedbcstate == true) &&
				(m_deletedocument == true) &&
				(m_deletelines == true) &&
                (m_reorderlines == true) &&
                (m_extractlines == true) &&
				(m_documentlockmaintenance == true) &&
				(m_modifyheaderdata == true) &&
				(m_modifylinedata == true) &&
				(m_modifytemplateextraction == true) &&
				(m_edittemplates == true) &&
				(m_onholddocument == true) &&
				(m_reinstatedocument == true) &&
				(m_reprocessdocument == true) &&
				(m_templatemanager == true) &&
				(m_viewalldbcstates == true)&&
				(m_showexporteddocuments == true)
                )
            {
				return 1;
			}
			// Any mix, from one flag true to nineteen true, lands here, so a 2 alone does not tell
			// how much is granted.
			return 2;
		}
		/// <summary>
		/// Copies the argument's values into this instance and returns this, so calls can be
		/// chained.
		/// </summary>
		public AccessLevel Copy(AccessLevel objaccesslevel)
		{
			// A null argument throws NullReferenceException at the first property read, before any
			// value of this instance has changed.
			Copy(objaccesslevel, this);
			return this;
		}
		/// <summary>
		/// Returns an independent AccessLevel with the same name, description and flags; changing
		/// the copy leaves this one as it was.
		/// </summary>
		public AccessLevel Copy()
		{
			// The new instance starts from the field initialisers, and every public value is then
			// overwritten from this one.
			AccessLevel objaccesslevel = new AccessLevel();
			Copy(this, objaccesslevel);
			return objaccesslevel;
		}
		/// <summary>
		/// Goes through the property setters; ReadOnlyAccess is not copied because its value is
		/// derived from the other flags.
		/// </summary>
		private void Copy(AccessLevel objaccesslevelfrom, AccessLevel objaccesslevelto)
		{
			// Strings are copied by reference, which is enough because strings cannot be changed
			// in place; the two instances share no other state.
			objaccesslevelto.AcceptDocument = objaccesslevelfrom.AcceptDocument;
			objaccesslevelto.AddLines = objaccesslevelfrom.AddLines;
            objaccesslevelto.ReorderLines = objaccesslevelfrom.ReorderLines;
            objaccesslevelto.ExtractLines = objaccesslevelfrom.ExtractLines;
			objaccesslevelto.AdministrationAccess  = objaccesslevelfrom.AdministrationAccess;
			objaccesslevelto.AllowHiddenFields  = objaccesslevelfrom.AllowHiddenFields;
			objaccesslevelto.ChangeDBCState  = objaccesslevelfrom.ChangeDBCState;
			objaccesslevelto.DeleteDocument  = objaccesslevelfrom.DeleteDocument;
			objaccesslevelto.DeleteLines  = objaccesslevelfrom.DeleteLines;
			objaccesslevelto.Description  = objaccesslevelfrom.Description;
			objaccesslevelto.DocumentLockMaintenance = objaccesslevelfrom.DocumentLockMaintenance;
			objaccesslevelto.ModifyHeaderData  = objaccesslevelfrom.ModifyHeaderData;
			objaccesslevelto.ModifyLineData  = objaccesslevelfrom.ModifyLineData;
			objaccesslevelto.ModifyTemplateExtraction = objaccesslevelfrom.ModifyTemplateExtraction;
			objaccesslevelto.EditTemplate = objaccesslevelfrom.EditTemplate;
			objaccesslevelto.Name  = objaccesslevelfrom.Name;
			objaccesslevelto.OnHoldDocument  = objaccesslevelfrom.OnHoldDocument;
			objaccesslevelto.ReinstateDocument  = objaccesslevelfrom.ReinstateDocument;
			objaccesslevelto.ReprocessDocument  = objaccesslevelfrom.ReprocessDocument;
			objaccesslevelto.TemplateManager  = objaccesslevelfrom.TemplateManager;
			objaccesslevelto.ViewAllDBCStates  = objaccesslevelfrom.ViewAllDBCStates;
			objaccesslevelto.ShowExportedDocuments = objaccesslevelfrom.ShowExportedDocuments;
		}
	}
}

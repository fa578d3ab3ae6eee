/*
 * Declares private enumerations nested in Form1 and holds no logic of its own. Each enum is a
 * plain set of named constants numbered from zero, except RestoreGridDefaultsEnum, whose values
 * are bit flags.
 */
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using DbCapRemote;
using DbCapCommon;
using TemplateManager;
using COA.Globalization;

namespace DbCapClient
{
    public partial class Form1 : BaseForm, IUIElementDrawFilter
    {
        // action controls
        private enum DocumentActionControls
        {
            SHOW_BOTH,
            SHOW_TOOLBAR_ONLY,
            SHOW_BUTTONS_ONLY
        }

        // grid choice
        private enum GridSelectedEnum
        {
            TAGGRID_LASTCLICKED,
            LINEDATAGRID_LASTCLICKED,
            None
        }

        // operation mode
        private enum OperationModeEnum
        {
            DEFAULT,
            TABLE_EXTRACT_REGION,
            TABLE_COLUMNS_ALL,
            TABLE_COLUMNS_ACTIVE,
            PSEUDO_CAPTION,
            PSEUDO_BOUNDING,
            NONE,
            MOUSE_MODE,
            TAG_CAPTION
        }

        /// <summary>
        /// Its members share names with two OperationModeEnum members but have the values 0 and 1
        /// rather than 4 and 5, so a numeric cast between the two enums does not map like-named
        /// members onto each other.
        /// </summary>
        private enum PseudoModeEnum
        {
            PSEUDO_CAPTION,
            PSEUDO_BOUNDING
        }

        // image fit mode
        private enum FitMode
        {
            FIT_NONE,
            FIT_PAGE,
            FIT_WIDTH,
            FIT_ACTUAL
        }

        /// <summary>
        /// The values 1 and 2 are separate bits, so they can be combined with |; a combined value
        /// of 3 means both column order and column visibility.
        /// </summary>
        private enum RestoreGridDefaultsEnum
        {
            COLUMN_ORDER = 1,
            COLUMN_VISIBILITY = 1 << 1
        }

        // selection mode
        private enum SelectionModeEnum
        {
            ZOOM,
            SELECT
        }

        private enum TagGridEditControlEnum
        {
            TextBox,
            ComboBox
        }
    }
}

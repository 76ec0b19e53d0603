/*
 * Edits a SettingDlgData object that the caller assigns to _settingDlgData before the form loads;
 * Load dereferences it, so it cannot be null. On load, ApplySettings copies its values into the
 * controls. On OK, ReadDlgSettings validates the text boxes and writes back into that same object,
 * which SettingDlgDataIO then saves before the dialog closes with DialogResult.OK. Cancel closes
 * without running ReadDlgSettings, so the fields it writes stay as they were.
 */
using System;
using System.Windows.Forms;

using PresentationDatas;

namespace BraroVel
{
    public partial class ReportSettings : Form
    {
        /// <summary>
        /// Holds the most recent balloon tip so ShowToolTip can dispose it before creating the next
        /// one.
        /// </summary>
        private ToolTip _myTip;

        public SettingDlgData _settingDlgData { get; set; }

        public ReportSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting the check boxes here raises their CheckedChanged handlers, which enable the
        /// matching threshold text boxes. A flag that loads as false raises no event, so its box
        /// stays disabled as the designer left it.
        /// </summary>
        private void ApplySettings(SettingDlgData dlgSettings)
        {
            textBox_Natural_Unit.Text = dlgSettings.NaturalDigits.ToString();
            textBoxExceedAbs.Text = dlgSettings.ExceedingAbs.ToString();
            textBoxExceedPer.Text = dlgSettings.ExceedingPercent.ToString();

            checkBoxExceedPercentage.Checked = dlgSettings.HillightExceedingPer;
            checkBox_HilightExceedings.Checked = dlgSettings.HillightExceedingAbs;
            checkBox_HilightZeros.Checked = dlgSettings.HilightZeros;
            checkBox_HilightExceedings.Checked = dlgSettings.HillightExceedingAbs;
            checkBoxExceedPercentage.Checked = dlgSettings.HillightExceedingPer;

            // True selects radioButton_NaturalUnit and false selects radioButton_DeUnit;
            // ReadDlgSettings maps the choice back from radioButton_NaturalUnit.Checked.
            if (dlgSettings.UseNaturalOrDeUnit == true)
            {
                radioButton_DeUnit.Checked = false;
                radioButton_NaturalUnit.Checked = true;
                return;
            }
            else
            {
                radioButton_DeUnit.Checked = true;
                radioButton_NaturalUnit.Checked = false;
                return;
            }
        }

        /// <summary>
        /// Every check runs before any assignment, so a false return leaves dlgSettings untouched
        /// and the dialog open. A threshold text is validated and converted only while its check
        /// box is checked. When a box is unchecked, its stored number keeps its old value and only
        /// the flag is saved as false. For example, digits "2" with the absolute box unchecked and
        /// text "abc" returns true, and ExceedingAbs is left unchanged.
        /// </summary>
        private bool ReadDlgSettings(SettingDlgData dlgSettings) //no effect on member variables if return false
        {
            Validators validators = new Validators();

            if(validators.IsPositiveIntegerOrZero(this.textBox_Natural_Unit.Text) == false)
            {
                return false;
            }

            if (this.checkBox_HilightExceedings.Checked == true)
            {
                if (validators.ValidatePositiveFloatS2(this.textBoxExceedAbs.Text) != true)
                {
                    return false;
                }
            }

            if (this.checkBoxExceedPercentage.Checked == true)
            {
                if (validators.ValidatePositiveFloatS2(this.textBoxExceedPer.Text) != true)
                {
                    return false;
                }
            }

            dlgSettings.NaturalDigits = Convert.ToInt32(textBox_Natural_Unit.Text);

            dlgSettings.HilightZeros = checkBox_HilightZeros.Checked;
            dlgSettings.HillightExceedingAbs = checkBox_HilightExceedings.Checked;
            dlgSettings.HillightExceedingPer = checkBoxExceedPercentage.Checked;
            dlgSettings.UseNaturalOrDeUnit = radioButton_NaturalUnit.Checked;

            if (this.checkBox_HilightExceedings.Checked == true)
            {
                dlgSettings.ExceedingAbs = Convert.ToDouble(this.textBoxExceedAbs.Text);
            }
            if (this.checkBoxExceedPercentage.Checked == true)
            {
                dlgSettings.ExceedingPercent = Convert.ToDouble(this.textBoxExceedPer.Text);
            }
            return true;
        }

        private void ReportSettings_Load(object sender, EventArgs e)
        {
            // The settings are applied before the TextChanged handlers are attached, so filling
            // the boxes here does not fire them.
            this.ApplySettings(this._settingDlgData);

            this.textBoxExceedAbs.TextChanged += new EventHandler(textBoxExceedAbs_TextChanged);
            this.textBoxExceedPer.TextChanged += new EventHandler(textBoxExceedPer_TextChanged);
        }

        private void button_ResetDigitals_Click(object sender, EventArgs e)
        {
            // Changes only the text; the stored NaturalDigits changes only when OK passes
            // ReadDlgSettings.
            this.textBox_Natural_Unit.Text = "2";
        }

        private void button_ResetSpecial_Click(object sender, EventArgs e)
        {
            SpecialUnitDlg dlg = new SpecialUnitDlg();
            // Hands over the SpecUnits instance held by the settings object itself; the child
            // dialog's result is not checked.
            dlg._specUnits = this._settingDlgData.SpecUnits;

            dlg.ShowDialog();
            dlg.Dispose();
        }

        private void button_AppySettings_Click(object sender, EventArgs e)
        {
            MessageBox.Show("...");
        }

        #region Dialog_Buttons
        private void button_DlgOK_Click(object sender, EventArgs e)
        {
            // On a validation failure nothing is saved and no message is shown; the user stays in
            // the dialog.
            if (!this.ReadDlgSettings(this._settingDlgData))
            {
                return;
            }

            SettingDlgDataIO uIO = new SettingDlgDataIO();
            uIO.Save(this._settingDlgData);

            DialogResult = DialogResult.OK;
            Close();
            return;
        }
        #endregion


        private void button_DlgCancle_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();

            return;
        }

        /// <summary>
        /// Keeps the text box editable only while its flag is on, matching ReadDlgSettings, which
        /// reads the box only in that state.
        /// </summary>
        private void checkBox_HilightExceedings_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxExceedAbs.Enabled = this.checkBox_HilightExceedings.Checked;
            return;
        }

        private void checkBoxExceedPercentage_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxExceedPer.Enabled = this.checkBoxExceedPercentage.Checked;
        }

        private void textBoxExceedAbs_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void textBoxExceedPer_TextChanged(object sender, EventArgs e)
        {
            
        }

        #region CtrlValidChecks

        /// <summary>
        /// Replaces any earlier tip with a warning balloon titled with the box's current, rejected
        /// text and shows it anchored to that box.
        /// </summary>
        private void ShowToolTip(string strContents, TextBox tb)
        {
            if (this._myTip != null)
            {
                this._myTip.Dispose();
                this._myTip = null;
            }

            this._myTip = new ToolTip();
            this._myTip.IsBalloon = true;
            this._myTip.ToolTipIcon = ToolTipIcon.Warning;
            this._myTip.UseAnimation = true;
            this._myTip.ToolTipTitle = tb.Text + ": 输入有误！";

            this._myTip.SetToolTip(tb, strContents);

            System.Drawing.Point point = tb.Location;
            _myTip.Show(strContents, tb);
        }

        #endregion
    }
}

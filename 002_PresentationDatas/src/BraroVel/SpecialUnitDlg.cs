using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using PresentationDatas;

namespace BraroVel
{
    /// <summary>
    /// Edits the digits kept for each special unit, one row per int property of SpecialUnit.
    /// </summary>
    public partial class SpecialUnitDlg : Form
    {
        /// <summary>
        /// Must be set before the dialog is shown; OK stores the edited digits into it.
        /// </summary>
        public SpecialUnit _specUnits { get; set; }

        public SpecialUnitDlg()
        {
            InitializeComponent();
        }

        private static PropertyInfo[] UnitProperties()
        {
            return typeof(SpecialUnit).GetProperties().Where(xx => xx.PropertyType == typeof(int)).ToArray();
        }

        private void SpecialUnitDlg_Load(object sender, EventArgs e)
        {
            foreach (PropertyInfo unit in UnitProperties())
            {
                dataGridView_Units.Rows.Add(unit.Name.Substring("unit".Length), unit.GetValue(_specUnits).ToString());
            }
        }

        private void button_DlgOK_Click(object sender, EventArgs e)
        {
            // Every entry is checked before the first write, so a refused one changes nothing.
            Validators validators = new Validators();
            var texts = dataGridView_Units.Rows.Cast<DataGridViewRow>()
                .Select(xx => Convert.ToString(xx.Cells[1].Value)).ToList();
            if (texts.Any(xx => !validators.IsPositiveIntegerOrZero(xx)))
            {
                return;
            }
            PropertyInfo[] units = UnitProperties();
            for (int i = 0; i < units.Length; i++)
            {
                units[i].SetValue(_specUnits, Convert.ToInt32(texts[i]));
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_DlgCancle_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}

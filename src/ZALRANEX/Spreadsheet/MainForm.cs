using System;
using System.Windows.Forms;

namespace ZALRANEX.Spreadsheet
{
    /// <summary>
    /// The standalone window: a File menu (Open, Save, Save As) over the workbook.
    /// </summary>
    public class MainForm : Form
    {
        public Workbook workbook;

        public MainForm()
        {
            workbook = new Workbook { Dock = DockStyle.Fill };
            var t = workbook.T;
            var file = new ToolStripMenuItem(t["TAB_TX_FILE"].CurrentValue);
            file.DropDownItems.Add(t["TAB_TX_OPEN"].CurrentValue, null, (s, e) => workbook.OpenFile());
            file.DropDownItems.Add(t["TAB_TX_SAVE"].CurrentValue, null, (s, e) => Save());
            file.DropDownItems.Add(t["TAB_TX_SAVE_AS"].CurrentValue, null, (s, e) => workbook.SaveAsFile());
            var menu = new MenuStrip();
            menu.Items.Add(file);
            Controls.Add(workbook);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Text = "ZALRANEX Spreadsheet";
            Width = 900;
            Height = 600;
            workbook.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "File")
                    Text = "ZALRANEX Spreadsheet - " + workbook.File.Name;
            };
        }

        /// <summary>
        /// Writes back to the open file, or asks for a name when there is none yet.
        /// </summary>
        private void Save()
        {
            if (workbook.File != null && workbook.File.Exists)
                workbook.SaveFile(workbook.File);
            else
                workbook.SaveAsFile();
        }
    }
}

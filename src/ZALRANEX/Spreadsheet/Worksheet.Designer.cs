namespace ZALRANEX.Spreadsheet
{
    /// <summary>
    /// Represents a single worksheet in the workbook.
    /// </summary>
    public partial class Worksheet
    {
        private System.ComponentModel.IContainer components;
        private SourceGrid.Grid grid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grid = new SourceGrid.Grid();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowOverlappingCells = true;
            this.grid.BackColor = System.Drawing.SystemColors.Control;
            this.grid.ClipboardMode = SourceGrid.ClipboardMode.All;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EnableSort = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid.Size = new System.Drawing.Size(451, 395);
            this.grid.TabIndex = 0;
            this.grid.TabStop = true;
            this.grid.ToolTipText = "";
            // 
            // Worksheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "Worksheet";
            this.Size = new System.Drawing.Size(451, 395);
            this.ResumeLayout(false);

        }
    }
}

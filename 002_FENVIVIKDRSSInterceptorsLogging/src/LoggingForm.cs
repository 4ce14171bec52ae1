/*
 * Holds a read-only multi-line log box: AddLogEntry appends lines, Clear Log empties it, and
 * closing only hides the window, so the form and its text last until disposal. The constructor
 * replaces the designer's placeholder title.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion


namespace FENVIVIK.DRSS.Interceptors.Logging
{
  /// <summary>
  /// Summary description for LoggingForm.
  /// </summary>
  public class LoggingForm : Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private TextBox tbLog;
    private Button btnClearLog;

    public LoggingForm(string strFormTitle)
		{
      InitializeComponent();

      Text = strFormTitle;
		}


    public void AddLogEntry( string strLogEntry )
    {
      // Each entry gets CR LF so it lands on its own line, since word wrap is off; MaxLength 0
      // from InitializeComponent removes the control's own length limit.
      tbLog.Text += strLogEntry + "\r\n";
    }


    private void btnClearLog_OnClick( object objSource,
                                      System.EventArgs eaArgs )
    {
      tbLog.Text = "";
    }


    private void LoggingForm_OnClosing( object objSource,
                                        System.ComponentModel.CancelEventArgs ceaArgs )
    {
      Visible = false;

      // Cancelling keeps the form undisposed, so callers can Show it again with its log intact.
      ceaArgs.Cancel = true;
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool bolDisposing)
    {
      if (bolDisposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(bolDisposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tbLog = new System.Windows.Forms.TextBox();
      this.btnClearLog = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // tbLog
      // 
      this.tbLog.AcceptsReturn = true;
      this.tbLog.AcceptsTab = true;
      this.tbLog.CausesValidation = false;
      this.tbLog.Location = new System.Drawing.Point(8, 8);
      this.tbLog.MaxLength = 0;
      this.tbLog.Multiline = true;
      this.tbLog.Name = "tbLog";
      this.tbLog.ReadOnly = true;
      this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.tbLog.Size = new System.Drawing.Size(272, 232);
      this.tbLog.TabIndex = 0;
      this.tbLog.Text = "";
      this.tbLog.WordWrap = false;
      // 
      // btnClearLog
      // 
      this.btnClearLog.Location = new System.Drawing.Point(8, 248);
      this.btnClearLog.Name = "btnClearLog";
      this.btnClearLog.Size = new System.Drawing.Size(272, 24);
      this.btnClearLog.TabIndex = 2;
      this.btnClearLog.Text = "Clear Log";
      this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_OnClick);
      // 
      // LoggingForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CausesValidation = false;
      this.ClientSize = new System.Drawing.Size(290, 282);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.btnClearLog,
                                                                   this.tbLog});
      this.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "LoggingForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Set by constructor";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.LoggingForm_OnClosing);
      this.ResumeLayout(false);
    }
    #endregion
  } // class LoggingForm
} // namespace FENVIVIK.DRSS.Interceptors.Logging
